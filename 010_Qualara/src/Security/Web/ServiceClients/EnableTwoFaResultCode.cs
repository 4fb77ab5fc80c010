namespace Qualara.Security.Web.ServiceClients;

/// <summary>
/// The result of enabling TwoFa.
/// </summary>
public enum EnableTwoFaResultCode
{
    /// <summary>
    /// Success.
    /// </summary>
    Success = 1,

    /// <summary>
    /// Two-factor authentication was already enabled.
    /// </summary>
    AlreadyEnabled = 2,

    /// <summary>
    /// Provided one time password was invalid.
    /// </summary>
    InvalidOneTimePassword = 3
}
