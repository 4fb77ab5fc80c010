/*
 * Optional changes to a product category's general settings: identity and display, color, default
 * supplier, workflow, templates and unit type, VAT and pricing behavior, and switches for
 * variants, instances, composed products and supplements. No member is required, and none
 * identifies the category itself.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients;

public class ChangeProductCategoryModelUpdate
    : IModelUpdateContract<ProductCategory>
{
    public Optional<bool> AllowChangeOfFinancialAccount { get; set; }
    public Optional<bool> AllowCustomDisplayNameForProduct { get; set; }
    /// <summary>
    /// Uses the fully qualified Color type from the core contract namespace.
    /// </summary>
    public Optional<Qualara.Core.Contract.Api.Color.Color> Color { get; set; }
    public Optional<int?> DefaultSupplierId { get; set; }
    public Optional<int?> DefaultWorkflowTypeId { get; set; }
    public Optional<string> DisplayName { get; set; }
    public Optional<bool> ForcePrintCompositionSheetOnSaleComplete { get; set; }
    public Optional<string> Identifier { get; set; }
    /// <summary>
    /// Non-nullable enum members, such as this one and Purpose, always carry a concrete value when
    /// they are present.
    /// </summary>
    public Optional<InstanceRequirementOnPurchaseKind> InstanceRequirementOnPurchase { get; set; }
    public Optional<int?> InstanceTemplateId { get; set; }
    public Optional<bool> IsAbstract { get; set; }
    public Optional<bool> IsAddProductInstanceAsBaseProductToStockAllowed { get; set; }
    public Optional<bool> IsComposedProductsSupported { get; set; }
    public Optional<bool> IsCustomerNeeded { get; set; }
    public Optional<bool> IsPriceChangeAllowed { get; set; }
    public Optional<bool> IsProductInstancesSupported { get; set; }
    public Optional<bool> IsPurchasedWithoutVatByDefault { get; set; }
    public Optional<bool> IsSoldWithoutVatByDefault { get; set; }
    public Optional<bool> IsVariantBarCodeMandatory { get; set; }
    public Optional<bool> IsVariantsSupported { get; set; }
    public Optional<bool> IsVatRequired { get; set; }
    /// <summary>
    /// Nullable decimal, so the predefined profit percent can be carried as null.
    /// </summary>
    public Optional<decimal?> PredefinedProfitPercent { get; set; }
    public Optional<ProductCategoryPurpose> Purpose { get; set; }
    public Optional<int?> SellingAmountToPoint { get; set; }
    public Optional<bool> ShowProductPageOnAddToBasket { get; set; }
    public Optional<bool> ShowSelectProductInstanceUiOnSale { get; set; }
    public Optional<string> SystemName { get; set; }
    /// <summary>
    /// TemplateId, InstanceTemplateId and VariantTemplateId are all int?, so each can be carried as
    /// null independently.
    /// </summary>
    public Optional<int?> TemplateId { get; set; }
    public Optional<int?> UnitTypeId { get; set; }
    public Optional<bool> UseSupplements { get; set; }
    public Optional<int?> VariantTemplateId { get; set; }
}
