/*
 * Stores one user's credential data, including a two-factor secret key that may be null.
 */
using System.Diagnostics;

namespace Qualara.Security.Web.ServiceClients;

[DebuggerDisplay("UserCredentials Id={Id}")]
public class UserCredentials
{
    public int Id { get; set; }
    public bool IsCaseInsensitive { get; set; }
    public string Password { get; set; }
    public string? TwoFaSecretKey { get; set; }
}
