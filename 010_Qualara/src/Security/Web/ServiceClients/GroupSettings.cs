namespace Qualara.Security.Web.ServiceClients;

using Qualara.Core.Contract.Api;
using System.Diagnostics;

/// <summary>
/// Holds a group's token lifetimes in minutes, its inactivity days before disabling, and a
/// brute-force defense flag. Only the three numbers are nullable.
/// </summary>
[DebuggerDisplay("GroupSettings Id={Id}")]
public class GroupSettings
{
	public int? AccessTokenExpirationMinutes { get; set; }

	public int? InactivityPeriodBeforeDisablingInDays { get; set; }

	public bool IsBruteForceDefenseEnabled { get; set; }

	public int? RefreshTokenExpirationMinutes { get; set; }
}
