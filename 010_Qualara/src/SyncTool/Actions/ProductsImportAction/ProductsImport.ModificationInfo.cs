/*
 * Compares one imported product row with the product or variant already stored and records every
 * differing field in a ProductModifications object. The single override, GetModificationInfo,
 * first applies discount pricing. It then works through delete, merge, deactivate, date and
 * supplier filters, and each of these can end the comparison early. Otherwise it compares the
 * plain fields, prices, suppliers, tags, templates and attributes. Several comparisons return a
 * bool that decides whether ids such as the supplier or template are also copied onto the
 * modifications object. The import options, cached categories, suppliers and templates are shared
 * class state read throughout.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Extensions;
using Qualara.SyncTool.Actions.ProductsImportAction;
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Sync.BaseClasses;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.SyncTool.Actions.ProductCategoriesImportAction;
using Qualara.SyncTool;
using CsvHelper.Configuration.Attributes;

namespace Qualara.SyncTool.Actions.ProductsImportAction
{
    public partial class ProductsImport : BaseEntityImportV2<ExternalProduct, DestinationProductExtendend, ProductModifications, ProductImportOptions>
    {
        /// <summary>
        /// Fills productModifications for one source row and its destination; the early returns
        /// below decide which groups of fields are compared, so moving a block changes what a
        /// delete, merge or deactivate run reports.
        /// </summary>
        protected override void GetModificationInfo(ExternalProduct source, DestinationProductExtendend destinationProductOrVariant, ProductModifications productModifications)
        {
            ProductPageEntry destination = destinationProductOrVariant.ProductPageEntry;
            ProductOverridablePropertiesModel optDestinationProductSpecificProperties = destination.OverridableProperties.Value;

            // Runs before every early return, so discount pricing is applied even for rows that
            // are later only deleted, merged or skipped; the category comes from the row's
            // identifier, falling back to the destination product's current category.
            ApplyDiscountCodePricing(source, GetCategory(source.CategoryIdentifier) ?? _productCategories.Values.FirstOrDefault(it => it.Id == destination.Product.CategoryId), productModifications);

            if (source.DiscountCodeWarning != null)
            {
                // Only rows that carry a discount-code warning have their stored cost prices kept.
                KeepCostPricesWhenNotCalculated(source, destination);
            }

            if (_importOptions.IsDelete)
            {
                // IsDelete is recorded when the product is already deleted, when it is enabled, or
                // whenever deactivation is off; a disabled, not-deleted product in a combined
                // delete-and-deactivate run gets no delete entry.
                if (destination.Product.IsDeleted ||
                    optDestinationProductSpecificProperties.IsEnabled ||
                    !_importOptions.IsDeactivate)
                {
                    productModifications.AddModificationInfo(BaseImportActionParameterNames.IsDelete, true, destination.Product.IsDeleted, isDeleteOnly: true);
                }

                // With only IsDelete set, nothing else is compared; with IsDeactivate also set,
                // control falls through to the merge check and then the deactivate block.
                if (!_importOptions.IsDeactivate)
                {
                    return;
                }
            }

            // A merge target must be non-empty and present in _mergeToIdentifierProducts; if
            // merging is not allowed, the row continues as a normal update.
            if (!string.IsNullOrEmpty(source.MergeToIdentifier) && _mergeToIdentifierProducts.ContainsKey(source.MergeToIdentifier))
            {
                if (_importOptions.AllowToMergeProducts == true)
                {
                    productModifications.AddModificationInfo("MergeToIdentifier", false, true);
                    return;
                }
            }

            if (_importOptions.IsDeactivate)
            {
                // The current value is "is disabled"; missing overridable properties count as
                // enabled, so null gives true and the stored value becomes false.
                productModifications.AddModificationInfo(nameof(ProductImportOptions.IsDeactivate), true, !(optDestinationProductSpecificProperties?.IsEnabled ?? true), isDeleteOnly: true);
                return;
            }

            // An empty or unparsable option disables this filter; otherwise a product updated
            // after the parsed moment is skipped with a warning and no modifications.
            if (DateTimeOffset.TryParse(_importOptions.SkipProductsUpdatedAfterDateTime, out var skipProductsUpdatedAfterDateTime) &&
                destinationProductOrVariant.ProductPageEntry.Product.UpdatedAt > skipProductsUpdatedAfterDateTime)
            {
                productModifications.Warnings.Add(GetSourceIdentifier(source), new List<string>() { $"Skipped due to SkipAfterDateTime: {skipProductsUpdatedAfterDateTime}" });
                return;
            }

            string onlyProcessForSupplierIdentifier = Model.Settings.GetActiveStepParameterValue(nameof(ProductImportOptions.OnlyProcessForSupplierIdentifier));
            if (!string.IsNullOrEmpty(onlyProcessForSupplierIdentifier))
            {
                // The filter uses the main supplier stored in the database, not the row's
                // supplier, and compares ignoring case; a product without a main supplier is
                // always skipped when the filter is set.
                string supplierIdentifierOfProductInDatabase = GetMainSupplierIdentifier(destination);
                if (string.IsNullOrEmpty(supplierIdentifierOfProductInDatabase) || !supplierIdentifierOfProductInDatabase.Equals(onlyProcessForSupplierIdentifier, StringComparison.InvariantCultureIgnoreCase))
                {
                    productModifications.AddWarning(GetSourceIdentifier(source), string.Format(Properties.Resource.WarnSkippedSupplier, supplierIdentifierOfProductInDatabase, onlyProcessForSupplierIdentifier));
                    return;
                }
            }

            if (HasOnlyUpdateIfMainSupplierMappings)
            {
                var rowSupplierIdentifier = GetRowSupplierIdentifier(source);
                var mainSupplierIdentifier = GetMainSupplierIdentifier(destination);
                // True only when both identifiers are non-blank and equal ignoring case, e.g. row
                // "acme" and main "ACME" gives true, a blank row supplier gives false.
                productModifications.RowIsFromMainSupplier =
                    !string.IsNullOrWhiteSpace(rowSupplierIdentifier)
                    && !string.IsNullOrWhiteSpace(mainSupplierIdentifier)
                    && mainSupplierIdentifier.Equals(rowSupplierIdentifier, StringComparison.InvariantCultureIgnoreCase);
            }

            var destinationSourceMappingByDestinationColumn = Model.Settings.ActiveStepSettings.DestinationSourceMappingByDestinationColumn;

            Product product = destination.Product;
            ProductCategory? category = product.Category;
            // Category properties are read for the current organizational unit only when the
            // source includes categories; otherwise they stay null.
            ProductCategoryProps? categoryProperties = _sourceProductRetriever.SourceInfo.SourceIncludeCategories ? category.GetPropertiesRecordForOu(OrganizationalUnitId) : null;

            // With Inherit mode the category decides, and a missing category record gives false;
            // otherwise only mode Yes enables auto update. Example: Inherit with categories not
            // included gives false.
            bool autoUpdateCostPrice = product.AutoUpdateCostPriceMode == Core.Contract.Api.OverrideMode.Inherit
                ? categoryProperties?.AutoUpdateCostPrice ?? false
                : destination.Product.AutoUpdateCostPriceMode == Core.Contract.Api.OverrideMode.Yes;
            var isVariant = destinationProductOrVariant.ProductVariant != null;
            // ProductKind is compared only when the source text parses as a ProductKind value;
            // unparsable text is ignored.
            if (Enum.TryParse(source.ProductKind, out ProductKind productKind))
            {
                productModifications.AddModificationInfo(nameof(source.ProductKind), productKind, product.Kind);
            }
            if (isVariant)
            {
                // Variant-specific fields are compared first; the product-level comparisons below
                // run for variants too.
                GetModificationInfoForVariant(source, destinationProductOrVariant, productModifications, destination, destinationSourceMappingByDestinationColumn, autoUpdateCostPrice);
            }
            const decimal oneDecimalPlaceComparisonMaxValue = 0.0M;
            // When no purchase quantity settings are stored, MinQuantity and MaxQuantity are
            // compared against null.
            ProductPurchaseQuantitySettings? purchaseQuantitySettings = destination.PurchaseQuantitySettings?.Value?.GetValueOrDefault();
            productModifications.AddModificationInfo(nameof(ExternalProduct.IncludedInSearch), source.IncludedInSearch, product.IncludedInSearch);
            if (source.IsFractionalQuantityAllowed != null)
            {
                productModifications.AddModificationInfo(nameof(ExternalProduct.IsFractionalQuantityAllowed), source.IsFractionalQuantityAllowed, product.IsFractionalQuantityAllowed);
            }

            if (source.SupportProductInstances != null)
            {
                // A source true or false maps to OverrideMode Yes or No; a null source leaves this
                // setting out of the comparison.
                productModifications.AddModificationInfo(nameof(ExternalProduct.SupportProductInstances), source.SupportProductInstances == true ? OverrideMode.Yes : OverrideMode.No, product.OverrideSupportProductInstancesMode);
            }
            productModifications.AddModificationInfo(nameof(ExternalProduct.IsPhasedOut), source.IsPhasedOut, product.PhasedOut);

            string? phasedOutReplaceProductIdentifier = null;
            // The replacement product is stored by id, so its identifier is fetched through the
            // product API for each row that has one, letting the source's identifier be compared
            // directly.
            if (destination.Product.PhasedOutReplaceProductId != null)
            {
                phasedOutReplaceProductIdentifier = _apiResolver.ProductApiServiceClient.GetProductInfo(new GetProductInfoRequest() { Id = destination.Product.PhasedOutReplaceProductId.Value }).UnwrapGetResultValue().ProductIdentifier;
            }
            productModifications.AddModificationInfo(nameof(ExternalProduct.PhasedOutReplaceNumber), source.PhasedOutReplaceNumber, phasedOutReplaceProductIdentifier);

            productModifications.AddModificationInfo(nameof(ExternalProduct.UsePurchaseQuantitySettings), source.UsePurchaseQuantitySettings, product.UsePurchaseQuantitySettings);
            productModifications.AddModificationInfo(nameof(ExternalProduct.MinQuantity), source.MinQuantity, purchaseQuantitySettings?.MinQuantity, oneDecimalPlaceComparisonMaxValue);
            productModifications.AddModificationInfo(nameof(ExternalProduct.MaxQuantity), source.MaxQuantity, purchaseQuantitySettings?.MaxQuantity, oneDecimalPlaceComparisonMaxValue);
            // The stored stock count is kept on the modifications only when the call returns true
            // and stock information exists.
            if (productModifications.AddModificationInfo(nameof(ExternalProduct.StockCount), source.StockCount, destination.StockInfo?.StockCount, oneDecimalPlaceComparisonMaxValue) && destination.StockInfo != null)
            {
                productModifications.DestinationStockCount = destination.StockInfo.StockCount;
            }

            if (_importOptions.AllowUpdateBarCodes)
            {
                // Barcode differences are gathered only when the options allow barcode updates.
                GetBarCodeModifications(source, destination.Product.BarCodes, productModifications);
            }

            // Only locations of the current organizational unit are compared, by display name.
            var locations = destination.Product.Locations
                .Where(loc => loc.ProductLocation.OrganizationalUnitId == OrganizationalUnitId)
                .Select(pl => pl.ProductLocation.DisplayName)
                .ToList();
            // A missing source dimension counts as 0, and the stored value is cast through int, so
            // any fractional part is dropped before comparing.
            productModifications.AddModificationInfo(nameof(ExternalProduct.WeightInGrams), (decimal?)(source.WeightInGrams ?? 0), (decimal?)(int)destination.Product.Weight.Value, oneDecimalPlaceComparisonMaxValue);
            productModifications.AddModificationInfo(nameof(ExternalProduct.Width), (decimal?)(source.Width ?? 0), (decimal?)(int)destination.Product.Width.Value, oneDecimalPlaceComparisonMaxValue);
            productModifications.AddModificationInfo(nameof(ExternalProduct.Height), (decimal?)(source.Height ?? 0), (decimal?)(int)destination.Product.Height.Value, oneDecimalPlaceComparisonMaxValue);
            productModifications.AddModificationInfo(nameof(ExternalProduct.Length), (decimal?)(source.Length ?? 0), (decimal?)(int)destination.Product.Length.Value, oneDecimalPlaceComparisonMaxValue);
            // The extra mandatory condition holds only when the source location is non-empty and
            // not among the stored names, e.g. stored A1,B2 with source C3 gives true, source B2
            // gives false.
            productModifications.AddModificationInfo(nameof(ExternalProduct.Location), source.Location, string.Join(",", locations), isMandatory: true, additionalMandatoryMappingDependencyCondition: !string.IsNullOrEmpty(source.Location) && locations.FirstOrDefault(lin => lin == source.Location) == null);
            productModifications.AddModificationInfo(nameof(ExternalProduct.NewIdentifier), source.NewIdentifier, product.Identifier);
            productModifications.AvgCostPriceNull = destination.OverridableProperties.Value.CostPrice == null;
            // useCostPrices holds the CostPrice mapping only when that column is mapped to a
            // source column, otherwise null.
            var useCostPrices = destinationSourceMappingByDestinationColumn.TryGetValue(nameof(source.CostPrice), out var costPrice) && costPrice.IsMappedToSource() ? costPrice : null;
            // Tolerance 0.02; the cost price is mandatory only when mapped and either auto update
            // is off or the stored cost is null or zero.
            productModifications.AddModificationInfo(nameof(source.CostPrice), source.CostPrice, destination.OverridableProperties.Value.CostPrice, 0.02M, isMandatory: useCostPrices != null && (!autoUpdateCostPrice || (destination.OverridableProperties?.Value?.CostPrice ?? 0) == 0));

            decimal? destinationCurrentSalesPrice = destination.CurrentSalesPrice?.Value?.SalesPrice;
            // Without a source sales price the stored current price is used, e.g. stored 8 with a
            // new cost of 10 still produces the below-cost warning.
            decimal? sourceSalesPrice = source.SalesPrice == null ? destinationCurrentSalesPrice : source.SalesPrice;
            if (sourceSalesPrice != null && sourceSalesPrice != 0 && source.CostPrice != null && sourceSalesPrice < source.CostPrice)
            {
                productModifications.AddWarning(source.Identifier, Properties.Resource.WarnSalesPriceLessThanCost);
            }

            // The default cost price is compared against the row's cost price and is mandatory
            // only when cost is mapped, its column allows updates and auto update is on, roughly
            // the counterpart of the CostPrice rule above.
            productModifications.AddModificationInfo(ProductImportSupportedColumns.DefaultCostPrice, source.CostPrice, destination.OverridableProperties.Value.DefaultCostPrice, 0.02M, isMandatory: useCostPrices != null && _importOptions.SupportedColumns.TryGetValue(nameof(source.CostPrice), out var importColumn) && importColumn.AllowUpdate && autoUpdateCostPrice, isDeleteOnly: true);
            AddImageModificationInfo(source, productModifications, destinationProductOrVariant);

            AddWebShopMappingModificationsIfNeeded(nameof(ExternalProduct.WebShopCategory1), source.WebShopCategory1, destination, productModifications);
            AddWebShopMappingModificationsIfNeeded(nameof(ExternalProduct.WebShopCategory2), source.WebShopCategory2, destination, productModifications);
            AddWebShopMappingModificationsIfNeeded(nameof(ExternalProduct.WebShopCategory3), source.WebShopCategory3, destination, productModifications);
            AddWebShopMappingModificationsIfNeeded(nameof(ExternalProduct.WebShopCategory4), source.WebShopCategory4, destination, productModifications);
            AddWebShopMappingModificationsIfNeeded(nameof(ExternalProduct.WebShopCategory5), source.WebShopCategory5, destination, productModifications);
            AddWebShopMappingModificationsIfNeeded(nameof(ExternalProduct.WebShopCategory6), source.WebShopCategory6, destination, productModifications);

            AddSearchTagMappingModificationsIfNeeded(nameof(ExternalProduct.SearchTag1), source.SearchTag1, destination, productModifications);
            AddSearchTagMappingModificationsIfNeeded(nameof(ExternalProduct.SearchTag2), source.SearchTag2, destination, productModifications);
            AddSearchTagMappingModificationsIfNeeded(nameof(ExternalProduct.SearchTag3), source.SearchTag3, destination, productModifications);
            AddSearchTagMappingModificationsIfNeeded(nameof(ExternalProduct.SearchTag4), source.SearchTag4, destination, productModifications);
            AddSearchTagMappingModificationsIfNeeded(nameof(ExternalProduct.SearchTag5), source.SearchTag5, destination, productModifications);
            AddSearchTagMappingModificationsIfNeeded(nameof(ExternalProduct.SearchTag6), source.SearchTag6, destination, productModifications);

            // Search tags are matched by display name, and only stored tags of the helper's tag
            // type are considered.
            List<string> sourceTagInSource = new string[] { source.SearchTag1, source.SearchTag2, source.SearchTag3, source.SearchTag4, source.SearchTag5, source.SearchTag6 }.Where(st => !string.IsNullOrEmpty(st)).ToList();
            List<SearchTag> destinationTagInDest = destination.SearchTags != null ? destination.SearchTags.Value.Where(searchTag => searchTag.TagTypeId == _searchTagHelper.SearchTagTypeId).ToList() : new List<SearchTag>();
            // Example: stored tags A and B with source tags A gives B as removable.
            var removableSearchTags = destinationTagInDest.Where(stInDest => !sourceTagInSource.Contains(stInDest.DisplayName)).ToList();

            // Removal is queued unless KeepExistingSearchTags is explicitly true.
            if (removableSearchTags.Any() && _importOptions.KeepExistingSearchTags != true)
            {
                productModifications.SearchTagsToBeRemoved = removableSearchTags.ToList();
            }

            bool isSearchTagMappingDefined = productModifications.GetKnownDataSourceMapping(nameof(ExternalProduct.SearchTag1)) != null ||
                                             productModifications.GetKnownDataSourceMapping(nameof(ExternalProduct.SearchTag2)) != null ||
                                             productModifications.GetKnownDataSourceMapping(nameof(ExternalProduct.SearchTag3)) != null ||
                                             productModifications.GetKnownDataSourceMapping(nameof(ExternalProduct.SearchTag4)) != null ||
                                             productModifications.GetKnownDataSourceMapping(nameof(ExternalProduct.SearchTag5)) != null ||
                                             productModifications.GetKnownDataSourceMapping(nameof(ExternalProduct.SearchTag6)) != null;

            // The combined SearchTag entry is recorded only when removals are pending and at least
            // one SearchTag column is mapped.
            if (productModifications.SearchTagsToBeRemoved.Any() && isSearchTagMappingDefined)
            {
                productModifications.AddModificationInfo(ProductImportSupportedColumns.SearchTag, string.Join(",", sourceTagInSource.ToList(stInSource => stInSource)),
                    string.Join(";", destinationTagInDest.ToList(stInDest => stInDest.DisplayName)), isDeleteOnly: true, additionalMandatoryMappingDependencyCondition: true);
            }

            var salesPriceTypes = GetSalesPriceTypes(false);
            const decimal marginalForError = 0.02M;
            // The first enabled, system, ordinal price type is the default, falling back to the
            // first type of any kind when none match.
            var defaultSalesPriceType = salesPriceTypes.FirstOrDefault(spt => spt.IsEnabled &&
                                                                              spt.Kind == SalesPriceTypeKind.Ordinal &&
                                                                              spt.IsSystem)
                                        ?? salesPriceTypes.FirstOrDefault();
            // The stored current price type is used only when the current-price lookup succeeded;
            // otherwise, or when it names no type, the default type's system name is used.
            var currentPriceTypeSystemName = destination.CurrentSalesPrice?.Value?.Code == GetCurrentProductSalesPriceResultCode.Success
                                                 ? destination.CurrentSalesPrice?.Value?.Preferences?.CurrentSalesPriceType?.SystemName
                                             ?? defaultSalesPriceType?.SystemName
                                                 : defaultSalesPriceType?.SystemName;
            var currentOrdinalPriceTypeSystemName =
                destination.CurrentSalesPrice?.Value?.Preferences?.CurrentOrdinalSalesPriceType?.SystemName ??
                defaultSalesPriceType?.SystemName;
            productModifications.AddModificationInfo(nameof(source.CurrentPriceType), source.CurrentPriceType, currentPriceTypeSystemName);
            productModifications.AddModificationInfo(nameof(source.CurrentOrdinalPriceType), source.CurrentOrdinalPriceType, currentOrdinalPriceTypeSystemName);
            var isDifferentPriceType = false;
            decimal salesPriceCostValue = 0;
            // Each price type is checked in turn; a type is flagged when the source price differs
            // from its stored price by 0.02 or more, or when it matches but is a disabled interval
            // type and interval prices should be made applicable.
            foreach (var salesPriceType in salesPriceTypes)
            {
                salesPriceCostValue = GetSalesPrice(destination, salesPriceType);
                // A missing source price counts as a match, e.g. source 100 against stored 100.01
                // is within 0.02 and not flagged.
                if (source.SalesPrice == null || Math.Abs(source.SalesPrice.Value - salesPriceCostValue) < marginalForError)
                {
                    isDifferentPriceType = salesPriceType.Kind == SalesPriceTypeKind.Interval && _importOptions.MakeIntervalPricesApplicable == true && !salesPriceType.IsEnabled;
                }
                else
                {
                    isDifferentPriceType = true;
                }

                if (isDifferentPriceType)
                {
                    // Every flagged type records its own SalesPrice comparison with that type's
                    // stored price.
                    productModifications.AddModificationInfo(nameof(source.SalesPrice), source.SalesPrice, salesPriceCostValue, 0.0M, additionalMandatoryMappingDependencyCondition: isDifferentPriceType);
                }
            }

            // After the loop the flag and the price come from the last type examined; with no
            // price types the price stays 0 and the flag false.
            if (!isDifferentPriceType)
            {
                productModifications.AddModificationInfo(nameof(source.SalesPrice), source.SalesPrice, salesPriceCostValue, 0.0M, additionalMandatoryMappingDependencyCondition: false);
            }
            else
            {
                // When the flag is set, prices of product instances are checked against the last
                // compared price.
                CheckIfInstancesSalesPricesShouldBeUpdated(productModifications, source, destination, salesPriceCostValue);
            }

            int? supplierActorId = GetSupplierIdFromCache(source.SupplierIdentifier);
            // The stored supplier entry is matched by the cached actor id of the row's supplier;
            // SingleOrDefault throws if several entries share that actor.
            ProductSupplier? productSupplier = destination.Suppliers?.Value?.SingleOrDefault(sup => sup.SupplierActorId == supplierActorId);
            string? supplierIdentifierFromCache = productSupplier != null ? GetSupplierIdentifierFromCache(productSupplier.SupplierActorId) : null;

            if (_importOptions.RemoveOtherSuppliers)
            {
                // Every supplier entry whose actor differs from the row's supplier is queued for
                // removal by id.
                productModifications.ProductSuppliersToBeRemoved = destination.Suppliers.Value.Where(ps => ps.SupplierActorId != supplierActorId).ToList(ps => ps.Id);
                // The removal entry is mandatory only when the row names a supplier and something
                // is queued.
                productModifications.AddModificationInfo(nameof(ProductImportOptions.RemoveOtherSuppliers), source.SupplierIdentifier, string.Join(",", destination.Suppliers.Value.ToDistinctList(ps => GetSupplierIdentifierFromCache(ps.SupplierActorId)).Where(s => s != source.SupplierIdentifier)), isDeleteOnly: true, additionalMandatoryMappingDependencyCondition: !string.IsNullOrWhiteSpace(source.SupplierIdentifier) && productModifications.ProductSuppliersToBeRemoved.Any());
            }

            bool isOtherSupplierProductIdentifierChanged = productModifications.AddModificationInfo(nameof(source.SupplierIdentifier), source.SupplierIdentifier, supplierIdentifierFromCache);

            if (isOtherSupplierProductIdentifierChanged == false)
            {
                // Because of the short-circuit, the IsMain comparison call is not made when the
                // supplier product identifier call returns true, and neither call is made without
                // a stored supplier entry.
                isOtherSupplierProductIdentifierChanged = productSupplier != null && (
                    productModifications.AddModificationInfo(nameof(source.SupplierProductIdentifier), source.SupplierProductIdentifier, productSupplier.SupplierIdentifier) ||
                    productModifications.AddModificationInfo(nameof(source.SupplierProductIsMain), source.SupplierProductIsMain, productSupplier?.IsMain ?? false));
            }

            // Supplier cost is compared with a 0.005 tolerance, only when a stored entry exists
            // and the row gives a cost.
            bool isSupplierPurchaseCostPriceChanged = productSupplier != null && source.SupplierCostPrice != null && productModifications.AddModificationInfo(nameof(source.SupplierCostPrice), source.SupplierCostPrice, productSupplier.CostPrice, 0.005M);
            if (isOtherSupplierProductIdentifierChanged || isSupplierPurchaseCostPriceChanged)
            {
                // The supplier entry id and actor id are copied only when one of the supplier
                // comparisons returned true.
                productModifications.ProductSupplierId = productSupplier?.Id;
                productModifications.SupplierActorId = supplierActorId;
            }
            productModifications.AddModificationInfo(nameof(source.IsEnabled), source.IsEnabled, optDestinationProductSpecificProperties.IsEnabled);
            productModifications.AddModificationInfo(nameof(source.DisplayName), source.DisplayName, destination.Product.DisplayName);
            productModifications.AddModificationInfo(nameof(source.Description), source.Description, destination.Product.Description);
            productModifications.AddModificationInfo(nameof(source.WebDisplayName), source.WebDisplayName, destination.Product.WebProperties?.WebDisplayName);
            // The current value is whether the overridden stock policy is ManageStock; missing web
            // properties give false.
            productModifications.AddModificationInfo(nameof(source.ManageStock), source.ManageStock, destination.Product.WebProperties?.OverridenManageStockPolicy == WebManageStockPolicy.ManageStock);
            // The backorder handling values are compared as numbers through their int values.
            productModifications.AddModificationInfo(nameof(ExternalProduct.WebProductBackorderHandling), (decimal?)source.WebProductBackorderHandling, (decimal?)(int?)destination.Product.WebProperties?.OverridenBackorderHandling, 0.0M);
            productModifications.AddModificationInfo(nameof(ExternalProduct.WebLongDescription), source.WebLongDescription, destination.Product.WebProperties?.WebDescription);
            productModifications.AddModificationInfo(nameof(ExternalProduct.WebShortDescription), source.WebShortDescription, destination.Product.SeoProperties?.Description);
            productModifications.AddModificationInfo(nameof(ExternalProduct.Ean), source.Ean, destination.Product.GlobalTradeItemNumber);
            if (source.CategoryIdentifier != null)
            {
                // The category is compared only when the row names one, using the identifier of
                // the destination's current category.
                var productCategory = _productCategories.Values.Where(pc => pc.Id == destination.Product.CategoryId).SingleOrDefault();
                productModifications.AddModificationInfo("CategoryIdentifier", source.CategoryIdentifier, productCategory?.Identifier);
            }
            // The product's own template wins over its category's; the standard template is
            // mandatory only when one is configured, and its id is kept when the call returns
            // true. Variant and instance templates follow the same rule.
            var templateId = destination.Product.TemplateId ?? destination.Product.Category?.Template?.Id;
            if (productModifications.AddModificationInfo(ProductImportSupportedColumns.Template, _standardTemplate?.Id, templateId, isMandatory: _standardTemplate != null, isDeleteOnly: true))
            {
                productModifications.ChangedTemplateId = _standardTemplate?.Id;
            }
            var variantTemplateId = destination.Product.VariantTemplateId ?? destination.Product.Category?.VariantTemplate?.Id;
            if (productModifications.AddModificationInfo(ProductImportSupportedColumns.VariantTemplate, _standardVariantTemplate?.Id, variantTemplateId, isMandatory: _standardVariantTemplate != null, isDeleteOnly: true))
            {
                productModifications.ChangedVariantTemplateId = _standardVariantTemplate?.Id;
            }

            var instanceTemplateId = destination.Product.InstanceTemplateId ?? destination.Product.Category?.InstanceTemplate?.Id;
            if (productModifications.AddModificationInfo(ProductImportSupportedColumns.InstanceTemplate, _standardInstanceTemplate?.Id, instanceTemplateId, isMandatory: _standardInstanceTemplate != null, isDeleteOnly: true))
            {
                productModifications.ChangedInstanceTemplateId = _standardInstanceTemplate?.Id;
            }

            if (isVariant)
            {
                // Attribute values come from the variant for variants and from the product
                // otherwise.
                GetAttributesModificationsInfo(source, destinationProductOrVariant != null ? destinationProductOrVariant.ProductVariant?.AttributeValues : null, productModifications);
            }
            else
            {
                GetAttributesModificationsInfo(source, destination.Product.AttributeValues, productModifications);
            }
        }
    }
}
