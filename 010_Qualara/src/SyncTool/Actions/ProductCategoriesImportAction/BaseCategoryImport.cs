/*
 * Turns one external category record into the ordered list of model updates that apply it to a
 * product category. Init runs the base initialisation, looks up the product template named in the
 * import options, and loads two financial setups into protected fields for subclasses: one for the
 * current organizational unit and one for unit id -1. AddModelUpdates then appends a parent change
 * when needed, an enable update, a general change update, an optional overridable-properties
 * update and an accounts update. A property is filled only when the modification info marks its
 * field as changed, or, for most flags, when the category is new. Init must run first, because the
 * template fallback reads ProductTemplate.
 */
using System.Collections.Generic;
using System.Linq;
using Qualara.Accounting.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;
using static Qualara.Core.Contract.Api.Response.Result.Extensions;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Sync.BaseClasses;

namespace Qualara.SyncTool.Actions.ProductCategoriesImportAction
{
    /// <summary>
    /// Abstract base for category imports; subclasses supply the concrete processing and call
    /// AddModelUpdates for each record, after Init has filled the fields below.
    /// </summary>
    public abstract class BaseCategoryImport : BaseEntityImportV2<ExternalCategory, ProductCategory, CategoryModificationInfo, CategoriesImportOptions>
    {
        /// <summary>
        /// Financial setup for OrganizationalUnitId, loaded in Init; nothing in this class reads
        /// it, it is kept for subclasses.
        /// </summary>
        protected FinancialSetup FinancialSetupCurrentOu;
        /// <summary>
        /// Financial setup fetched with organizational unit id -1 in Init, also kept for
        /// subclasses.
        /// </summary>
        protected FinancialSetup FinancialSetupRootOu;
        /// <summary>
        /// Template whose SystemName equals the ProductTemplate import option, or null when none
        /// matches; used as the fallback template id for records that carry none.
        /// </summary>
        protected ProductTemplate ProductTemplate;

        protected BaseCategoryImport(ModelController modelController, CategoriesImportOptions importOptions) : base(modelController, importOptions)
        {
        }

        protected override void Init()
        {
            // Base initialisation runs first so that members such as _importOptions and
            // OrganizationalUnitId are ready before the lookups below use them.
            base.Init();
            var productTemplates = AppContainer.Resolve<IProductTemplateApiServiceClient>().GetProductTemplates(new GetProductTemplatesRequest()).UnwrapValue();
            // SingleOrDefault yields null when no template has the configured system name and
            // throws when two or more share it.
            ProductTemplate = productTemplates.SingleOrDefault(pt => pt.SystemName == _importOptions.ProductTemplate);

            var financialApiClient = AppContainer.Resolve<IFinancialSetupApiServiceClient>();
            FinancialSetupCurrentOu = financialApiClient
                .GetFinancialSetupByOrganizationUnit(new GetFinancialSetupByOrganizationUnitRequest { OrganizationUnitId = OrganizationalUnitId })
                .UnwrapGetResultValue();
            FinancialSetupRootOu = financialApiClient
                .GetFinancialSetupByOrganizationUnit(new GetFinancialSetupByOrganizationUnitRequest { OrganizationUnitId = -1 })
                .UnwrapGetResultValue();
        }

        protected void AddModelUpdates(List<IModelUpdateContract<ProductCategory>> modelUpdates, ExternalCategory productCategory, CategoryModificationInfo modificationInfo)
        {
            // When the parent identifier is marked modified but NewParentCategoryId is null, no
            // parent update is added at all. ClearOwnParent is consulted only when the parent
            // field is not modified.
            if (modificationInfo.IsFieldModified("ParentCategoryIdentifier"))
            {
                if (modificationInfo.NewParentCategoryId != null)
                {
                    modelUpdates.Add(new SetParentProductCategoryModelUpdate
                    {
                        ParentProductCategoryId = (int)modificationInfo.NewParentCategoryId
                    });
                }
            }
            else if (modificationInfo.ClearOwnParent)
            {
                modelUpdates.Add(new ClearParentProductCategoryModelUpdate());
            }

            // Added for every record, so every imported category ends up enabled whether it is new
            // or existing.
            modelUpdates.Add(new EnableProductCategoryModelUpdate
            {

            });

            // A null property leaves that value untouched, while an Optional carries the new
            // value. Template example: TemplateId null and a configured template with Id 7 gives
            // Optional(7). Instance and variant templates are sent only when the matching support
            // flag is true. The boolean flags are sent for new categories whenever the source has
            // a value, even if unmarked. IsAbstract is the inverse of AllowProductsInThisCategory,
            // so true there gives IsAbstract false.
            modelUpdates.Add(new ChangeProductCategoryModelUpdate
            {
                TemplateId = modificationInfo.IsFieldModified("Template") ? Optional.New(productCategory.TemplateId ?? ProductTemplate?.Id) : null,
                InstanceTemplateId = modificationInfo.IsFieldModified("InstanceTemplate") && (productCategory.SupportProductInstances ?? false) ? Optional.New(productCategory.InstanceTemplateId) : null,
                VariantTemplateId = modificationInfo.IsFieldModified("VariantTemplate") && (productCategory.SupportVariants ?? false) ? Optional.New(productCategory.VariantTemplateId) : null,
                DisplayName = modificationInfo.IsFieldModified("DisplayName") ? Optional.New(productCategory.DisplayName) : null,
                IsComposedProductsSupported = (modificationInfo.IsNew || modificationInfo.IsFieldModified("SupportComposedProducts")) && productCategory.SupportComposedProducts.HasValue ? Optional.New(productCategory.SupportComposedProducts.Value) : null,
                IsVariantsSupported = (modificationInfo.IsNew || modificationInfo.IsFieldModified("SupportVariants")) && productCategory.SupportVariants.HasValue ? Optional.New(productCategory.SupportVariants.Value) : null,
                IsProductInstancesSupported = (modificationInfo.IsNew || modificationInfo.IsFieldModified("SupportProductInstances")) && productCategory.SupportProductInstances.HasValue ? Optional.New(productCategory.SupportProductInstances.Value) : null,
                IsCustomerNeeded = (modificationInfo.IsNew || modificationInfo.IsFieldModified("IsCustomerRequired")) && productCategory.IsCustomerRequired.HasValue ? Optional.New(productCategory.IsCustomerRequired.Value) : null,
                IsPriceChangeAllowed = (modificationInfo.IsNew || modificationInfo.IsFieldModified("IsPriceChangeAllowed")) && productCategory.IsPriceChangeAllowed.HasValue ? Optional.New(productCategory.IsPriceChangeAllowed.Value) : null,
                IsAbstract = (modificationInfo.IsNew || modificationInfo.IsFieldModified("AllowProductsInThisCategory")) && productCategory.AllowProductsInThisCategory.HasValue ? Optional.New(!productCategory.AllowProductsInThisCategory.Value) : null,
                AllowCustomDisplayNameForProduct = (modificationInfo.IsNew || modificationInfo.IsFieldModified("AllowCustomNameForProduct")) && productCategory.AllowCustomNameForProduct.HasValue ? Optional.New(productCategory.AllowCustomNameForProduct.Value) : null,
                IsSoldWithoutVatByDefault = (modificationInfo.IsNew || modificationInfo.IsFieldModified("ShouldBeSoldWithoutVat")) && productCategory.ShouldBeSoldWithoutVat.HasValue ? Optional.New(productCategory.ShouldBeSoldWithoutVat.Value) : null,
                IsPurchasedWithoutVatByDefault = (modificationInfo.IsNew || modificationInfo.IsFieldModified("ShouldBePurchasedWithoutVat")) && productCategory.ShouldBePurchasedWithoutVat.HasValue ? Optional.New(productCategory.ShouldBePurchasedWithoutVat.Value) : null,
                AllowChangeOfFinancialAccount = (modificationInfo.IsNew || modificationInfo.IsFieldModified("IsFinancialAccountChangeAllowed")) && productCategory.IsFinancialAccountChangeAllowed.HasValue ? Optional.New(productCategory.IsFinancialAccountChangeAllowed.Value) : null,
            });
            // Unlike the flags above, these two are sent only when their field is marked modified
            // and the source has a value; being a new category alone does not trigger them.
            var isAutoBookStockFieldModified = modificationInfo.IsFieldModified("AutoBookStock") && productCategory.AutoBookStock.HasValue;
            var isAutoUpdateCostPriceFieldModified = modificationInfo.IsFieldModified("AutoUpdateCostPrice") && productCategory.AutoUpdateCostPrice.HasValue;
            // The overridable-properties update is added only when at least one of the two values
            // is sent, so unchanged records produce no such update.
            if (isAutoBookStockFieldModified || isAutoUpdateCostPriceFieldModified)
            {
                // Scoped to the current organizational unit, so these settings apply to
                // OrganizationalUnitId.
                var productCategoryOverridableProperties = new ChangeProductCategoryOverridablePropertiesUpdate
                {
                    OrganizationalUnitId = OrganizationalUnitId,
                };

                if (isAutoBookStockFieldModified)
                {
                    productCategoryOverridableProperties.IsAutoBookStockAllowed = Optional.New(productCategory.AutoBookStock.Value);
                }

                if (isAutoUpdateCostPriceFieldModified)
                {
                    productCategoryOverridableProperties.AutoUpdateCostPrice = Optional.New(productCategory.AutoUpdateCostPrice.Value);
                }

                modelUpdates.Add(productCategoryOverridableProperties);
            }

            // Always added and scoped to OrganizationalUnitId, even when no account field is
            // modified, in which case every account property stays null. Each account is sent only
            // when its field is modified and its value is present, except
            // UsedAdditionStockAccountNumber, which is sent whenever it is modified.
            modelUpdates.Add(new ChangeProductCategoryAccountsUpdate
            {
                CostOfSalesAccountNumber = modificationInfo.IsFieldModified("CostOfSalesAccountNumber") && productCategory.CostOfSalesAccountNumber != null ? Optional.New(productCategory.CostOfSalesAccountNumber.Value) : null,
                UsedCostOfSalesAccountNumber = modificationInfo.IsFieldModified("UsedCostOfSalesAccountNumber") && productCategory.UsedCostOfSalesAccountNumber.HasValue ? Optional.New(productCategory.UsedCostOfSalesAccountNumber) : null,
                ServiceSalesAccountNumber = modificationInfo.IsFieldModified("ServiceSalesAccountNumber") && productCategory.ServiceSalesAccountNumber.HasValue ? Optional.New(productCategory.ServiceSalesAccountNumber) : null,
                ServiceSalesAccountWithoutVatNumber = modificationInfo.IsFieldModified("ServiceSalesAccountWithoutVatNumber") && productCategory.ServiceSalesAccountWithoutVatNumber.HasValue ? Optional.New(productCategory.ServiceSalesAccountWithoutVatNumber) : null,
                UsedSalesAccountNumber = modificationInfo.IsFieldModified("UsedSalesAccountNumber") && productCategory.UsedSalesAccountNumber != null ? Optional.New(productCategory.UsedSalesAccountNumber.Value) : null,
                DiscountAccountNumber = modificationInfo.IsFieldModified("DiscountAccountNumber") && productCategory.DiscountAccountNumber.HasValue ? Optional.New(productCategory.DiscountAccountNumber.Value) : null,
                SalesAccountNumber = modificationInfo.IsFieldModified("SalesAccountNumber") && productCategory.SalesAccountNumber != null ? Optional.New(productCategory.SalesAccountNumber.Value) : null,
                SalesAccountWithoutVatNumber = modificationInfo.IsFieldModified("SalesAccountWithoutVatNumber") && productCategory.SalesAccountWithoutVatNumber != null ? Optional.New(productCategory.SalesAccountWithoutVatNumber.Value) : null,
                SubstractionStockAccountNumber = modificationInfo.IsFieldModified("SubstractionStockAccountNumber") && productCategory.SubstractionStockAccountNumber != null ? Optional.New(productCategory.SubstractionStockAccountNumber.Value) : null,
                AdditionStockAccountNumber = modificationInfo.IsFieldModified("AdditionStockAccountNumber") && productCategory.AdditionStockAccountNumber != null ? Optional.New(productCategory.AdditionStockAccountNumber.Value) : null,
                UsedSubstractionStockAccountNumber = modificationInfo.IsFieldModified("UsedSubstractionStockAccountNumber") && productCategory.UsedSubstractionStockAccountNumber.HasValue ? Optional.New(productCategory.UsedSubstractionStockAccountNumber) : null,
                UsedAdditionStockAccountNumber = modificationInfo.IsFieldModified("UsedAdditionStockAccountNumber") ? Optional.New(productCategory.UsedAdditionStockAccountNumber) : null,
                OrganizationalUnitId = OrganizationalUnitId,
            });
        }
    }
}
