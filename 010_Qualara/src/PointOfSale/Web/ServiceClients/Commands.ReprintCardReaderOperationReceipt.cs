/*
 * Push payload carrying the card reader operation whose receipt should be reprinted.
 */
using Qualara.Core.Contract.Api.Push;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class ReprintCardReaderOperationReceiptRequestMessagePayload : IPushMessagePayload
{
	public CardReaderOperation CardReaderOpertion { get; set; } = null!;
}
