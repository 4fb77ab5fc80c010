/*
 * A push message carrying one Sale.
 */
using Qualara.Core.Contract.Api.Push;

namespace Qualara.PointOfSale.Web.ServiceClients {
    public class SaleUpdatedFromClientMessagePayload : IPushMessagePayload {
        public Sale Sale { get; set; }
    }
}
