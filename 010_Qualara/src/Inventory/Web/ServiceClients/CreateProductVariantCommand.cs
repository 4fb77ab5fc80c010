/*
 * Describes a request to create a product variant and is answered with a
 * ProductVariantUpdateResult. Through IMayDependOnInputCommand it names ProductUpdateResult, the
 * type CreateProductCommand returns, as a possible input. Only DisplayName and Product are
 * required; the supplier, purchase quantity and sales price change sets are Optional.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class CreateProductVariantCommand : ICommandWithResult<ProductVariantUpdateResult>, IMayDependOnInputCommand<ProductUpdateResult>
    {
        /// <summary>
        /// ModelUpdates starts as an empty list rather than null.
        /// </summary>
        public CreateProductVariantCommand()
        {
            ModelUpdates = new System.Collections.Generic.List<IModelUpdateContract<ProductVariantUpdateModel>>();
        }

        public required string DisplayName { get; set; }
        public Optional<string> Identifier { get; set; }
        public System.Collections.Generic.List<IModelUpdateContract<ProductVariantUpdateModel>> ModelUpdates { get; set; }
        public required ProductReference Product { get; set; }
        public Optional<ProductSuppliersChangeSet> ProductSuppliersChangeSet { get; set; }
        public Optional<UpdatePurchaseQuantitySettingsModel> PurchaseQuantitySettings { get; set; }
        public Optional<SalesPriceChangeSet> SalesPriceChangeSet { get; set; }
        public Optional<string> TemporaryIdentifier { get; set; }
    }
}
