/*
 * The single optional AutoDiscard flag for a button that shows a new sale screen.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.PointOfSale.Web.ServiceClients {
    public class SaleScreenButtonShowNewSaleScreenDetails {
        public bool? AutoDiscard { get; set; }
    }
}
