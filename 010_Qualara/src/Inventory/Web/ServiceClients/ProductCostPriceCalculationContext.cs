/*
 * Bundles the inputs for picking a product cost price: nullable actual, default, average and
 * latest-addition figures plus two selection flags. It computes nothing itself.
 */
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Media.Web.ServiceClients;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class ProductCostPriceCalculationContext
    {
        public decimal? ActualCostPrice { get; set; }
        public decimal? ActualDefaultCostPrice { get; set; }
        public decimal? AvgCostPrice { get; set; }
        public decimal? LatestAdditionCostPrice { get; set; }
        public bool ShouldAutoUpdateCostPrice { get; set; }
        public bool ShouldUseLatestStockAddition { get; set; }
    }
}
