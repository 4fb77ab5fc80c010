/*
 * Data shape of a gift card as exchanged with the financial service: amounts, identifiers, type,
 * lifecycle timestamps and the list of withdraws made against it.
 */
using System.Diagnostics;
using Qualara.Core.Contract.Api.Audit;

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// The debugger shows each instance as GiftCard Id= followed by its Id value.
/// </summary>
[DebuggerDisplay("GiftCard Id={Id}")]
public class GiftCard
{
	public decimal Amount { get; set; }

	public ModificationInfo CreatedInfo { get; set; } = default!;

	public GiftCardCreationSource CreationSource { get; set; } = default!;

	public DateTimeOffset? DiscardedAt { get; set; }

	public string? ExternalReference { get; set; } = default!;

	public DateTimeOffset FinancialDate { get; set; }

	public bool HasWithdraws { get; set; }

	public int Id { get; set; }

	public string Identifier { get; set; }

	public int? InstanceId { get; set; }

	public bool IsDiscarded { get; set; }

	public int NumericIdentifier { get; set; }

	public int OrganizationalUnitId { get; set; }

	public decimal RemainingAmount { get; set; }

	public DateTimeOffset? SoldAt { get; set; } = default!;

	public int? SoldInOuId { get; set; }

	public GiftCardType Type { get; set; }

	public int TypeId { get; set; }

	public ModificationInfo UpdatedInfo { get; set; }
	
	public DateTimeOffset? UsedAt { get; set; } = default!;
	
	public string? WebCode { get; set; } = default!;
	
	public decimal WithdrawnAmount { get; set; }

	/// <summary>
	/// Starts empty rather than null; HasWithdraws and WithdrawnAmount are separate fields, so
	/// nothing in this class keeps them in step with this list.
	/// </summary>
	public List<GiftCardWithdraw> Withdraws { get; set; } = new List<GiftCardWithdraw>();
}
