/*
 * Push payload for a refund receipt reprint. It matches the sale receipt payload but is keyed by
 * SaleRefundId instead of SaleId, and its optional receipt texts may be null.
 */
using Qualara.Core.Contract.Api.Push;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class ReprintSaleRefundReceiptRequestMessagePayload : IPushMessagePayload
{
	public required int AgentProfileId { get; set; }

	public string? LatestCardOperationReceipt { get; set; }

	public required string Receipt { get; set; } = null!;

	public string? ReceiptWithCustomerSignature { get; set; }

	public required int SaleIdentifierNumeric { get; set; }

	public required int SaleRefundId { get; set; }
}
