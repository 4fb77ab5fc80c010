namespace Qualara.Security.Web.ServiceClients;

using Qualara.Core.Contract.Api.Commands;
using System;
using System.Diagnostics;

/// <summary>
/// Login audit entry per user and address, with counts of successful and blocked attempts.
/// </summary>
[DebuggerDisplay("LoginAuditOverview Id={Id}")]
public class LoginAuditOverview
{
	public int BlockedAttemptsCount { get; set; }
		
	public DateTimeOffset FirstTimeAt { get; set; }

	/// <summary>
	/// The <see cref="Id"/> is also the user id.
	/// </summary>
	public int Id { get; set; }

	/// <summary>
	/// One overview is kept per address, so the same user can show up more than once.
	/// </summary>
	public string IpAddress { get; set; }

	public DateTimeOffset? LastBlockedAt { get; set; }

	public DateTimeOffset? LastSuccessAt { get; set; }

	/// <summary>
	/// This property is set only when LastSuccessAt is not null. Otherwise it is not set and the consumer must handle this case.
	/// </summary>
	public OrganizationalUnit? OrganizationalUnit { get; set; }

	/// <summary>
	/// Counts add up over the period starting at FirstTimeAt.
	/// </summary>
	public int SuccessfulAttemptsCount { get; set; }

	/// <summary>
	/// This property is set only when LastSuccessAt is not null. Otherwise it is not set and the consumer must handle this case.
	/// </summary>
	public User? User { get; set; }
}
