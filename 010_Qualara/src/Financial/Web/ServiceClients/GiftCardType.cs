/*
 * Describes a kind of gift card: its display name, identifier, linked product, optional fixed
 * Amount and whether multiple withdraws are allowed.
 */
using System.Diagnostics;

namespace Qualara.Financial.Web.ServiceClients;

[DebuggerDisplay("GiftCardType Id={Id}")]
public class GiftCardType
{
	public decimal? Amount { get; set; }

	public string DisplayName { get; set; } = default!;

	public int Id { get; set; }

	public string Identifier { get; set; }

	public bool IsMultipleWithdrawsAllowed { get; set; }

	public int ProductId { get; set; }
}
