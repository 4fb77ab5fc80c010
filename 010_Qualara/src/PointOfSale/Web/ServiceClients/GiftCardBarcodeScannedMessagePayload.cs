/*
 * Push message payload, not a request, carrying the numeric identifier of a scanned gift card
 * barcode.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Push;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class GiftCardBarcodeScannedMessagePayload :
    IPushMessagePayload,
    IPolymorphicModel
{
    public int GiftCardNumericIdentifier { get; set; }
}
