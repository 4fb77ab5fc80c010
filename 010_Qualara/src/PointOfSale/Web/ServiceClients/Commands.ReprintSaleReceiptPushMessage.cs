/*
 * Push payload for a sale receipt reprint. The receipt text and ids are required, while the last
 * card operation receipt and the signed copy may be null.
 */
using Qualara.Core.Contract.Api.Push;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class ReprintSaleReceiptRequestMessagePayload : IPushMessagePayload
{
	public required int AgentProfileId { get; set; }

	public string? LatestCardOperationReceipt { get; set; }

	public required string Receipt { get; set; } = null!;

	public string? ReceiptWithCustomerSignature { get; set; }

	public required int SaleId { get; set; }

	public required int SaleIdentifierNumeric { get; set; }
}
