namespace Qualara.Security.Web.ServiceClients;

/// <summary>
/// Represents the result of changing password.
/// </summary>
public enum ChangePasswordResultCode
{
    /// <summary>
    /// Success.
    /// </summary>
    Success = 0,

    /// <summary>
    /// Current password not correct.     
    /// </summary>
    CurrentPasswordIncorrect = 1
}
