/*
 * Push message payload carrying the numeric identifier of a scanned POS sale barcode.
 */
using Qualara.Core.Contract.Api.Push;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class PosSaleBarcodeScannedMessagePayload : IPushMessagePayload
{
    public int PosSaleNumericIdentifier { get; set; } // cannot be optional
}
