namespace Qualara.Communication.Web.ServiceClients;

/// <summary>
/// Result code for bulk starting incoming email message data extraction.
/// </summary>
public enum BulkStartIncomingEmailMessageDataExtractionResultCode
{
    /// <summary>
    /// Operation was successful.
    /// </summary>
    Success = 1,

    /// <summary>
    /// Extraction is not enabled by settings.
    /// </summary>
    NotEnabledBySettings,

    /// <summary>
    /// No matching messages were found.
    /// </summary>
    NoMatchingMessages
}
