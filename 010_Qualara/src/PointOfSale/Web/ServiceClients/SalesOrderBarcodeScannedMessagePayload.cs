/*
 * A push message carrying the numeric identifier of a scanned sales order.
 */
using Qualara.Core.Contract.Api.Push;

namespace Qualara.PointOfSale.Web.ServiceClients {
    public class SalesOrderBarcodeScannedMessagePayload : IPushMessagePayload {
        public int SalesOrderNumericIdentifier { get; set; }
    }
}
