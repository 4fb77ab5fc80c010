/*
 * Options for a button that sets cost price as sales price: an optional percentage, whether to ask
 * for it, and a scope. Each is nullable.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.PointOfSale.Web.ServiceClients {
    public class SaleScreenButtonSetCostPriceAsSalesPriceDetails {
        public decimal? AdditionalValueInPercent { get; set; }
        public bool? AskAdditionalValueInPercent { get; set; }
        public SaleScreenOperationScope? Scope { get; set; }
    }
}
