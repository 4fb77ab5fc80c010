/*
 * Compares one imported source product row with its destination product or variant and records
 * each difference in a ProductModifications object. It also collects the follow-up work: barcodes
 * to add, web shop categories and search tags to link, and ids of product instances whose sales
 * price should change. The variant check reads variant data already loaded on the destination
 * entry, while the instance check pages through instances through the API client. The category and
 * search tag checks walk '>'-separated paths down hierarchies kept by helper objects.
 * AssignImageUrls fills empty image properties on a dynamic object by reflection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Qualara.Core.Contract;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Paging.Util;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.SyncTool.Sync.BaseClasses;
using Qualara.SyncTool.Actions.SearchTagsImportAction;
using Qualara.SyncTool.Actions.WebShopCategoriesImportAction;
using Qualara.SyncTool.Properties;
using Qualara.WebShop.Web.ServiceClients;

namespace Qualara.SyncTool.Actions.ProductsImportAction
{
    public partial class ProductsImport : BaseEntityImportV2<ExternalProduct, DestinationProductExtendend, ProductModifications, ProductImportOptions>
    {
        // Gets modification info only for variants as for product other info is fetched
        private void GetModificationInfoForVariant(
            ExternalProduct source, DestinationProductExtendend destinationProductOrVariant,
            ProductModifications productModifications, ProductPageEntry destination,
            Dictionary<string, DestinationSourceMapping> destinationSourceMappingsByDestinationColumn, 
            bool isAutoUpdateCostPrice
            )
        {
            // Kept for the sales price lookup near the end, which matches the destination's
            // current prices by this variant's id.
            var variant = destinationProductOrVariant.ProductVariant;

            // * Get modifications of barcodes
            var sourceAllBarCodesNotVariantIdentifierOrInternalId = destinationProductOrVariant.ProductVariant.BarCodes
                .Where(bc => bc.Kind != ProductBarCodeKind.VariantIdentifier && bc.Kind != ProductBarCodeKind.InternalId)
                .Select(bc => bc.Code)
                .ToList();

            var sourceAndDestinationDistinctBarCodes = source.VariantBarCodes;

            // The list being compared holds the destination variant's barcodes minus the
            // VariantIdentifier and InternalId kinds, and only source codes missing from it are
            // queued. Barcodes found only on the destination are never removed. Example: source
            // {A,B} and destination {B, X as InternalId} compare against {B}, so only A is queued.
            var barCodesToBeAdded = sourceAndDestinationDistinctBarCodes
                .Except(sourceAllBarCodesNotVariantIdentifierOrInternalId).ToList();
            if (barCodesToBeAdded.Any())
            {
                // Recorded only when at least one barcode is new, with the full source and
                // filtered destination lists joined by commas.
                productModifications.AddModificationInfo(
                    "VariantBarCode", String.Join(",", sourceAndDestinationDistinctBarCodes), String.Join(",", sourceAllBarCodesNotVariantIdentifierOrInternalId),
                    true);

                productModifications.VariantBarCodesToBeAdded.UnionWith(barCodesToBeAdded);
            }

            // Is null when there is no overridable properties list or no entry for this variant.
            // SingleOrDefault throws if two entries share the variant id.
            var destinationVariantOverridablePropertiesModel = destination.VariantsOverridableProperties?.Value
                    ?.SingleOrDefault(vop => vop.VariantId == destinationProductOrVariant.ProductVariant.Id)
                ?.OverridablePropertiesModel;

            productModifications.AddModificationInfo("VariantDisplayName", source.VariantDisplayName,
                destinationProductOrVariant.ProductVariant.DisplayName,
                true);

            // Marks whether the destination has no variant cost price at all, either because there
            // is no overridable model or because its CostPrice is empty.
            productModifications.AvgVariantCostPriceNull = destinationVariantOverridablePropertiesModel == null ||
                                                           !destinationVariantOverridablePropertiesModel.CostPrice
                                                               .HasValue;
            // When a discount code warning applies, VariantCostPrice is a cost price target and
            // the source gives no cost price, the destination value is copied into the source. The
            // comparison below then sees no change. This writes to the source object itself.
            if (source.DiscountCodeWarning != null && _discountCodePricing.CostPriceTargets.Contains("VariantCostPrice") && source.VariantCostPrice == null)
            {
                source.VariantCostPrice = destinationVariantOverridablePropertiesModel?.CostPrice;
            }

            // The cost price counts as supported only if the VariantCostPrice column has a mapping
            // that is mapped to a source field. Otherwise this stays null.
            var destinationSourceMappingForVarCostPrice = destinationSourceMappingsByDestinationColumn.TryGetValue("VariantCostPrice", out var dsm) && dsm.IsMappedToSource() ? dsm : null;

            productModifications.AddModificationInfo(
                "VariantCostPrice", source.VariantCostPrice,
                destinationVariantOverridablePropertiesModel?.CostPrice,
                0.02m,
                isSupported: destinationSourceMappingForVarCostPrice != null,
                false
            );

            // The default cost price is compared against the same source cost price. It is
            // supported only if the variant cost price is mapped, CostPrice is among the supported
            // columns and isAutoUpdateCostPrice is set.
            productModifications.AddModificationInfo(
                "DefaultVariantCostPrice",
                source.VariantCostPrice,
                destinationVariantOverridablePropertiesModel?.DefaultCostPrice,
                0.02m,
                destinationSourceMappingForVarCostPrice != null && _importOptions.SupportedColumns.ContainsKey("CostPrice") && isAutoUpdateCostPrice, // If AutoUpdateDefaultVariantCostPrice is on, but AutoUpdateProductCostPrice is off, default costprice will still be set to same value (but as modification).
                true
            );

            // If the page entry has no current sales price for this variant, the destination price
            // counts as 0.0m. Any non-zero source price then registers as a change.
            var updateVariantSalesPriceToDestination = destinationProductOrVariant.ProductPageEntry?.VariantsCurrentSalesPrices?.Value?.SingleOrDefault(pkcs => pkcs.VariantId == variant.Id)?.CurrentSalesPriceResult?.SalesPrice ?? 0.0m;

            productModifications.AddModificationInfo(
                "VariantSalesPrice", source.VariantSalesPrice, updateVariantSalesPriceToDestination, 0.0m,
                isSupported: true, isReadOnly: false
            );
        }


        private void CheckIfInstancesSalesPricesShouldBeUpdated(ProductModifications productModifications, ExternalProduct source,
            ProductPageEntry destination, decimal destinationSalesPrice)
        {
            // Returns before any API paging when auto-updating instance prices is turned off.
            if (!_importOptions.AutoUpdateInstanceSalesPriceToNewProductSalesPrice)
                return;

            // Reads all instances of the product page by page.
            foreach (var instance in EntityByPageRetriever.GetByPages<GetProductInstancePageRequest, ProductInstance>(
                pa => new GetProductInstancePageRequest { ProductIds = Optional.NewList(destination.Product.Id), Offset = pa.Offset, Count = pa.Count },
                req => _apiResolver.ProductInstanceApiServiceClient.GetProductInstancePage(req).UnwrapValue()))
            {
                // Only instances whose price differs from the new source price are candidates.
                // With the match-previous-price option, instances whose price differs from the old
                // base price are skipped. Example: old base 10, new 12, instances at 10 and 11
                // gives only the instance at 10; without the option both are queued.
                if (instance.SalesPrice != source.SalesPrice)
                {
                    if (_importOptions.AutoUpdateInstanceSalesPriceOnlyIfInstancePriceMatchPreviousBasePrice && instance.SalesPrice != destinationSalesPrice)
                    {
                        continue;
                    }

                    productModifications.UpdateSalesPriceOnInstances.Add(instance.Id);
                }
            }

            // A single entry for the instance prices is recorded, after all pages are read, and
            // only if some instance id was collected.
            if (productModifications.UpdateSalesPriceOnInstances.Any())
            {
                productModifications.AddModificationInfo(
                    "InstancesSalesPrices", source.SalesPrice,
                    null,
                    true,
                    true, true
                );
            }
        }

        private void AddWebShopMappingModificationsIfNeeded(string sourceFiledName, string sourceFieldValue,
            ProductPageEntry destination, ProductModifications productModifications)
        {
            if (string.IsNullOrEmpty(sourceFieldValue))
            {
                //We will not delete WS link even in SF left empty it might be a pain point
                return;
            }

            var sourceFieldValueSplitArray = sourceFieldValue.Split('>');

            if (sourceFieldValueSplitArray.Any())
            {
                // The walk starts at the root categories, those without a parent.
                var currentWebshopCategoryLevel = _webShopCategoriesHelper.WebShopCategories
                    .Where(wsc => wsc.Parent == null)
                    .ToList();

                WebshopCategory categoryFound = null;
                foreach (var webShopCategory in sourceFieldValueSplitArray)
                {
                    // Each segment is matched by exact name at the current level, and
                    // categoryFound is overwritten on each pass. After the loop it holds the last
                    // segment's lookup, which is null if that lookup fails.
                    categoryFound = currentWebshopCategoryLevel.FirstOrDefault(wsc => wsc.Name == webShopCategory);

                    currentWebshopCategoryLevel = _webShopCategoriesHelper.GetCategoryChildren(categoryFound);
                }

                var shortestCategoryPath = sourceFieldValueSplitArray.Last();
                // The category counts as found only if the final match carries the name of the
                // last path segment.
                var webShopCategoryExists = categoryFound != null && categoryFound.Name == shortestCategoryPath;
                // The product counts as linked if any inventory mapping of the category has a
                // product link to the destination product id.
                var productLinkExists = webShopCategoryExists && 
                                        categoryFound.InventoryMappings.Any(iMap => iMap.ProductLinks.Any(pl => pl.ProductId == destination.Product.Id));

                // A modification is recorded when the category is missing or not linked, but only
                // a category that exists is queued for linking. Example: "Clothes>Shirts" that
                // exists but is unlinked is queued and recorded with "Shirts" as the destination
                // value.
                if (!webShopCategoryExists || !productLinkExists)
                {
                    if (webShopCategoryExists)
                    {
                        productModifications.WebShopCategoriesToBeAdded.Add(categoryFound);
                    }

                    productModifications.AddModificationInfo(
                        sourceFiledName, sourceFieldValue,
                        categoryFound?.Name,
                        true,
                        isReadOnly: false
                    );
                }
            }
        }

        private void AddSearchTagMappingModificationsIfNeeded(string sourceFiledName, string sourceFieldValue,
            ProductPageEntry destination, ProductModifications productModifications)
        {
            if (string.IsNullOrEmpty(sourceFieldValue))
            {
                return;
            }

            // First the whole value is tried as one tag name, trimmed and case-insensitive, so "
            // summer sale" matches "Summer Sale". A hit is passed on as found without the
            // hierarchy walk or the link check below.
            var foundSearchTag = _searchTagHelper.SearchTags
                .FirstOrDefault(st => string.Equals(st.DisplayName?.Trim(), sourceFieldValue?.Trim(), StringComparison.OrdinalIgnoreCase));
            // The destination value uses an exact, case-sensitive display name match and is null
            // when nothing matches.
            var destinationFieldValue = destination.SearchTags?.Value?.FirstOrDefault(st => st.DisplayName == sourceFieldValue)?.DisplayName;
            if (foundSearchTag != null)
            {
                AddSearchTagAsModified(sourceFiledName, sourceFieldValue, destinationFieldValue, productModifications, foundSearchTag, true);
                return;
            }

            var sourceSearchTreeNodes = sourceFieldValue.Split('>');
            
            if (!sourceSearchTreeNodes.Any())
            {
                return;
            }

            var currentSearchTagLevel = _searchTagHelper.SearchTags
                .Where(wsc => wsc.ParentSearchTag == null)
                .ToList();

            foreach (var searchTag in sourceSearchTreeNodes)
            {
                foundSearchTag = currentSearchTagLevel.FirstOrDefault(wsc => wsc.DisplayName == searchTag);

                // Unlike the category walk, a segment that is not found leaves the level
                // unchanged, so the next segment is searched at the same level. foundSearchTag is
                // still set to null for that segment.
                if (foundSearchTag != null)
                {
                    currentSearchTagLevel = _searchTagHelper.GetSearchTagChildren(foundSearchTag);
                }
            }

            var shortestSearchTagPath = sourceSearchTreeNodes.Last();
            var searchTagExists = foundSearchTag != null && foundSearchTag.DisplayName == shortestSearchTagPath;
            // The link check compares tag ids with the destination product's own search tags and
            // counts as false when that list is absent.
            var productLinkExists = searchTagExists && 
                                    destination.SearchTags?.Value?.Any(destSearchTag => 
                                        destSearchTag.Id == foundSearchTag.Id
                                ) == true;

            // When no tag matches, foundSearchTag may be null and searchTagExists is false. The
            // helper then warns instead of queuing an id.
            if (!searchTagExists || !productLinkExists)
            {
                AddSearchTagAsModified(sourceFiledName, sourceFieldValue, destinationFieldValue, productModifications, foundSearchTag, searchTagExists);
            }
        }

        private static void AddSearchTagAsModified(string sourceFiledName, string sourceFieldValue, string destinationFieldValue, ProductModifications productModifications,
            SearchTag foundSearchTag, bool expectedSearchTagFound)
        {
            // The boolean result of AddModificationInfo decides everything here. When it is false,
            // no tag is queued and no warning is added.
            if (!productModifications.AddModificationInfo(
                sourceFiledName, sourceFieldValue,
                destinationFieldValue,
                true,
                isReadOnly: false
            )) return;
            if (expectedSearchTagFound)
            {
                productModifications.SearchTagsToBeAdded.Add(foundSearchTag.Id);
            }
            else
            {
                productModifications.AddWarning(string.Format(Resource.WarnSearchTagNotFound, sourceFiledName, sourceFieldValue));
            }
        }

        private void AssignImageUrls(IEnumerable<string> files, dynamic source, bool isVariant)
        {
            // Thirteen slots in fixed order: the primary image first, then images 1 to 12, with a
            // Variant prefix for variants.
            var list = new List<string>
            {
                isVariant ? "VariantPrimaryImageUrl" : "PrimaryImageUrl",
                isVariant ? "VariantImageUrl1" : "ImageUrl1",
                isVariant ? "VariantImageUrl2" : "ImageUrl2",
                isVariant ? "VariantImageUrl3" : "ImageUrl3",
                isVariant ? "VariantImageUrl4" : "ImageUrl4",
                isVariant ? "VariantImageUrl5" : "ImageUrl5",
                isVariant ? "VariantImageUrl6" : "ImageUrl6",
                isVariant ? "VariantImageUrl7" : "ImageUrl7",
                isVariant ? "VariantImageUrl8" : "ImageUrl8",
                isVariant ? "VariantImageUrl9" : "ImageUrl9",
                isVariant ? "VariantImageUrl10" : "ImageUrl10",
                isVariant ? "VariantImageUrl11" : "ImageUrl11",
                isVariant ? "VariantImageUrl12" : "ImageUrl12"
            };

            // The slot index is shared across all files, so each file continues from the slot
            // after the one the previous file filled.
            var i = 0;
            foreach (var file in files)
            {
                var propName = list[i];

                // Properties are looked up on the runtime type. A missing property gives a null
                // pp, which reads as empty and so ends the skip loop.
                var pp = source.GetType().GetProperty(propName);

                // A slot is filled only when its property is missing or empty. Slots that already
                // hold a URL are skipped first, so URLs already stored in a slot are never
                // overwritten.
                while (!string.IsNullOrEmpty((string)pp?.GetValue(source)))
                {
                    // Once every slot is taken, the method returns and the remaining files are
                    // ignored.
                    if (++i >= list.Count) return;
                    propName = list[i];
                    pp = source.GetType().GetProperty(propName);
                }

                {
                    // If the slot's property does not exist, SetValue is skipped, yet the index
                    // still advances, so that file is not stored anywhere. Example: with
                    // PrimaryImageUrl and ImageUrl1 set, files f1 and f2 go to ImageUrl2 and
                    // ImageUrl3.
                    var pp2 = source.GetType().GetProperty(propName);
                    pp2?.SetValue(source, file);
                    i++;
                }

                // Stops as soon as the thirteenth slot has been used, even if more files remain.
                if (i >= list.Count) break;
            }
        }
    }
}
