using System.Diagnostics;

namespace Qualara.Security.Web.ServiceClients;

/// <summary>
/// Configuration of one membership-system login option. It includes the API login and password used
/// against SeldatixBaseUrl.
/// </summary>
[DebuggerDisplay("SeldatixLoginOption Id={Id}")]
public class SeldatixLoginOption
{
    public string BecomeMemberUrl { get; set; }
    public string CustomerSpecificKey { get; set; }
    public string DisplayName { get; set; }
    public bool ExtendedCheck { get; set; }
    public string FieldIdToCheck { get; set; }
    public int Id { get; set; }
    /// <summary>
    /// IsDefault and Kind have no counterpart in the model update, so they cannot be changed
    /// through UpdateSeldatixLoginOptionCommand.
    /// </summary>
    public bool IsDefault { get; set; }
    public bool IsEnabled { get; set; }
    public LoginOptionKind Kind { get; set; }
    public bool SupportsResetPassword { get; set; }
    public string UserContractCode { get; set; }
    public string SeldatixApiLogin { get; set; }
    public string SeldatixApiPassword { get; set; }
    public string SeldatixBaseUrl { get; set; }
}
