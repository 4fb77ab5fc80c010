/*
 * Builds the matching keys that pair imported product rows with existing products, fills a
 * supplier cache with one batched lookup, and records every imported field as a new value on the
 * modification object. Source keys come from GetSourceIdentifier and destination keys from
 * GetDestinationIdentifier. The two must produce the same upper-cased "identifier@variant" form
 * unless a resolved identifier or a raw barcode is used. FillSuppliersCacheByIdentifiers passes
 * the actors it fetches to AddSuppliersToCache, which keeps a forward map and a reverse map
 * between supplier identifier and actor id. GetNewValues runs category discount pricing and the
 * base implementation before adding its own fields.
 */
using CsvHelper.Configuration.Attributes;
using Qualara.Actors.Web.ServiceClients;
using Qualara.Core.Contract.Api.EavFields.Entities;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Extensions;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.SyncTool.Actions.BarCodeImportAction;
using Qualara.SyncTool.Actions.ProductCategoriesImportAction;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Properties;
using Qualara.SyncTool.Sync.BaseClasses;
using System.Collections.Concurrent;

namespace Qualara.SyncTool.Actions.ProductsImportAction
{
    public partial class ProductsImport : BaseEntityImportV2<ExternalProduct, DestinationProductExtendend, ProductModifications, ProductImportOptions>
    {
        /// <summary>
        /// Fills the supplier cache by batched identifier lookup: collects identifiers not yet
        /// in cache and calls GetActorsByIdentifiers once for all missing identifiers.
        /// </summary>
        private void FillSuppliersCacheByIdentifiers(List<string> supplierIdentifiers)
        {
            // An empty list returns here, before the status message is set or the API is called; a
            // null list would throw instead.
            if (!supplierIdentifiers.Any())
                return;

            // Keeps only identifiers absent from the cache, with no de-duplication: for
            // ["A","B","A"] with "A" cached this gives ["B"], and with nothing cached it stays
            // ["A","B","A"].
            var missingIdentifiers = supplierIdentifiers
                .Where(supplierIdentifier => !_supplierCache.ContainsKey(supplierIdentifier))
                .ToList();
            // When every identifier is already cached, no request is sent and the status text is
            // left as it was.
            if (!missingIdentifiers.Any())
                return;

            Model.Information = Resource.StatusFetchingSupplierInfo;

            // Batched lookup: one API call for all missing identifiers (vs. N single Actors/{id} calls)
            var request = new GetActorsByIdentifiersRequest
            {
                Identifiers = missingIdentifiers,
                RoleSystemName = "Supplier", // Supplier identifiers (not supplier product)
                PropertiesToLoad = ActorProperties.Fields
            };
            // The request returns one keyed result per lookup. Entries whose value comes back null
            // are filtered out below, so those identifiers stay uncached and will be requested
            // again on a later call.
            IList<KeyedResult<string, Actor>> returnedResult = ActorIdentifiers
                .GetActorsByIdentifiersCompat(_apiResolver.ActorApiServiceClient, request)
                .UnwrapValue();
            var returnedActors = returnedResult
                .ToList(kvp => kvp.GetValueOrDefault())
                .Where(a => a is not null)
                .ToList();

            // The cache is keyed by the SupplierIdentifier field read from each returned actor,
            // not by the identifier that was requested.
            AddSuppliersToCache(returnedActors);
            Model.Information = Resource.StatusFetchingSupplierInfoEllipsis;
        }

        /// <summary>
        /// Adds each actor under its SupplierIdentifier field value. Actors without that field, or
        /// with a blank value, are skipped. SingleOrDefault throws if an actor carries more than
        /// one such field.
        /// </summary>
        private void AddSuppliersToCache(IList<Actor> suppliers)
        {
            foreach (var supplier in suppliers)
            {
                // Extract SupplierIdentifier from EAV fields
                var supplierIdentifierField = supplier.EavFields
                    .SingleOrDefault(eavField => eavField.EavFieldValue.Field.SystemName == "SupplierIdentifier");
                var supplierIdentifier = supplierIdentifierField?.EavFieldValue?.StringValue;
                if (!string.IsNullOrWhiteSpace(supplierIdentifier))
                {
                    // TryAdd keeps an existing entry, so the first actor seen for an identifier or
                    // id wins and later duplicates are ignored.
                    _supplierCache.TryAdd(supplierIdentifier, supplier.Id);
                    _supplierCacheIdToIdentifier.TryAdd(supplier.Id, supplierIdentifier);
                }
            }
        }

        /// <summary>
        /// A resolved source identifier, when present, is returned unchanged and is not
        /// upper-cased. Otherwise the key is built from product and variant. For example, product
        /// "ab12" with variant "red" gives "AB12@RED", and "ab12" with no variant gives "AB12".
        /// </summary>
        protected override string GetDestinationIdentifier(DestinationProductExtendend dest)
        {
            var resolved = dest.ResolvedSourceIdentifier;
            if (string.IsNullOrEmpty(resolved))
            {
                var identifierProperty =
                    dest.ProductPageEntry.Product.Identifier +
                    ((string.IsNullOrEmpty(dest.ProductVariant?.Identifier)) ? "" : ("@" + dest.ProductVariant?.Identifier));
                return identifierProperty.ToUpper();
            }
            return resolved;
        }

        protected override string? GetSourceIdentifier(ExternalProduct src)
        {
            
            // When matching by barcode and supplier-product matching is not preferred, the key is
            // the raw barcode, with no upper-casing and no variant suffix.
            if (Model.SelectedAction!.IdentifierName == "ProductOrVariantBarCode" && !_importOptions.PreferMatchOnSupplierProduct)
            {
                return src.ProductOrVariantBarCode;
            }
            
            // An empty VariantIdentifier falls back to VariantIdentifierOrBarCode. For example,
            // Identifier "ab12" with an empty VariantIdentifier and "7000" as fallback gives
            // "AB12@7000", which matches a destination variant identified as "7000".
            var variantIdent = string.IsNullOrEmpty(src.VariantIdentifier) ? src.VariantIdentifierOrBarCode : src.VariantIdentifier;

            var identifier = src.Identifier + (string.IsNullOrEmpty(variantIdent) ? "" : ("@" + variantIdent));
            return identifier.ToUpper();
        }

        /// <summary>
        /// Records each field of the imported row under the name the modification object uses. Some
        /// of these names differ from the ExternalProduct property names.
        /// </summary>
        protected override void GetNewValues(ExternalProduct source, ProductModifications baseModificationInfo)
        {
            // The category lookup and discount pricing run before the base implementation and
            // before SalesPrice and CostPrice are read below.
            var cat = GetCategory(source.CategoryIdentifier);
            ApplyDiscountCodePricing(source, cat, baseModificationInfo);
            base.GetNewValues(source, baseModificationInfo);

            baseModificationInfo.AddNewInfo("Identifier", source.Identifier);
            // VariantIdentifier is only recorded when non-empty, unlike most fields below, which
            // are added even when null.
            if(!string.IsNullOrEmpty(source.VariantIdentifier))
            {
                baseModificationInfo.AddNewInfo("VariantIdentifier", source.VariantIdentifier);
            }
            baseModificationInfo.AddNewInfo("SupplierIdentifier", source.SupplierIdentifier);
            baseModificationInfo.AddNewInfo("Location", source.Location);
            baseModificationInfo.AddNewInfo(nameof(source.CostPrice), source.CostPrice);
            // A null ordinal price type is recorded as "Default".
            baseModificationInfo.AddNewInfo("CurrentOrdinalPriceType", source.CurrentOrdinalPriceType ?? "Default");
            baseModificationInfo.AddNewInfo(nameof(source.CurrentPriceType), source.CurrentPriceType);
            // DefaultCostPrice is recorded only when the row has a category, that category is in
            // _productCategories, and its properties for the current organizational unit have
            // AutoUpdateCostPrice set. A missing record counts as false.
            if(!string.IsNullOrWhiteSpace(source.CategoryIdentifier))
            { 
                if (_productCategories.TryGetValue(source.CategoryIdentifier, out ProductCategory? productCategory))
                {
                    if(productCategory.GetPropertiesRecordForOu(OrganizationalUnitId)?.AutoUpdateCostPrice ?? false)
                    { 
                        baseModificationInfo.AddNewInfo("DefaultCostPrice", source.CostPrice);
                    }
                }
            }
            // Barcode codes are joined with commas, so two codes "111" and "222" give "111,222",
            // and an empty collection gives an empty string.
            baseModificationInfo.AddNewInfo("BarCode", string.Join(",", source.BarCodes.ToList(bc => bc.Code)));
            baseModificationInfo.AddNewInfo("SalesPrice", source.SalesPrice);
            baseModificationInfo.AddNewInfo("DisplayName", source.DisplayName);
            baseModificationInfo.AddNewInfo("Description", source.Description);
            baseModificationInfo.AddNewInfo("CategoryIdentifier", source.CategoryIdentifier);
            baseModificationInfo.AddNewInfo(nameof(source.CategoryName), source.CategoryName);
            baseModificationInfo.AddNewInfo("WebDisplayName", source.WebDisplayName);
            baseModificationInfo.AddNewInfo("WebShortDescription", source.WebShortDescription);
            baseModificationInfo.AddNewInfo("WebLongDescription", source.WebLongDescription);
            // SearchTag and SearchTag1 are both recorded from SearchTag1.
            baseModificationInfo.AddNewInfo("SearchTag", source.SearchTag1);
            baseModificationInfo.AddNewInfo("SearchTag1", source.SearchTag1);
            baseModificationInfo.AddNewInfo("SearchTag2", source.SearchTag2);
            baseModificationInfo.AddNewInfo("SearchTag3", source.SearchTag3);
            baseModificationInfo.AddNewInfo(nameof(source.SupplierProductIdentifier), source.SupplierProductIdentifier);
            // The recorded names put "Stock" first, while the source properties are named
            // AdditionStockAccountNo and SubstractionStockAccountNo.
            baseModificationInfo.AddNewInfo("StockAdditionAccountNo", source.AdditionStockAccountNo);
            baseModificationInfo.AddNewInfo("StockSubtractionAccountNo", source.SubstractionStockAccountNo);
            baseModificationInfo.AddNewInfo("Ean", source.Ean);
            // Image fields are added in the middle of the list, between Ean and SalesAccountNo.
            AddNewImageModificationsInfo(source, baseModificationInfo);
            baseModificationInfo.AddNewInfo(nameof(source.SalesAccountNo), source.SalesAccountNo);
            baseModificationInfo.AddNewInfo("CostOfSalesAccountNo", source.CostOfSalesAccountNo);
            baseModificationInfo.AddNewInfo("IsPhasedOut", source.IsPhasedOut);
            baseModificationInfo.AddNewInfo("PhasedOutReplaceNumber", source.PhasedOutReplaceNumber);
            baseModificationInfo.AddNewInfo("IncludedInSearch", source.IncludedInSearch);
            baseModificationInfo.AddNewInfo("IsFractionalQuantityAllowed", source.IsFractionalQuantityAllowed);
            baseModificationInfo.AddNewInfo("SupportProductInstances", source.SupportProductInstances);
            baseModificationInfo.AddNewInfo("ProductKind", source.ProductKind);
            baseModificationInfo.AddNewInfo("StockCount", source.StockCount);
            // An empty list is passed as the existing attribute values for comparison with the
            // source row's attributes.
            GetAttributesModificationsInfo(source, new List<ProductAttributeValue>(), baseModificationInfo);
        }

        /// <summary>
        /// Records the primary image plus twelve numbered image URLs and descriptions, first for
        /// the product and then the same set prefixed with "Variant". The recorded names match the
        /// ExternalProduct property names.
        /// </summary>
        private static void AddNewImageModificationsInfo(ExternalProduct source, ProductModifications baseModificationInfo)
        {
            baseModificationInfo.AddNewInfo("PrimaryImageUrl", source.PrimaryImageUrl);
            baseModificationInfo.AddNewInfo("PrimaryImageDescription", source.PrimaryImageDescription);
            baseModificationInfo.AddNewInfo("ImageUrl1", source.ImageUrl1);
            baseModificationInfo.AddNewInfo("ImageUrl2", source.ImageUrl2);
            baseModificationInfo.AddNewInfo("ImageUrl3", source.ImageUrl3);
            baseModificationInfo.AddNewInfo("ImageUrl4", source.ImageUrl4);
            baseModificationInfo.AddNewInfo("ImageUrl5", source.ImageUrl5);
            baseModificationInfo.AddNewInfo("ImageUrl6", source.ImageUrl6);
            baseModificationInfo.AddNewInfo("ImageUrl7", source.ImageUrl7);
            baseModificationInfo.AddNewInfo("ImageUrl8", source.ImageUrl8);
            baseModificationInfo.AddNewInfo("ImageUrl9", source.ImageUrl9);
            baseModificationInfo.AddNewInfo("ImageUrl10", source.ImageUrl10);
            baseModificationInfo.AddNewInfo("ImageUrl11", source.ImageUrl11);
            baseModificationInfo.AddNewInfo("ImageUrl12", source.ImageUrl12);
            baseModificationInfo.AddNewInfo("ImageDescription1", source.ImageDescription1);
            baseModificationInfo.AddNewInfo("ImageDescription2", source.ImageDescription2);
            baseModificationInfo.AddNewInfo("ImageDescription3", source.ImageDescription3);
            baseModificationInfo.AddNewInfo("ImageDescription4", source.ImageDescription4);
            baseModificationInfo.AddNewInfo("ImageDescription5", source.ImageDescription5);
            baseModificationInfo.AddNewInfo("ImageDescription6", source.ImageDescription6);
            baseModificationInfo.AddNewInfo("ImageDescription7", source.ImageDescription7);
            baseModificationInfo.AddNewInfo("ImageDescription8", source.ImageDescription8);
            baseModificationInfo.AddNewInfo("ImageDescription9", source.ImageDescription9);
            baseModificationInfo.AddNewInfo("ImageDescription10", source.ImageDescription10);
            baseModificationInfo.AddNewInfo("ImageDescription11", source.ImageDescription11);
            baseModificationInfo.AddNewInfo("ImageDescription12", source.ImageDescription12);
            baseModificationInfo.AddNewInfo("VariantPrimaryImageUrl", source.VariantPrimaryImageUrl);
            baseModificationInfo.AddNewInfo("VariantPrimaryImageDescription", source.VariantPrimaryImageDescription);
            baseModificationInfo.AddNewInfo("VariantImageUrl1", source.VariantImageUrl1);
            baseModificationInfo.AddNewInfo("VariantImageUrl2", source.VariantImageUrl2);
            baseModificationInfo.AddNewInfo("VariantImageUrl3", source.VariantImageUrl3);
            baseModificationInfo.AddNewInfo("VariantImageUrl4", source.VariantImageUrl4);
            baseModificationInfo.AddNewInfo("VariantImageUrl5", source.VariantImageUrl5);
            baseModificationInfo.AddNewInfo("VariantImageUrl6", source.VariantImageUrl6);
            baseModificationInfo.AddNewInfo("VariantImageUrl7", source.VariantImageUrl7);
            baseModificationInfo.AddNewInfo("VariantImageUrl8", source.VariantImageUrl8);
            baseModificationInfo.AddNewInfo("VariantImageUrl9", source.VariantImageUrl9);
            baseModificationInfo.AddNewInfo("VariantImageUrl10", source.VariantImageUrl10);
            baseModificationInfo.AddNewInfo("VariantImageUrl11", source.VariantImageUrl11);
            baseModificationInfo.AddNewInfo("VariantImageUrl12", source.VariantImageUrl12);
            baseModificationInfo.AddNewInfo("VariantImageDescription1", source.VariantImageDescription1);
            baseModificationInfo.AddNewInfo("VariantImageDescription2", source.VariantImageDescription2);
            baseModificationInfo.AddNewInfo("VariantImageDescription3", source.VariantImageDescription3);
            baseModificationInfo.AddNewInfo("VariantImageDescription4", source.VariantImageDescription4);
            baseModificationInfo.AddNewInfo("VariantImageDescription5", source.VariantImageDescription5);
            baseModificationInfo.AddNewInfo("VariantImageDescription6", source.VariantImageDescription6);
            baseModificationInfo.AddNewInfo("VariantImageDescription7", source.VariantImageDescription7);
            baseModificationInfo.AddNewInfo("VariantImageDescription8", source.VariantImageDescription8);
            baseModificationInfo.AddNewInfo("VariantImageDescription9", source.VariantImageDescription9);
            baseModificationInfo.AddNewInfo("VariantImageDescription10", source.VariantImageDescription10);
            baseModificationInfo.AddNewInfo("VariantImageDescription11", source.VariantImageDescription11);
            baseModificationInfo.AddNewInfo("VariantImageDescription12", source.VariantImageDescription12);
        }
    }
}
