namespace Qualara.Security.Web.ServiceClients;

using System.Diagnostics;

/// <summary>
/// Login option without details about the Seldatix login.
/// </summary>
[DebuggerDisplay("LoginOption Id={Id}")]
public class LoginOption
{
	public string DisplayName { get; set; }

	public int Id { get; set; }

	public bool IsDefault { get; set; }

	public bool IsEnabled { get; set; }

	public LoginOptionKind Kind { get; set; }

	public bool SupportsResetPassword { get; set; }
}
