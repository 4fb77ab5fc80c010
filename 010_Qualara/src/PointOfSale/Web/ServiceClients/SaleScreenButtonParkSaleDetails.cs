/*
 * The optional position used by a park-sale button.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.PointOfSale.Web.ServiceClients {
    public class SaleScreenButtonParkSaleDetails {
        public int? ParkPosition { get; set; }
    }
}
