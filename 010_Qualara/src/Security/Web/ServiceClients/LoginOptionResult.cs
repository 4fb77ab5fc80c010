namespace Qualara.Security.Web.ServiceClients;

/// <summary>
/// Same fields as LoginOption plus SeldatixInfo, which defaults to null for other kinds.
/// </summary>
public class LoginOptionResult
{
	public string DisplayName { get; set; }

	public int Id { get; set; }

	public bool IsDefault { get; set; }

	public bool IsEnabled { get; set; }

	public LoginOptionKind Kind { get; set; }

	public bool SupportsResetPassword { get; set; }

	public SeldatixLoginOptionInfo SeldatixInfo { get; set; } = null;
}
