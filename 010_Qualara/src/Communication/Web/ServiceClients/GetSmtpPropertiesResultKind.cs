namespace Qualara.Communication.Web.ServiceClients;

/// <summary>
/// Describes possible results of getting SMTP properties from configuration.
/// </summary>
public enum GetSmtpPropertiesResultKind
{
    /// <summary>
    /// SMTP properties received successfully.
    /// </summary>
    Success = 1,

    /// <summary>
    /// SMTP server does not have address.
    /// </summary>
    SmtpServerAddressEmpty
}
