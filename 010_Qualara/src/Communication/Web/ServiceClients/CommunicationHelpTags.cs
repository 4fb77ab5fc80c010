namespace Qualara.Communication.Web.ServiceClients;

/// <summary>
/// Provides centralized definitions of help tags used throughout the application.
/// Help tags identify contextual documentation sections shown in the UI.
/// </summary>
public static class CommunicationHelpTags
{
    /// <summary>
    /// List screen of E-mails.
    /// </summary>
    public const string ScreenEmailList = nameof(ScreenEmailList);

    /// <summary>
    /// Queue screen of sent E-mails.
    /// </summary>
    public const string ScreenEmailQueue = nameof(ScreenEmailQueue);
    /// <summary>
    /// List screen of Incoming E-mail Messages.
    /// </summary>
    public const string ScreenIncomingEmailMessageList = nameof(ScreenIncomingEmailMessageList);

    /// <summary>
    /// Recalculate stock consumption financial operation screen.
    /// </summary>
    public const string ScreenRecalculateStockConsumption = nameof(ScreenRecalculateStockConsumption);

    /// <summary>
    /// List screen of SMS log.
    /// </summary>
    public const string ScreenSmsList = nameof(ScreenSmsList);

    /// <summary>
    /// Edit screen of text snippet.
    /// </summary>
    public const string ScreenTextSnippetEdit = nameof(ScreenTextSnippetEdit);

    /// <summary>
    /// List screen of text snippets.
    /// </summary>
    public const string ScreenTextSnippetList = nameof(ScreenTextSnippetList);

    /// <summary>
    /// Setting category for E-mail processing.
    /// </summary>
    public const string SettingCategoryCommunicationIncomingEmailMessage = nameof(SettingCategoryCommunicationIncomingEmailMessage);
    /// <summary>
    /// Setting category for reset password processing.
    /// </summary>
    public const string SettingCategoryCommunicationResetPassword = nameof(SettingCategoryCommunicationResetPassword);

    /// <summary>
    /// Communication settings root.
    /// </summary>
    public const string SettingCategoryCommunicationRoot = nameof(SettingCategoryCommunicationRoot);

    /// <summary>
    /// Setting category for Smtp server configuration.
    /// </summary>
    public const string SettingCategoryCommunicationSmtpServer = nameof(SettingCategoryCommunicationSmtpServer);
}
