/*
 * Lists setting value type keys as const strings, sorted by member name. Every value repeats its
 * member name exactly except ShowOnlyInstanceFieldsInLookupSetting, so for all the others
 * nameof(member) yields the same string. The literals are compiled into each caller, so a changed
 * value reaches only rebuilt assemblies.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public static class InventorySettingValueTypes
{
    public const string AddToLabelDraftDefaultBarcodeKind = "AddToLabelDraftDefaultBarcodeKind";
    public const string AutomaticProductInstanceIdentifierPrefix = "AutomaticProductInstanceIdentifierPrefix";
    public const string CanGenerateProductOrVariantIdentifier = "CanGenerateProductOrVariantIdentifier";
    /// <summary>
    /// End time comes before start time here only because the members are in alphabetical order.
    /// </summary>
    public const string CommunicationWorkflowEndTime = "CommunicationWorkflowEndTime";
    public const string CommunicationWorkflowStartTime = "CommunicationWorkflowStartTime";
    public const string CreateProductPrivateForCurrentStockOrganizationalUnit = "CreateProductPrivateForCurrentStockOrganizationalUnit";
    public const string DeleteSourceProductAfterMerge = "DeleteSourceProductAfterMerge";
    public const string DgThresholdInPercents = "DgThresholdInPercents";
    public const string FilterInstancesCreatedInCurrentOrganizationalUnitByDefault = "FilterInstancesCreatedInCurrentOrganizationalUnitByDefault";
    public const string FilterInstancesOnActualStockOrganization = "FilterInstancesOnActualStockOrganization";
    public const string ImportShadowCategory = "ImportShadowCategory";
    /// <summary>
    /// The registration number and serial number uniqueness keys differ by one word and are
    /// separate settings, so reading one tells nothing about the other.
    /// </summary>
    public const string IsProductInstanceRegistrationNumberUniqueGlobally = "IsProductInstanceRegistrationNumberUniqueGlobally";
    public const string IsProductInstanceSerialNumberUniqueGlobally = "IsProductInstanceSerialNumberUniqueGlobally";
    public const string IsProductSupplierRequiredForProduct = "IsProductSupplierRequiredForProduct";
    public const string IsServiceTypeMandatoryOnProductInstance = "IsServiceTypeMandatoryOnProductInstance";
    public const string IsWebProductsSupported = "IsWebProductsSupported";
    public const string PosItemsToDisplay = "PosItemsToDisplay";
    public const string PrefillMainProductSupplierIdentifierWithProductIdentifier = "PrefillMainProductSupplierIdentifierWithProductIdentifier";
    public const string ProductVariantSelectionMode = "ProductVariantSelectionMode";
    /// <summary>
    /// The product instance and product variant proposal keys are separate strings, one for each
    /// kind of created item.
    /// </summary>
    public const string ProposeAddCreatedProductInstancesToInventoryDrafts = "ProposeAddCreatedProductInstancesToInventoryDrafts";
    public const string ProposeAddCreatedProductVariantsToInventoryDrafts = "ProposeAddCreatedProductVariantsToInventoryDrafts";
    public const string SetIsFractionalQuantityAllowedForNewProducts = "SetIsFractionalQuantityAllowedForNewProducts";
    public const string ShowAddToDeliveryDraftButtonOnProductInstanceEditComponent = "ShowAddToDeliveryDraftButtonOnProductInstanceEditComponent";
    /// <summary>
    /// The value drops the Setting suffix: the member is ShowOnlyInstanceFieldsInLookupSetting, but
    /// the key is ShowOnlyInstanceFieldsInLookup, so code that builds keys from member names would
    /// not produce this one.
    /// </summary>
    public const string ShowOnlyInstanceFieldsInLookupSetting = "ShowOnlyInstanceFieldsInLookup";
    /// <summary>
    /// The product and product instance show-cost-price keys also come as a pair that differs only
    /// by Instance.
    /// </summary>
    public const string ShowProductCostPriceAndProfitByDefault = "ShowProductCostPriceAndProfitByDefault";
    public const string ShowProductInstanceCostPriceAndProfitByDefault = "ShowProductInstanceCostPriceAndProfitByDefault";
    public const string SupportAddressOnInstance = "SupportAddressOnInstance";
    public const string SupportChangingInstancePurchasePrice = "SupportChangingInstancePurchasePrice";
    public const string SupportComposedProducts = "SupportComposedProducts";
    public const string SupportLocalization = "SupportLocalization";
    public const string SupportProductInstanceExternalNumber = "SupportProductInstanceExternalNumber";
    public const string SupportProductInstances = "SupportProductInstances";
    public const string SupportVariants = "SupportVariants";
    public const string SynchronizeDefaultCostPriceAcrossOrganizationalUnits = "SynchronizeDefaultCostPriceAcrossOrganizationalUnits";
    public const string TreatNumericBarCodesWithoutPrefixAsProductIds = "TreatNumericBarCodesWithoutPrefixAsProductIds";
    public const string UseAdditionalDisplayNameSearch = "UseAdditionalDisplayNameSearch";
    public const string UseCostPrice = "UseCostPrice";
    public const string UseLatestStockAdditionInCostPriceCalculation = "UseLatestStockAdditionInCostPriceCalculation";
}
