namespace Qualara.Communication.Web.ServiceClients;

/// <summary>
/// Represents the state of an email queue item after it has been processed
/// by the email queue dispatcher.
/// </summary>
public enum EmailProcessingResultKind
{
    /// <summary>
    /// Queue item has been created but has not yet been processed.
    /// No report file has been generated yet.
    /// </summary>
    Unprocessed = 1,
    
    /// <summary>
    /// Queue item processed successfully. Report file generated and email created.
    /// </summary>
    Success = 2,
    
    /// <summary>
    /// Failed while processing an item within the report engine.
    /// </summary>
    ReportItemFailed = 3,
    
    /// <summary>
    /// Failed while creating the email from composer settings.
    /// </summary>
    FailedToCompose = 4
}
