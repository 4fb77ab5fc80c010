/*
 * Defines the partial-update request shapes that the inventory web service clients use for
 * products, instances, variants, suppliers, templates, sales price types, search tags and stock
 * draft entries. Each class names its target model through the type argument of
 * IModelUpdateContract, and wraps each changeable value in Optional, which is a separate layer
 * from the value's own nullability. Properties marked required must be written in every object
 * initializer, and the compiler enforces this; they pick out the sub-entity, such as an image,
 * barcode or rule, that the update addresses. The classes hold only auto-properties and share no
 * state.
 */
using System;
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Units;
using Qualara.Core.Contract.Api.Color;

namespace Qualara.Inventory.Web.ServiceClients
{

/// <summary>
/// Targets ProductUpdateModel, as ChangeProductModelUpdate does, so the type argument alone does
/// not tell the two apart. The class itself shows that an image of the product is being changed.
/// ChangeProductVariantImageModelUpdate has the same four properties but targets the variant model.
/// </summary>
public class ChangeProductImageModelUpdate : IModelUpdateContract<ProductUpdateModel>
{
    public Optional<string> AlternativeText { get; set; }
    public Optional<bool> IsPrimary { get; set; }
    public Optional<int> MediaItemId { get; set; }
    /// <summary>
    /// Because it is required, an initializer that leaves out ProductImageId does not compile. It
    /// picks out the image, and the Optional properties above it carry the values.
    /// </summary>
    public required int ProductImageId { get; set; }
}


/// <summary>
/// Shares ProductInstanceModel as its target with ChangeProductInstanceModelUpdate, but addresses a
/// single cost record of the instance, which the required CostRecordId names.
/// </summary>
public class ChangeProductInstanceCostRecordModelUpdate : IModelUpdateContract<ProductInstanceModel>
{
    public required int CostRecordId { get; set; }
    public Optional<bool> IsArchived { get; set; }
}


/// <summary>
/// Holds the instalment plan figures: a display name, three decimal amounts and an integer period
/// count. Each is wrapped in its own Optional, and nothing here ties one to another.
/// </summary>
public class ChangeProductInstanceInstalmentPlanUpdate : IModelUpdateContract<ProductInstanceInstalmentPlan>
{
    public Optional<string> DisplayName { get; set; }
    public Optional<decimal> FinancialCosts { get; set; }
    public Optional<decimal> PeriodFee { get; set; }
    public Optional<int> PeriodsCount { get; set; }
    public Optional<decimal> ServiceFee { get; set; }
}


/// <summary>
/// Covers the general properties of a product instance. Unlike the cost record update, it has no
/// required identifier.
/// </summary>
public class ChangeProductInstanceModelUpdate : IModelUpdateContract<ProductInstanceModel>
{
    public Optional<string> BarCode { get; set; }
    /// <summary>
    /// The inner type is nullable, so null is itself a value this property can carry. The same
    /// holds for every Optional below whose inner type ends in a question mark.
    /// </summary>
    public Optional<DateTimeOffset?> ConstructionDate { get; set; }
    public Optional<decimal?> DiscountSalesPrice { get; set; }
    public Optional<string> DisplayName { get; set; }
    public Optional<string> ExternalNumber { get; set; }
    public Optional<string> Identifier { get; set; }
    public Optional<bool> IsSerialNumberAutomaticallyGenerated { get; set; }
    public Optional<DateTimeOffset?> LastServicedAt { get; set; }
    /// <summary>
    /// Carries a whole ProductVariantReference object rather than a numeric id.
    /// </summary>
    public Optional<ProductVariantReference> ProductVariant { get; set; }
    /// <summary>
    /// Important: This property is not the primary identifier of the product instance, it's just a vendor specific property
    /// </summary>
    public Optional<string> RegistrationNumber { get; set; }
    public Optional<string> SerialNumber { get; set; }
    public Optional<DateTimeOffset?> ServiceInitiationDate { get; set; }
    public Optional<int?> ServiceOrganizationUnitId { get; set; }
    public Optional<int?> UsedByActorId { get; set; }
}


/// <summary>
/// A plain class that does not implement IModelUpdateContract. ProductId is a bare int, neither
/// required nor Optional, so an initializer that leaves it out gets 0. VariantId is wrapped in
/// Optional.
/// </summary>
public class ChangeProductInstanceProductModel
{
    public int ProductId { get; set; }
    public Optional<int> VariantId { get; set; }
}


/// <summary>
/// Changes the display name, note and priority kind of a ProductLocation. No identifier is carried.
/// </summary>
public class ChangeProductLocationModelUpdate : IModelUpdateContract<ProductLocation>
{
    public Optional<string> DisplayName { get; set; }
    public Optional<string> Note { get; set; }
    public Optional<ProductLocationPriorityKind> PriorityKind { get; set; }
}


/// <summary>
/// The broadest product update, with dozens of independent Optionals. Inner types often differ only
/// in nullability: OrganizationalUnitId takes a non-null int, while LocationId and
/// ManufacturerActorId take int?, so only the latter two can carry null.
/// </summary>
public class ChangeProductModelUpdate : IModelUpdateContract<ProductUpdateModel>
{
    public Optional<bool> AddAsIndividualItemToBasket { get; set; }
    public Optional<ProductAllowCustomDisplayNameMode> AllowCustomDisplayNameMode { get; set; }
    public Optional<OverrideMode> AutoUpdateCostPriceMode { get; set; }
    public Optional<Color> Color { get; set; }
    /// <summary>
    /// This property will overrides DefaultCostPrice property of the current variant when CreateVariantModels property of ProductUpdateModel is null; if the CreateVariantModels property has one element, this property will override default cost price property of that variant only, instead of the selected one.
    /// </summary>
    public Optional<decimal?> CostPrice { get; set; }
    public Optional<decimal?> DefaultCostPrice { get; set; }
    public Optional<string> Description { get; set; }
    public Optional<string> DisplayName { get; set; }
    /// <summary>
    /// Not forcing selection might lead to wrong costs in the stock allocation because of the first in, first out principle.
    /// </summary>
    public Optional<bool> ForceAccountSelection { get; set; }
    /// <summary>
    /// EAN
    /// </summary>
    public Optional<string> GlobalTradeItemNumber { get; set; }
    /// <summary>
    /// Height, Length and Width use the Length type from the Units namespace, and Weight uses the
    /// Weight type, rather than raw numbers.
    /// </summary>
    public Optional<Length> Height { get; set; }
    public Optional<string> Identifier { get; set; }
    public Optional<bool> IncludedInRevenue { get; set; }
    public Optional<bool> IncludedInSearch { get; set; }
    public Optional<int?> InstanceTemplateId { get; set; }
    public Optional<bool> IsEnabled { get; set; }
    public Optional<bool> IsFractionalQuantityAllowed { get; set; }
    public Optional<bool> IsUserDefinedPriceAllowed { get; set; }
    public Optional<bool> IsVisibleInCashRegister { get; set; }
    public Optional<bool> IsWorkHours { get; set; }
    public Optional<Length> Length { get; set; }
    public Optional<int?> LocationId { get; set; }
    public Optional<int?> ManufacturerActorId { get; set; }
    public Optional<int> OrganizationalUnitId { get; set; }
    /// <summary>
    /// Every Override property from here down takes OverrideMode, as AutoUpdateCostPriceMode above
    /// does.
    /// </summary>
    public Optional<OverrideMode> OverrideAllowChangeOfFinancialAccount { get; set; }
    public Optional<OverrideMode> OverrideForcePrintCompositionSheetOnSaleCompleteMode { get; set; }
    public Optional<OverrideMode> OverrideIsAddProductInstanceAsBaseProductToStockAllowedMode { get; set; }
    public Optional<OverrideMode> OverrideIsAutoBookStockAllowedMode { get; set; }
    public Optional<OverrideMode> OverrideIsPriceChangeAllowedMode { get; set; }
    public Optional<OverrideMode> OverrideIsPurchasedWithoutVatByDefaultMode { get; set; }
    public Optional<OverrideMode> OverrideIsSoldWithoutVatByDefaultMode { get; set; }
    public Optional<OverrideMode> OverrideShowSelectProductInstanceUiOnSaleMode { get; set; }
    public Optional<OverrideMode> OverrideSupportProductInstancesMode { get; set; }
    public Optional<OverrideMode> OverrideSupportProductVariantsMode { get; set; }
    /// <summary>
    /// PhasedOut, PhasedOutAt and PhasedOutReplaceProductId are three separate Optionals, and this
    /// class does not require them to be set together.
    /// </summary>
    public Optional<bool> PhasedOut { get; set; }
    public Optional<DateTimeOffset?> PhasedOutAt { get; set; }
    public Optional<int?> PhasedOutReplaceProductId { get; set; }
    public Optional<ProductPredefinedProfit> PredefinedProfit { get; set; }
    public Optional<int> ProductCategoryId { get; set; }
    /// <summary>
    /// Update only existing tags, do not create new ones.
    /// </summary>
    public Optional<IList<int>> SearchTagIds { get; set; }
    public Optional<int?> SellingAmountToPoint { get; set; }
    public Optional<bool> ShouldBeBookedStandalone { get; set; }
    public Optional<bool> ShouldBeExcludedFromDbDg { get; set; }
    public Optional<bool?> ShowProductPageOnAddToBasket { get; set; }
    public Optional<int?> SortOrder { get; set; }
    public Optional<int?> TemplateId { get; set; }
    /// <summary>
    /// The property is named Type but is typed ProductKind. Inside this class the simple name Type
    /// binds to this property, not to System.Type.
    /// </summary>
    public Optional<ProductKind> Type { get; set; }
    public Optional<int?> UnitTypeId { get; set; }
    public Optional<bool> UpdateSupportedSalesPricesByComposedItems { get; set; }
    public Optional<ProductUseSupplementsMode> UseProductSupplementsMode { get; set; }
    public Optional<bool> UsePurchaseQuantitySettings { get; set; }
    public Optional<int?> VariantTemplateId { get; set; }
    public Optional<Weight> Weight { get; set; }
    public Optional<Length> Width { get; set; }
    public Optional<int?> WorkflowForInstancesSoldTogetherId { get; set; }
}


/// <summary>
/// Renames a ProductRelationType. Its quantity bounds are changed through the next class, which has
/// the same target.
/// </summary>
public class ChangeProductRelationTypeModelUpdate : IModelUpdateContract<ProductRelationType>
{
    public Optional<string> DisplayName { get; set; }
}


/// <summary>
/// Both bounds are int?, so either can carry null. This class does not check that the minimum is at
/// most the maximum.
/// </summary>
public class ChangeProductRelationTypeQuantityRestrictionsUpdate : IModelUpdateContract<ProductRelationType>
{
    public Optional<int?> MaxDifferentProductsOfType { get; set; }
    public Optional<int?> MinDifferentProductsOfType { get; set; }
}


/// <summary>
/// Unlike the Optional-based updates, the whole price change is one required SalesPriceChangeSet
/// object. ChangeProductVariantSalesPricesUpdate has the same shape for variants.
/// </summary>
public class ChangeProductSalesPricesUpdate : IModelUpdateContract<ProductUpdateModel>
{
    public required SalesPriceChangeSet ChangeSet { get; set; }
}


/// <summary>
/// Changes the product's SEO title, description and keywords, each on its own.
/// </summary>
public class ChangeProductSeoPropertiesUpdate : IModelUpdateContract<ProductUpdateModel>
{
    public Optional<string> Description { get; set; }
    public Optional<string> Keywords { get; set; }
    public Optional<string> Title { get; set; }
}


/// <summary>
/// Addresses one supplement within a ProductSupplementSet, which the required SupplementId names.
/// </summary>
public class ChangeProductSupplementModelUpdate : IModelUpdateContract<ProductSupplementSet>
{
    public Optional<decimal?> CustomSalesPrice { get; set; }
    /// <summary>
    /// DefaultQuantity is int? and may carry null, while MinQuantity and MaxQuantity take non-null
    /// ints. No check here ties the three together.
    /// </summary>
    public Optional<int?> DefaultQuantity { get; set; }
    public Optional<int> MaxQuantity { get; set; }
    public Optional<int> MinQuantity { get; set; }
    public required int SupplementId { get; set; }
}


public class ChangeProductSupplementSetModelUpdate : IModelUpdateContract<ProductSupplementSet>
{
    public Optional<string> DisplayName { get; set; }
}


/// <summary>
/// A plain class, like ChangeProductInstanceProductModel. ProductSupplierId is a bare int that
/// stays 0 when not set. Apart from that id and IsMain, its properties match
/// ChangeProductSupplierModelUpdate.
/// </summary>
public class ChangeProductSupplierModel
{
    public Optional<decimal?> CostPrice { get; set; }
    public Optional<bool> IsMain { get; set; }
    public int ProductSupplierId { get; set; }
    public Optional<ProductVariantReference> ProductVariant { get; set; }
    public Optional<int> SupplierActorId { get; set; }
    public Optional<string> SupplierIdentifier { get; set; }
}


/// <summary>
/// The contract form for ProductSupplier. It carries neither a supplier id nor IsMain.
/// </summary>
public class ChangeProductSupplierModelUpdate : IModelUpdateContract<ProductSupplier>
{
    /// <summary>
    /// If updated, this value overrides  the value of the variant to which the supplier identifier is assigned to.
    /// </summary>
    public Optional<decimal?> CostPrice { get; set; }
    public Optional<ProductVariantReference> ProductVariant { get; set; }
    public Optional<int> SupplierActorId { get; set; }
    public Optional<string> SupplierIdentifier { get; set; }
}


/// <summary>
/// Renames one attribute group of a ProductTemplate, picked by the required int
/// ProductAttributeGroupId.
/// </summary>
public class ChangeProductTemplateAttributeGroupModelUpdate : IModelUpdateContract<ProductTemplate>
{
    public Optional<string> DisplayName { get; set; }
    public required int ProductAttributeGroupId { get; set; }
}


/// <summary>
/// Changes one template attribute, picked by the required ProductAttributeId. Its group is given as
/// Optional&lt;Guid?&gt;, so null can be carried.
/// </summary>
public class ChangeProductTemplateAttributeModelUpdate : IModelUpdateContract<ProductTemplate>
{
    public Optional<bool> IsVisibleInWebShop { get; set; }
    public Optional<Guid?> ProductAttributeGroupId { get; set; }
    public required int ProductAttributeId { get; set; }
}


/// <summary>
/// Changes the display name and system name of a ProductTemplate.
/// </summary>
public class ChangeProductTemplateModelUpdate : IModelUpdateContract<ProductTemplate>
{
    public Optional<string> DisplayName { get; set; }
    public Optional<string> SystemName { get; set; }
}


/// <summary>
/// Changes one barcode of a variant, picked by the required BarCodeId. SupplierId is int?, so null
/// can be carried.
/// </summary>
public class ChangeProductVariantBarCodeModelUpdate : IModelUpdateContract<ProductVariantUpdateModel>
{
    public required int BarCodeId { get; set; }
    public Optional<string> Code { get; set; }
    public Optional<int?> SupplierId { get; set; }
}


public class ChangeProductVariantImageModelUpdate : IModelUpdateContract<ProductVariantUpdateModel>
{
    public Optional<string> AlternativeText { get; set; }
    public Optional<bool> IsPrimary { get; set; }
    public Optional<int> MediaItemId { get; set; }
    public required int ProductImageId { get; set; }
}


/// <summary>
/// The variant-level counterpart of part of ChangeProductModelUpdate. CostPrice, DefaultCostPrice,
/// DisplayName, GlobalTradeItemNumber, Identifier, IsEnabled, UnitTypeId and
/// UseProductSupplementsMode have the same names and inner types there.
/// </summary>
public class ChangeProductVariantModelUpdate : IModelUpdateContract<ProductVariantUpdateModel>
{
    public Optional<decimal?> CostPrice { get; set; }
    public Optional<decimal?> DefaultCostPrice { get; set; }
    public Optional<string> DisplayName { get; set; }
    /// <summary>
    /// EAN
    /// </summary>
    public Optional<string> GlobalTradeItemNumber { get; set; }
    public Optional<string> Identifier { get; set; }
    public Optional<bool> IsEnabled { get; set; }
    /// <summary>
    /// OverrideProductSalesPrice has no counterpart on the product update.
    /// </summary>
    public Optional<bool> OverrideProductSalesPrice { get; set; }
    public Optional<int?> UnitTypeId { get; set; }
    /// <summary>
    /// Only valid if overriden from product.
    /// </summary>
    public Optional<ProductUseSupplementsMode> UseProductSupplementsMode { get; set; }
}


public class ChangeProductVariantSalesPricesUpdate : IModelUpdateContract<ProductVariantUpdateModel>
{
    public required SalesPriceChangeSet ChangeSet { get; set; }
}


/// <summary>
/// Holds the web shop settings of a product. The two override properties are nullable enums inside
/// Optional, so null is a value they can carry.
/// </summary>
public class ChangeProductWebPropertiesModelUpdate : IModelUpdateContract<ProductUpdateModel>
{
    public Optional<WebProductBackorderHandling?> OverridenBackorderHandling { get; set; }
    public Optional<WebManageStockPolicy?> OverridenManageStockPolicy { get; set; }
    public Optional<bool> SkipProductUpdate { get; set; }
    public Optional<string> WebDescription { get; set; }
    public Optional<string> WebDisplayName { get; set; }
}


/// <summary>
/// Addresses one relation through the required RelatedProductId. ProductId here is only an
/// Optional&lt;int&gt;, not an identifier the caller must set.
/// </summary>
public class ChangeRelatedProductModelUpdate : IModelUpdateContract<ProductUpdateModel>
{
    public Optional<bool> AddAutomatically { get; set; }
    public Optional<bool> AddAutomaticallyOnPurchase { get; set; }
    public Optional<bool> IsPrintOnReceiptOrInvoiceNeeded { get; set; }
    /// <summary>
    /// Order takes a non-null int and Quantity a non-null decimal, while Price, PricePercent,
    /// RelationTypeId and VariantId take nullable inner types.
    /// </summary>
    public Optional<int> Order { get; set; }
    public Optional<decimal?> Price { get; set; }
    /// <summary>
    /// prefer this property over Price.
    /// </summary>
    public Optional<decimal?> PricePercent { get; set; }
    public Optional<int> ProductId { get; set; }
    public Optional<decimal> Quantity { get; set; }
    /// <summary>
    /// Used as a filter and relation, must not be null
    /// </summary>
    public required int RelatedProductId { get; set; }
    /// <summary>
    /// Using Obsolete relation type is allowed and does not throw exception.
    /// </summary>
    public Optional<int?> RelationTypeId { get; set; }
    /// <summary>
    /// When the quantity of the containing product changes, should the quantity of the relation product scaled with it?
    /// </summary>
    public Optional<bool> ShouldScaleWithMainProductQuantity { get; set; }
    /// <summary>
    /// If not provided, there are no other conditions for the relation.
    /// </summary>
    public Optional<int?> VariantId { get; set; }
}


/// <summary>
/// Every property is required and none is Optional, so each initializer must set From, To and the
/// interval id together.
/// </summary>
public class ChangeSalesPriceTypeIntervalModelUpdate : IModelUpdateContract<SalesPriceType>
{
    public required DateTimeOffset From { get; set; }
    public required int SalesPriceTypeIntervalId { get; set; }
    /// <summary>
    /// To is required yet nullable: the caller must write it, and the compiler accepts To = null.
    /// </summary>
    public required DateTimeOffset? To { get; set; }
}


/// <summary>
/// Addresses one override rule through the required OverrideRuleId. Both settings take non-null
/// ints, so neither can carry null.
/// </summary>
public class ChangeSalesPriceTypeOverrideRuleUpdate : IModelUpdateContract<SalesPriceType>
{
    public required int OverrideRuleId { get; set; }
    /// <summary>
    /// Specific settings when to use the different SalesPriceType name
    /// </summary>
    public Optional<int> OverrideSalesPriceTypeId { get; set; }
    /// <summary>
    /// Target-OU
    /// </summary>
    public Optional<int> StockOuIdToCheck { get; set; }
}


/// <summary>
/// Changes the core properties of a SalesPriceType. Its intervals and override rules are changed
/// through the two classes above, which share the same target.
/// </summary>
public class ChangeSalesPriceTypePropertiesUpdate : IModelUpdateContract<SalesPriceType>
{
    public Optional<string> DisplayName { get; set; }
    public Optional<bool> IsEnabled { get; set; }
    public Optional<bool> SupportUpdateValuesByComposedProductItems { get; set; }
    /// <summary>
    /// If true, SalesPriceType overrides have always the same value as the RootOccupationalUnit override
    /// </summary>
    public Optional<bool> SyncOverrideAmountsWithRootOuAmount { get; set; }
    /// <summary>
    /// Free identifier. Needs to be unique.
    /// </summary>
    public Optional<string> SystemName { get; set; }
}


/// <summary>
/// Renames a SearchTag. Its web settings are changed through
/// ChangeSearchTagWebPropertiesModelUpdate.
/// </summary>
public class ChangeSearchTagModelUpdate : IModelUpdateContract<SearchTag>
{
    public Optional<string> DisplayName { get; set; }
}


public class ChangeSearchTagTypeModelUpdate : IModelUpdateContract<SearchTagType>
{
    public Optional<string> DisplayName { get; set; }
    /// <summary>
    /// Here OrganizationalUnitId is int? and may carry null, unlike on ChangeProductModelUpdate,
    /// where it is a non-null int.
    /// </summary>
    public Optional<int?> OrganizationalUnitId { get; set; }
}


/// <summary>
/// Holds the two web flags of a SearchTagType, each a non-null bool.
/// </summary>
public class ChangeSearchTagTypeWebPropertiesModelUpdate : IModelUpdateContract<SearchTagType>
{
    /// <summary>
    /// @remarks You are able to set IsBrand for any category - there is no restriction.
    /// </summary>
    public Optional<bool> IsBrand { get; set; }
    public Optional<bool> IsWeb { get; set; }
}


public class ChangeSearchTagWebPropertiesModelUpdate : IModelUpdateContract<SearchTag>
{
    /// <summary>
    /// Requires WebProductProperties to be enabled
    /// </summary>
    public Optional<bool> MakeWebPropertiesMandatoryForProduct { get; set; }
    /// <summary>
    /// MediaItemId is int?, so null can be carried.
    /// </summary>
    public Optional<int?> MediaItemId { get; set; }
    public Optional<string> WebDescription { get; set; }
}


/// <summary>
/// Changes a stock draft entry, and no id is carried. Amounts come in pairs, a base figure and an
/// InCurrency figure, beside CurrencySystemName and CurrencyExchangeRate. This class does not
/// derive one from another, so each is sent only as set.
/// </summary>
public class ChangeStockDraftEntityModelUpdate : IModelUpdateContract<StockDraftEntry>
{
    public Optional<string> AlternativeAppendixNumber { get; set; }
    /// <summary>
    /// Is used for requesting the complete appendix, only when AlternativeAppendixNumber is not set.
    /// </summary>
    public Optional<int> AppendixNo { get; set; }
    public Optional<decimal> CostPrice { get; set; }
    public Optional<decimal> CostPriceInCurrency { get; set; }
    public Optional<decimal> Count { get; set; }
    public Optional<decimal?> CurrencyExchangeRate { get; set; }
    public Optional<string> CurrencySystemName { get; set; }
    public Optional<int?> CustomerActorId { get; set; }
    public Optional<string> Description { get; set; }
    /// <summary>
    /// The initial cost price, sales price and sales price type sit beside the current ones, each
    /// in its own Optional.
    /// </summary>
    public Optional<decimal> InitialCostPrice { get; set; }
    public Optional<decimal> InitialSalesPrice { get; set; }
    public Optional<int?> InitialSalesPriceTypeId { get; set; }
    public Optional<int> OrganizationalUnitId { get; set; }
    public Optional<int> ProductId { get; set; }
    public Optional<int> ProductLocationId { get; set; }
    public Optional<decimal> SalesPrice { get; set; }
    public Optional<decimal> SalesPriceInCurrency { get; set; }
    public Optional<int?> SalesPriceTypeId { get; set; }
    public Optional<DateTimeOffset> StockDate { get; set; }
    public Optional<int?> SupplierActorId { get; set; }
    /// <summary>
    /// VariantId is int?, while ProductId, OrganizationalUnitId and ProductLocationId above take
    /// non-null ints.
    /// </summary>
    public Optional<int?> VariantId { get; set; }
}

}
