/*
 * Imports product categories from an external table into the inventory service, matching rows to
 * existing categories by upper-cased identifier and then creating, updating or disabling them.
 * GetSourceList reads each row into an ExternalCategory, filling in stock accounts from the import
 * options or the unit -1 financial setup, and resolving or creating product templates by
 * SystemName. It rejects the whole import on duplicate identifiers. GetDestinationList loads every
 * existing category into _existingCategories, which GetModificationInfo later uses to turn a
 * parent identifier into an id, so the load must happen before parents are resolved. PersistNew
 * creates categories and, for a unit other than -1, compares the created entity again and applies
 * the differences through PersistUpdated; Delete disables a category instead of removing it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Qualara.Accounting.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.DataProviders;
using Qualara.SyncTool.Sync;
using Qualara.SyncTool.Sync.BaseClasses;
using Qualara.SyncTool.Sync.Extensions;

namespace Qualara.SyncTool.Actions.ProductCategoriesImportAction
{
    /// <summary>
    /// Import of categories whose source rows are ExternalCategory objects and whose targets are
    /// ProductCategory entities read and written through the product category API client.
    /// </summary>
    public class CategoryImport : BaseCategoryImport
    {
        public CategoryImport(ModelController modelController, CategoriesImportOptions importOptions)
            : base(modelController, importOptions)
        {
        }

        /// <summary>
        /// Set in Init and used by PersistNew, so Init has to run before any category is created.
        /// </summary>
        private IProductCategoryApiServiceClient _productCategoryApiServiceClient;
        /// <summary>
        /// Kept per instance, so the missing-AutoBookStock warning is added at most once however
        /// many rows lack the value.
        /// </summary>
        private bool _autoBookStockWarned;
        // Templates created during the read, by SystemName
        private readonly Dictionary<string, int?> _createdTemplateIds = new Dictionary<string, int?>();
        // All existing categories of the target, loaded once (not per entity)
        private IList<ProductCategory> _existingCategories = new List<ProductCategory>();

        /// <summary>
        /// Runs the base initialisation first and then resolves the category client kept in
        /// _productCategoryApiServiceClient.
        /// </summary>
        protected override void Init()
        {
            base.Init();
            _productCategoryApiServiceClient = AppContainer.Resolve<IProductCategoryApiServiceClient>();
        }

        /// <summary>
        /// Reads all rows in one pass through _oleDbDataRetriever and returns them keyed by
        /// upper-cased identifier; the moreRows value comes from the retriever's out parameter, and
        /// the initial false only covers the lambda's definite assignment.
        /// </summary>
        protected override Dictionary<string, ExternalCategory> GetSourceList(out bool moreRows, HashSet<string> allIdentifiersInSource)
        {
            moreRows = false;
            var productTemplateClient = AppContainer.Resolve<IProductTemplateApiServiceClient>();
            // Templates are fetched once per call, so a template created while reading rows is not
            // in this list; the _createdTemplateIds cache covers that gap.
            var productTemplates = productTemplateClient.GetProductTemplates(new GetProductTemplatesRequest()).UnwrapValue();
            var financialSetupClient = AppContainer.Resolve<IFinancialSetupApiServiceClient>();
            // The setup of organization unit -1 gives the default stock accounts used when a row's
            // stock account is not taken one-to-one.
            var defaultSetup = financialSetupClient.GetFinancialSetupByOrganizationUnit(new GetFinancialSetupByOrganizationUnitRequest
            {
                OrganizationUnitId = -1
            }).UnwrapGetResultValue();

            // The callback fills one ExternalCategory per row and returns whether the row has a
            // non-blank identifier.
            var source = _oleDbDataRetriever.Process<ExternalCategory>((reader, category) =>
            {
                // Upper-casing here keeps the stored identifier in line with the keys built by
                // GetSourceIdentifier and GetDestinationIdentifier.
                category.Identifier = reader.GetStringOrNull("Identifier")?.ToUpper();
                category.DisplayName = reader.GetStringOrNull("DisplayName");
                category.SalesAccountNumber = reader.GetIntOrNull("SalesAccountNumber");
                category.SalesAccountWithoutVatNumber = reader.GetIntOrNull("SalesAccountWithoutVatNumber");
                category.UsedSalesAccountNumber = reader.GetIntOrNull("UsedSalesAccountNumber");
                category.DiscountAccountNumber = reader.GetIntOrNull("DiscountAccountNumber");
                // AutoBookStock that is not given is warned about once and taken as false
                category.AutoBookStock = reader.GetBooleanOrNull("AutoBookStock");
                if (category.AutoBookStock == null && !_autoBookStockWarned)
                {
                    Model.AddWarning("AutoBookStock is not given: new categories are created with automatic booking of cost of sales OFF (existing categories keep theirs). Map the column (true for stock categories) unless that is intended.");
                    _autoBookStockWarned = true;
                }
                category.AutoBookStock ??= false;
                category.CostOfSalesAccountNumber = reader.GetIntOrNull("CostOfSalesAccountNumber");
                // a given stock account is used with one-to-one import or AutoBookStock; otherwise one-to-one import
                // falls back to the cost-of-sales account and all else to the default setup's account
                var subtractionStockAccountNumber = reader.GetIntOrNull("SubstractionStockAccountNumber");
                // Example: with one-to-one import off, AutoBookStock false and a source value of
                // 4000, the row gets the default setup's subtraction account and not 4000. With
                // one-to-one on and no source value, it gets CostOfSalesAccountNumber, which may
                // itself be null.
                category.SubstractionStockAccountNumber = subtractionStockAccountNumber != null && (_importOptions.ForceOneToOneImportOfStockAccounts || category.AutoBookStock.Value)
                    ? subtractionStockAccountNumber
                    : _importOptions.ForceOneToOneImportOfStockAccounts
                        ? category.CostOfSalesAccountNumber
                        : defaultSetup.DefaultSubtractionStockAccountNumber;
                var additionStockAccountNumber = reader.GetIntOrNull("AdditionStockAccountNumber");
                // Computed from the raw column values before any fallback is applied, so
                // GetModificationInfo can tell whether the source actually supplied stock
                // accounts.
                category.StockAccountsGiven = subtractionStockAccountNumber != null || additionStockAccountNumber != null;
                category.AdditionStockAccountNumber = additionStockAccountNumber != null && (_importOptions.ForceOneToOneImportOfStockAccounts || category.AutoBookStock.Value)
                    ? additionStockAccountNumber
                    : _importOptions.ForceOneToOneImportOfStockAccounts
                    ? category.CostOfSalesAccountNumber
                    : defaultSetup.DefaultAdditionStockAccountNumber;
                category.UsedSubstractionStockAccountNumber = reader.GetIntOrNull("UsedSubstractionStockAccountNumber");
                category.UsedAdditionStockAccountNumber = reader.GetIntOrNull("UsedAdditionStockAccountNumber");
                category.UsedCostOfSalesAccountNumber = reader.GetIntOrNull("UsedCostOfSalesAccountNumber");
                category.ServiceSalesAccountNumber = reader.GetIntOrNull("ServiceSalesAccountNumber");
                category.ServiceSalesAccountWithoutVatNumber = reader.GetIntOrNull("ServiceSalesAccountWithoutVatNumber");
                // A missing or false value becomes false; only true enables it.
                category.AutoUpdateCostPrice = reader.GetBooleanOrNull("AutoUpdateCostPrice") == true;
                
                // Only the main template falls back to the ProductTemplate option; a missing
                // InstanceTemplate or VariantTemplate leaves its id unset.
                var  templateName = reader.GetStringOrNull("Template") ?? _importOptions.ProductTemplate;
                if (templateName != null)
                {
                    // Matching on SystemName is exact and case-sensitive, and SingleOrDefault
                    // throws if two existing templates share a name.
                    var templateId = productTemplates.SingleOrDefault(pt => pt.SystemName == templateName)?.Id;
                    // If creation fails, the id stays null and the category is imported without
                    // this template.
                    templateId = CreateTemplateIfNeeded(productTemplateClient, templateName, templateId);

                    category.TemplateId = templateId;
                }

                var instanceTemplateName = reader.GetStringOrNull("InstanceTemplate");
                if (instanceTemplateName != null)
                {
                    var instanceTemplateId = productTemplates.SingleOrDefault(pt => pt.SystemName == instanceTemplateName)?.Id;
                    instanceTemplateId = CreateTemplateIfNeeded(productTemplateClient, instanceTemplateName, instanceTemplateId);

                    category.InstanceTemplateId = instanceTemplateId;
                }

                var variantTemplateName = reader.GetStringOrNull("VariantTemplate");
                if (variantTemplateName != null)
                {
                    var variantTemplateId = productTemplates.SingleOrDefault(pt => pt.SystemName == variantTemplateName)?.Id;
                    variantTemplateId = CreateTemplateIfNeeded(productTemplateClient, variantTemplateName, variantTemplateId);

                    category.VariantTemplateId = variantTemplateId;
                }


                category.SupportVariants = reader.GetBooleanOrNull("SupportVariants") == true;
                // SupportComposedProducts defaults to true when absent, while SupportVariants and
                // SupportProductInstances default to false; the flags below stay nullable.
                category.SupportComposedProducts = reader.GetBooleanOrNull("SupportComposedProducts") ?? true;
                category.SupportProductInstances = reader.GetBooleanOrNull("SupportProductInstances") == true;
                category.AllowProductsInThisCategory = reader.GetBooleanOrNull("AllowProductsInThisCategory");
                category.IsCustomerRequired = reader.GetBooleanOrNull("IsCustomerRequired");
                category.AllowCustomNameForProduct = reader.GetBooleanOrNull("AllowCustomNameForProduct");
                category.IsPriceChangeAllowed = reader.GetBooleanOrNull("IsPriceChangeAllowed");
                category.ShouldBeSoldWithoutVat = reader.GetBooleanOrNull("ShouldBeSoldWithoutVat");
                category.ShouldBePurchasedWithoutVat = reader.GetBooleanOrNull("ShouldBePurchasedWithoutVat");
                category.IsFinancialAccountChangeAllowed = reader.GetBooleanOrNull("IsFinancialAccountChangeAllowed");

                category.ParentCategoryIdentifier = reader.GetStringOrNull("ParentCategoryIdentifier");
                // a category that has itself as parent is reported and imported without a parent
                if (category.ParentCategoryIdentifier != null && string.Equals(category.ParentCategoryIdentifier.Trim(), category.Identifier?.Trim(), StringComparison.OrdinalIgnoreCase))
                {
                    Model.AddWarning($"Category {category.Identifier} has itself as parent category: imported without a parent.");
                    category.ParentCategoryIdentifier = null;
                }

                return !string.IsNullOrWhiteSpace(category.Identifier);
            }, out moreRows);

            // Duplicates are counted after upper-casing, so "abc" and "ABC" collide; every
            // duplicate key is logged before the exception stops the whole import.
            var grouped = source.GroupBy(GetSourceIdentifier).Where(grp => grp.Count() > 1).Select(grp => grp)
                .ToList();
            if (grouped.Any())
            {
                foreach (var grp in grouped)
                {
                    Logger.Warn("Duplicates exists " + grp.Key);
                }

                throw new Exception("Cannot continue. Duplicate categories found");
            }

            // Keys are unique at this point because any duplicate group has already thrown.
            return source.ToDictionary(GetSourceIdentifier, sl => sl);
        }

        /// <summary>
        /// Returns the given id when the template already exists. Otherwise it returns an id
        /// created earlier in this run, or creates the template and caches its id by name.
        /// </summary>
        private int? CreateTemplateIfNeeded(IProductTemplateApiServiceClient productTemplateClient, string templateName, int? templateId)
        {
            // The cache is consulted only when the template was not in the fetched list, so a name
            // used on many rows is created once.
            if (templateId == null && _createdTemplateIds.TryGetValue(templateName, out var createdId))
            {
                templateId = createdId;
            }
            if (templateId == null)
            {
                // this template doesn't exists yet => we will create it
                var createResult = productTemplateClient.CreateProductTemplate(new CreateProductTemplateCommand
                {
                    SystemName = templateName
                });
                // A failed creation is logged and not cached, so a later row with the same name
                // tries to create it again.
                if (createResult.IsFailed)
                {
                    Logger.Error($"Cannot create template {templateName}");
                }
                else
                {
                    templateId = createResult.UnwrapValue();
                    _createdTemplateIds[templateName] = templateId;
                }
            }

            return templateId;
        }

        /// <summary>
        /// Loads all categories regardless of identifiersToFetch and keeps them in
        /// _existingCategories for parent lookup; only the returned list is filtered to the
        /// requested identifiers.
        /// </summary>
        protected override IList<ProductCategory> GetDestinationList(HashSet<string> identifiersToFetch)
        {
            // We need more fields from the category, so we just load the full entities
            var client = AppContainer.Resolve<IProductCategoryApiServiceClient>();
            _existingCategories = client.GetProductCategories(new GetProductCategoriesRequest()).UnwrapValue();
            // identifiersToFetch is compared against upper-cased identifiers, matching the keys
            // from GetSourceIdentifier.
            return _existingCategories.Where((ProductCategory category) =>
                identifiersToFetch.Contains(category.Identifier.ToUpper())).ToList();
        }

        /// <summary>
        /// Destination key; upper-cased so it matches source keys from rows in any case.
        /// </summary>
        protected override string GetDestinationIdentifier(ProductCategory dest)
        {
            return dest.Identifier.ToUpper();
        }

        /// <summary>
        /// Yields null for a row without an identifier.
        /// </summary>
        protected override string GetSourceIdentifier(ExternalCategory src)
        {
            return src.Identifier?.ToUpper();
        }

        /// <summary>
        /// A new category is compared against an empty ProductCategory, so each field is recorded
        /// against the entity's default values.
        /// </summary>
        protected override void GetNewValues(ExternalCategory source, CategoryModificationInfo baseModificationInfo)
        {
            base.GetNewValues(source, baseModificationInfo);

            var destination = new ProductCategory();
            GetModificationInfo(source, destination, baseModificationInfo);
        }


        /// <summary>
        /// Records source against destination values field by field; account fields are compared
        /// with the overridable properties of the current organizational unit, and the other fields
        /// with the category itself.
        /// </summary>
        protected override void GetModificationInfo(ExternalCategory source, ProductCategory destination, CategoryModificationInfo modificationInfo)
        {
            // Null when the category has no properties record for this unit; then every account
            // comparison below is against null.
            var ouSpecificProperties = destination.OverridableProperties.FirstOrDefault((
                ProductCategoryPropsRecord it) => it.OrganizationalUnitId == OrganizationalUnitId)?.Item;

            // Template fields are compared only when their data source mapping exists and allows
            // updates.
            var templateMapping = modificationInfo.GetSupportedDataSourceMapping("Template");
            if (templateMapping?.AllowUpdate == true)
            {
                modificationInfo.AddModificationInfo("Template", source.TemplateId, destination.Template?.Id, isNotComparable: true, canBeIgnored: true);
            }
            
            templateMapping = modificationInfo.GetSupportedDataSourceMapping("InstanceTemplate");
            if (templateMapping?.AllowUpdate == true)
            {
                modificationInfo.AddModificationInfo("InstanceTemplate", source.InstanceTemplateId, destination.InstanceTemplate?.Id, isNotComparable: true, canBeIgnored: true);
            }

            // Recorded only on a real difference, so an upper-cased source "ABC" against a stored
            // "abc" adds nothing.
            if (!string.Equals(source.Identifier, destination.Identifier, StringComparison.OrdinalIgnoreCase))
            {
                modificationInfo.AddModificationInfo("Identifier", source.Identifier, destination.Identifier, isNotComparable:true, canBeIgnored:false);
            }
            modificationInfo.AddModificationInfo("DisplayName", source.DisplayName, destination.DisplayName, isNotComparable:true, canBeIgnored:false);
            // The account is left out only when the source gives no number and the unit's stored
            // value is 999999999; with no unit record the stored side is null, so the field is
            // always recorded.
            if (source.SalesAccountNumber != null || ouSpecificProperties?.SalesAccountNumber != 999999999)
            {
                modificationInfo.AddModificationInfo("SalesAccountNumber", source.SalesAccountNumber, ouSpecificProperties?.SalesAccountNumber,0.0m, isNotComparable:true, canBeIgnored:false);
            }
            modificationInfo.AddModificationInfo("UsedSalesAccountNumber", source.UsedSalesAccountNumber, ouSpecificProperties?.UsedSalesAccountNumber,0.0m, isNotComparable:true, canBeIgnored:false);
            if (source.CostOfSalesAccountNumber != null || ouSpecificProperties?.CostOfSalesAccountNumber != 999999999)
            {
                modificationInfo.AddModificationInfo("CostOfSalesAccountNumber", source.CostOfSalesAccountNumber, ouSpecificProperties?.CostOfSalesAccountNumber,0.0m, isNotComparable:true, canBeIgnored:false);
            }

            modificationInfo.AddModificationInfo("UsedCostOfSalesAccountNumber", source.UsedCostOfSalesAccountNumber, ouSpecificProperties?.UsedCostOfSalesAccountNumber,0.0m, isNotComparable:true, canBeIgnored:false);
            modificationInfo.AddModificationInfo("ServiceSalesAccountNumber", source.ServiceSalesAccountNumber, ouSpecificProperties?.ServiceSalesAccountNumber,0.0m, isNotComparable:true, canBeIgnored:false);
            modificationInfo.AddModificationInfo("ServiceSalesAccountWithoutVatNumber", source.ServiceSalesAccountWithoutVatNumber, ouSpecificProperties?.ServiceSalesAccountWithoutVatNumber,0.0m, isNotComparable:true, canBeIgnored:false);
            modificationInfo.AddModificationInfo("AutoBookStock", source.AutoBookStock, ouSpecificProperties?.IsAutoBookStockAllowed, isNotComparable: true, canBeIgnored:false);
            modificationInfo.AddModificationInfo("SupportVariants", source.SupportVariants, destination.IsVariantsSupported, isNotComparable:true, canBeIgnored:false);
            modificationInfo.AddModificationInfo("SupportProductInstances", source.SupportProductInstances, destination.IsProductInstancesSupported, isNotComparable:true, canBeIgnored:false);
            modificationInfo.AddModificationInfo("SupportComposedProducts", source.SupportComposedProducts, destination.IsComposedProductsSupported, isNotComparable:true, canBeIgnored:false);
            if (source.DiscountAccountNumber != null || ouSpecificProperties?.DiscountAccountNumber != 999999999)
            {
                modificationInfo.AddModificationInfo("DiscountAccountNumber", source.DiscountAccountNumber, ouSpecificProperties?.DiscountAccountNumber,0.0m, isNotComparable:true, canBeIgnored:false);
            }

            // stock accounts are skipped for OU-specific properties when the source gives none of them
            bool inheritedStockAccounts = !source.StockAccountsGiven && ouSpecificProperties != null;
            if (!inheritedStockAccounts)
            {
                if (source.SubstractionStockAccountNumber != null || ouSpecificProperties?.SubstractionStockAccountNumber != 999999999)
                {
                    modificationInfo.AddModificationInfo("SubstractionStockAccountNumber", source.SubstractionStockAccountNumber, ouSpecificProperties?.SubstractionStockAccountNumber,0.0m, isNotComparable:true, canBeIgnored:false);
                }
            }

            if (!inheritedStockAccounts)
            {
                if (source.AdditionStockAccountNumber != null || ouSpecificProperties?.AdditionStockAccountNumber != 999999999)
                {
                    modificationInfo.AddModificationInfo("AdditionStockAccountNumber", source.AdditionStockAccountNumber, ouSpecificProperties?.AdditionStockAccountNumber,0.0m, isNotComparable:true, canBeIgnored:false);
                }
            }

            modificationInfo.AddModificationInfo("UsedSubstractionStockAccountNumber", source.UsedSubstractionStockAccountNumber, ouSpecificProperties?.UsedSubstractionStockAccountNumber,0.0m, isNotComparable:true, canBeIgnored:false);
            modificationInfo.AddModificationInfo("UsedAdditionStockAccountNumber", source.UsedAdditionStockAccountNumber, ouSpecificProperties?.UsedAdditionStockAccountNumber,0.0m, isNotComparable:true, canBeIgnored:false);
            modificationInfo.AddModificationInfo("ParentCategoryIdentifier", source.ParentCategoryIdentifier, destination.ParentCategory?.Identifier, isNotComparable:true, canBeIgnored:false);
            // The source value says whether products are allowed, so it is compared with the
            // negation of IsAbstract.
            modificationInfo.AddModificationInfo("AllowProductsInThisCategory", source.AllowProductsInThisCategory, !destination.IsAbstract, isNotComparable:true, canBeIgnored:false);
            modificationInfo.AddModificationInfo("IsCustomerRequired", source.IsCustomerRequired, destination.IsCustomerNeeded, isNotComparable:true, canBeIgnored:false);
            modificationInfo.AddModificationInfo("AllowCustomNameForProduct", source.AllowCustomNameForProduct, destination.AllowCustomDisplayNameForProduct, isNotComparable:true, canBeIgnored:false);
            modificationInfo.AddModificationInfo("IsPriceChangeAllowed", source.IsPriceChangeAllowed, destination.IsPriceChangeAllowed, isNotComparable: true,
                canBeIgnored:false);

            modificationInfo.AddModificationInfo("ShouldBeSoldWithoutVat", source.ShouldBeSoldWithoutVat, destination.IsSoldWithoutVatByDefault, isNotComparable:true, canBeIgnored:false);
            modificationInfo.AddModificationInfo("ShouldBePurchasedWithoutVat", source.ShouldBePurchasedWithoutVat, destination.IsPurchasedWithoutVatByDefault, isNotComparable:true, canBeIgnored:false);
            modificationInfo.AddModificationInfo("IsFinancialAccountChangeAllowed", source.IsFinancialAccountChangeAllowed, destination.AllowChangeOfFinancialAccount, isNotComparable:true, canBeIgnored:false);

            modificationInfo.AddModificationInfo("AutoUpdateCostPrice", source.AutoUpdateCostPrice,
                ouSpecificProperties?.AutoUpdateCostPrice, isNotComparable: true, canBeIgnored: false);

            modificationInfo.AddModificationInfo("SalesAccountWithoutVatNumber", source.SalesAccountWithoutVatNumber, ouSpecificProperties?.SalesAccountWithoutVatNumber,0.0m, isNotComparable:true, canBeIgnored:false);

            // Resolved before ClearOwnParent is computed below. A null source parent becomes an
            // empty string, which matches no category and gives a null id. SingleOrDefault throws
            // if two existing categories share the identifier ignoring case.
            if (modificationInfo.IsFieldModified("ParentCategoryIdentifier"))
            {
                // resolved before ClearOwnParent is computed below
                modificationInfo.NewParentCategoryId = _existingCategories.SingleOrDefault(c => string.Equals(c.Identifier, source.ParentCategoryIdentifier ?? "", StringComparison.OrdinalIgnoreCase))?.Id;
            }

            // Example: a destination with id 7 whose parent is also 7, and no resolvable new
            // parent, gets ClearOwnParent true.
            modificationInfo.ClearOwnParent = destination.ParentCategory?.Id == destination.Id && modificationInfo.NewParentCategoryId == null;
        }

        /// <summary>
        /// Creates each category and returns one OperationResult per identifier; a failure is
        /// recorded for that identifier and the loop moves on to the next row.
        /// </summary>
        protected override Dictionary<string, OperationResult> PersistNew(IList<ExternalCategory> source)
        {
            var result = new Dictionary<string, OperationResult>();
            foreach (var categoryToInsert in source)
            {
                var singleResult = new OperationResult();
                result.Add(categoryToInsert.Identifier, singleResult);
                var newEntity = new ProductCategory();
                // Unit -1 is the root import; any other unit is handled as a subsidiary.
                var rootImport = OrganizationalUnitId == -1;
                // The root import takes account numbers from the source, falling back to the root
                // setup's defaults. A subsidiary import always creates with root defaults, and its
                // own values are applied by the follow-up update below.
                var command = 
                    new CreateProductCategoryCommand
                    {
                        Identifier = categoryToInsert.Identifier,
                        DisplayName = categoryToInsert.DisplayName,
                        SalesAccountNumber = rootImport ? (int)(categoryToInsert.SalesAccountNumber ?? FinancialSetupRootOu.DefaultSalesAccountNumber) : FinancialSetupRootOu.DefaultSalesAccountNumber,
                        SalesAccountWithoutVatNumber = rootImport ? (int)(categoryToInsert.SalesAccountWithoutVatNumber ?? FinancialSetupRootOu.DefaultSalesAccountWithoutVatNumber) : FinancialSetupRootOu.DefaultSalesAccountWithoutVatNumber,
                        DiscountAccountNumber = rootImport ? (int)(categoryToInsert.DiscountAccountNumber ?? FinancialSetupRootOu.DefaultDiscountAccountNumber) : FinancialSetupRootOu.DefaultDiscountAccountNumber,
                        CostOfSalesAccountNumber = rootImport ? (int)(categoryToInsert.CostOfSalesAccountNumber ?? FinancialSetupRootOu.DefaultCostOfSalesAccountNumber) : FinancialSetupRootOu.DefaultCostOfSalesAccountNumber,
                        AdditionStockAccountNumber = rootImport ? (int)(categoryToInsert.AdditionStockAccountNumber ?? FinancialSetupRootOu.DefaultAdditionStockAccountNumber) : FinancialSetupRootOu.DefaultAdditionStockAccountNumber,
                        SubstractionStockAccountNumber = rootImport ? (int)(categoryToInsert.SubstractionStockAccountNumber ?? FinancialSetupRootOu.DefaultSubtractionStockAccountNumber) : FinancialSetupRootOu.DefaultSubtractionStockAccountNumber,
                        UsedSalesAccountNumber = rootImport ? (int)(categoryToInsert.UsedSalesAccountNumber ?? FinancialSetupRootOu.DefaultUsedSalesAccountNumber) : FinancialSetupRootOu.DefaultUsedSalesAccountNumber,
                        // only the root import takes the used stock accounts from the source
                        UsedSubstractionStockAccountNumber = rootImport && categoryToInsert.UsedSubstractionStockAccountNumber != null ? Optional.New(categoryToInsert.UsedSubstractionStockAccountNumber.Value) : null,
                        UsedAdditionStockAccountNumber = rootImport && categoryToInsert.UsedAdditionStockAccountNumber != null ? Optional.New(categoryToInsert.UsedAdditionStockAccountNumber.Value) : null,
                        IsEnabled = true
                    };
                if (newEntity.ParentCategory != null)
                {
                    command.ParentCategoryId = Optional.New(newEntity.ParentCategory.Id);
                }

                // Expects a modification info already stored for this identifier in
                // _currentModificationInfos; the indexer throws if there is none.
                AddModelUpdates(command.ModelUpdates, categoryToInsert, _currentModificationInfos[categoryToInsert.Identifier]);

                var singleResponse = _productCategoryApiServiceClient.CreateProductCategory(command);
                // A failed create that carries an error is recorded and the row is skipped.
                if (singleResponse.IsFailed)
                {
                    var error = singleResponse.ErrorOrValue.Error;
                    if (error != null)
                    {
                        singleResult.Add(error);
                        continue;
                    }
                }

                var id = singleResponse.UnwrapValue();

                // The created category is read back so that the subsidiary comparison below works
                // on the stored entity, including its id and unit properties.
                var createdEntity = _productCategoryApiServiceClient
                    .GetProductCategory(new GetProductCategoryRequest{Id = id}).UnwrapValue().UnwrapValue();
                
                // For a subsidiary, a fresh IsNew modification info is compared against the
                // created entity for this unit, and the differences are written by PersistUpdated
                // and merged into this row's result.
                if (OrganizationalUnitId != -1) // only for subsidiaries
                {
                    var modificationInfo = new CategoryModificationInfo()
                    {
                        ImportOptions = _importOptions,
                        Identifier = categoryToInsert.Identifier,
                        IsNew = true
                    };
                    GetModificationInfo(categoryToInsert, createdEntity, modificationInfo);
                    var updatedResult = PersistUpdated(modificationInfo, categoryToInsert, createdEntity);
                    singleResult.Add(updatedResult);
                }
            }

            return result;
        }

        /// <summary>
        /// Sends one update command holding the model updates built from the modification info; a
        /// failure with an error is returned in the result and nothing is thrown.
        /// </summary>
        protected override OperationResult PersistUpdated(CategoryModificationInfo modificationInfo, ExternalCategory source,
            ProductCategory destination)
        {
            var result = new OperationResult();
            var productCategoryClient = AppContainer.Resolve<IProductCategoryApiServiceClient>();
            var command = new UpdateProductCategoryCommand
            {
                EntityId = destination.Id
            };

            AddModelUpdates(command.ModelUpdates, source, modificationInfo);

            var response = productCategoryClient.UpdateProductCategory(command);
            if (response.IsFailed)
            {
                var error = response.ErrorOrValue.Error;
                if (error != null)
                {
                    result.Add(error);
                }
            }

            return result;
        }

        /// <summary>
        /// Disables the category instead of deleting it; an already disabled category returns an
        /// empty result without calling the service.
        /// </summary>
        protected override OperationResult Delete(ProductCategory newEntity)
        {
            var result = new OperationResult();
            if (!newEntity.IsEnabled)
            {
                return result;
            }

            var productCategoryClient = AppContainer.Resolve<IProductCategoryApiServiceClient>();
            var command = new UpdateProductCategoryCommand
            {
                EntityId = newEntity.Id
            };

            // The only model update sent is the disable, so no other field of the category is
            // changed.
            command.ModelUpdates.Add(new DisableProductCategoryModelUpdate());
            var response = productCategoryClient.UpdateProductCategory(command);
            if (response.IsFailed)
            {
                var error = response.ErrorOrValue.Error;
                if (error != null)
                {
                    result.Add(error);
                }
            }

            return result;
        }
    }
}
