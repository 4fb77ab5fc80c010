/*
 * Names, by system name, the product dashboard tab that a button targets.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.PointOfSale.Web.ServiceClients {
    public class SaleScreenButtonProductDashboardTabDetails {
        public string ProductDashboardTabSystemName { get; set; }
    }
}
