/*
 * Push message payload carrying the scanned barcode text, which may be null.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Push;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class UnknownBarCodeScannedMessagePayload : IPushMessagePayload
    {
        public string? Barcode { get; set; }
    }
}
