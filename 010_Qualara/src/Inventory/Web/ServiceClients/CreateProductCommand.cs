/*
 * Describes a request to create a product and is answered with a ProductUpdateResult. The product
 * instance, supplier and variant create commands name that same result type in
 * IMayDependOnInputCommand. DisplayName, Kind and ProductCategoryId must be set in the object
 * initializer.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class CreateProductCommand : ICommandWithResult<ProductUpdateResult>
    {
        /// <summary>
        /// Starts ModelUpdates as an empty list so callers can append updates without a null check,
        /// though the public setter can still replace it.
        /// </summary>
        public CreateProductCommand()
        {
            ModelUpdates = new System.Collections.Generic.List<IModelUpdateContract<ProductUpdateModel>>();
        }

        public Optional<bool> CreatePrivateForCurrentStockOrganizationalUnit { get; set; }
        public required string DisplayName { get; set; }
        public Optional<string> Identifier { get; set; }
        public required ProductKind Kind { get; set; }
        public System.Collections.Generic.List<IModelUpdateContract<ProductUpdateModel>> ModelUpdates { get; set; }
        public Optional<OrderProductVariantsModel> OrderProductVariantsModel { get; set; }
        public required int ProductCategoryId { get; set; }
        public Optional<ProductSuppliersChangeSet> ProductSuppliersChangeSet { get; set; }
        /// <summary>
        /// ProductVariantCommands is neither required nor Optional, and the constructor does not
        /// set it, so it stays null unless a caller assigns it.
        /// </summary>
        public ProductVariantCommandsContainer ProductVariantCommands { get; set; }
        public Optional<UpdatePurchaseQuantitySettingsModel> PurchaseQuantitySettings { get; set; }
    }
}
