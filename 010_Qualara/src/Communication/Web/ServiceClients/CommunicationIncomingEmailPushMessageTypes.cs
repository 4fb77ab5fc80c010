namespace Qualara.Communication.Web.ServiceClients;

/// <summary>
/// Defines push message type identifiers for communication incoming email push notifications.
/// These values correspond to the <c>MessageType</c> field of <c>PushMessageContract</c>
/// and are used by clients to select the correct deserialization target type.
/// </summary>
public static class CommunicationIncomingEmailPushMessageTypes
{
    /// <summary>
    /// Message type identifier for incoming email message data extraction processed notifications.
    /// Matches <c>IncomingEmailMessageDataExtractionProcessedPushMessage</c>.
    /// </summary>
    public const string IncomingEmailMessageDataExtracted = nameof(IncomingEmailMessageDataExtracted);
}
