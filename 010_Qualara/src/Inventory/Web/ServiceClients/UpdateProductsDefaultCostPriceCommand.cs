/*
 * Command returning Unit that takes a required list of sources, each giving a product's default
 * cost price.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class UpdateProductsDefaultCostPriceCommand : ICommandWithResult<Unit>
    {
        public required IList<ProductDefaultCostPriceSource> DefaultCostPriceSources { get; set; }
    }
}
