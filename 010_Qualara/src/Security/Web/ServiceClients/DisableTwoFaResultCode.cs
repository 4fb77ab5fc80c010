namespace Qualara.Security.Web.ServiceClients;

/// <summary>
/// Result code for disabling two-factor authentication.
/// </summary>
public enum DisableTwoFaResultCode
{
    /// <summary>
    /// The two-factor disabling was successful.
    /// </summary>
    Success = 1,
    
    /// <summary>
    /// The one time password was invalid.
    /// </summary>
    InvalidOneTimePassword = 2,

    /// <summary>
    /// The provided password was incorrect.
    /// </summary>
    InvalidPassword = 3
}
