/*
 * Push payload sending TextToPrint for one kind of sale document to an agent profile, with the
 * sale id and its numeric identifier.
 */
using Qualara.Core.Contract.Api.Push;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class ReprintSaleDocumentRequestMessagePayload : IPushMessagePayload
{
	public int AgentProfileId { get; set; }

	public SaleDocumentKind DocumentKind { get; set; }

	public int SaleId { get; set; }

	public int SaleIdentifierNumeric { get; set; }

	public string TextToPrint { get; set; } = null!;
}
