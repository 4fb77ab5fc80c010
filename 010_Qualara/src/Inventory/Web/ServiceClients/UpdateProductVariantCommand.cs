/*
 * Command returning a ProductVariantUpdateResult that applies model updates to one variant. It can
 * also carry purchase quantity settings and a sales price change set, and each of these is
 * Optional.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class UpdateProductVariantCommand : ICommandWithResult<ProductVariantUpdateResult>
    {
        public required int EntityId { get; set; }
        public List<IModelUpdateContract<ProductVariantUpdateModel>> ModelUpdates { get; set; }
        public Optional<UpdatePurchaseQuantitySettingsModel> PurchaseQuantitySettings { get; set; }
        public Optional<SalesPriceChangeSet> SalesPriceChangeSet { get; set; }


        public UpdateProductVariantCommand()
        {
            // Starts with an empty list, so a command that carries only the optional settings
            // needs no updates added.
            ModelUpdates = [];
        }
    }
}
