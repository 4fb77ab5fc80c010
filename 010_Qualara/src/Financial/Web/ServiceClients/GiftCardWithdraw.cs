/*
 * One withdrawal against a gift card, with amount, kind, state, owning organizational unit,
 * optional registration time and related entity id, and audit info.
 */
using System.Diagnostics;
using Qualara.Core.Contract.Api.Audit;

namespace Qualara.Financial.Web.ServiceClients;

[DebuggerDisplay("GiftCardWithdraw Id={Id}")]
public class GiftCardWithdraw
{
	public decimal Amount { get; set; }

	public ModificationInfo CreatedInfo { get; set; } = default!;

	public string? Description { get; set; } = default!;

	public int Id { get; set; }

	public GiftCardWithdrawKind Kind { get; set; }

	public int OrganizationalUnitId { get; set; }

	/// <summary>
	/// Nullable, so a withdraw can exist without a registration time.
	/// </summary>
	public DateTimeOffset? RegisteredAt { get; set; }

	public int? RelatedEntityId { get; set; }

	public GiftCardWithdrawState State { get; set; }

	public ModificationInfo UpdatedInfo { get; set; } = default!;
}
