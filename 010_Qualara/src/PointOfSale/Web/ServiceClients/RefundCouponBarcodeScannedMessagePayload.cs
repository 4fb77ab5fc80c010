/*
 * Push message payload carrying the numeric identifier of a scanned refund coupon barcode.
 */
using Qualara.Core.Contract.Api.Push;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class RefundCouponBarcodeScannedMessagePayload : IPushMessagePayload
{
    public int RefundCouponNumericIdentifier { get; set; } // cannot be optional
}
