namespace Qualara.Security.Web.ServiceClients;

/// <summary>
/// Represents the different possible results of check security code.
/// </summary>
public enum CheckSecurityCodeResultKind
{
    /// <summary>
    /// Check was successful.
    /// </summary>
    Success = 1,

    /// <summary>
    /// User on behalf was not found.
    /// </summary>
    UserOnBehalfNotExist = 2,

    /// <summary>
    /// The code is not valid.
    /// </summary>
    InvalidCode = 3
}
