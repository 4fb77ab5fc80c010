namespace Qualara.Communication.Web.ServiceClients;

/// <summary>
/// Defines known push message type identifiers for the Communication feature set.
/// Each constant represents the string identifier associated with a specialized
/// push message model that the client uses for deserialization and dispatch.
/// </summary>
public static class CommunicationMessageTypes
{
    /// <summary>
    /// Identifier for the SMS status changed push message.
    /// Corresponds to <see cref="SmsStatusChangedPushMessage"/>.
    /// </summary>
    public const string SmsStatusChangedMessage = nameof(SmsStatusChangedMessage);
}
