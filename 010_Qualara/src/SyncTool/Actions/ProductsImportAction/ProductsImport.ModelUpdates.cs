/*
 * Turns a compared external product into change requests for the destination product.
 * GetBarCodeModifications diffs the source barcodes against the destination's and records what to
 * add and remove on the ProductModifications object. AddModelUpdates later reads those recorded
 * sets, together with the location, search tags, attributes, prices and web fields, and appends
 * typed model updates to the caller's list. AddModelUpdates builds barcode updates only from what
 * the modifications object already holds, so the barcode diff must be recorded on it first. The
 * lookup helpers read state held in fields: _supplierCache, _productAttributes and
 * _availablePriceTypes.
 */
using CsvHelper;
using Qualara.Core.Config;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Extensions;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.SyncTool.Actions.BarCodeImportAction;
using Qualara.SyncTool.Actions.ProductLocationsImportAction;
using Qualara.SyncTool.Actions.SearchTagsImportAction;
using Qualara.SyncTool.Sync.BaseClasses;
using ExhaustiveMatching;
using System.Collections.Concurrent;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security;
using System.Security.Claims;

namespace Qualara.SyncTool.Actions.ProductsImportAction;

public partial class ProductsImport : BaseEntityImportV2<ExternalProduct, DestinationProductExtendend, ProductModifications, ProductImportOptions>
{
    private void GetBarCodeModifications(ExternalProduct source, List<ProductBarCode> barCodesInDestination, ProductModifications productModifications)
    {
        // A missing or empty source list ends here without recording modification info, so it
        // never causes barcode removals.
        if (source.BarCodes == null || !source.BarCodes.Any()) return;

        // Only free-standing barcodes take part in the diff. The code equal to the product
        // identifier (ignoring case), InternalId kinds, and codes tied to a variant or instance
        // are excluded, so they are never added or removed here.
        var barCodesInDestinationNotRelatedToProductVariants = barCodesInDestination
            .Where(bc => !string.Equals(bc.Code, source.Identifier, StringComparison.InvariantCultureIgnoreCase))
            .Where(dc => dc.Kind != ProductBarCodeKind.InternalId && !dc.ProductVariantId.HasValue &&
                         !dc.ProductInstanceId.HasValue).Select(bc => bc.Code).ToList().ToHashSet();

        var sourceBarCodes = source.BarCodes.ToHashSet();
        var sourceBarCodesCodesList = sourceBarCodes.ToList().Select(bc => bc.Code).ToList();
        //Remove prefix "0" from destination barcode
        var destinationBarCodesWithOutZeroPrefix = barCodesInDestinationNotRelatedToProductVariants.ToList().Select(dpc => dpc.TrimStart('0')).ToHashSet();
        // Source codes whose zero-stripped form matches a zero-stripped destination code count as
        // already present. For example, destination "00123" and source "123" match, so "123" is
        // not added. A code made only of zeros strips to an empty string.
        var relevantSourceBarCodes = sourceBarCodes.Where(sbc => destinationBarCodesWithOutZeroPrefix.Contains(sbc.Code.TrimStart('0'))).Select(sbc => sbc.Code).ToHashSet();
        // To add = source codes minus zero-equivalent matches, minus exact destination codes,
        // minus the source Ean and Identifier. For example, source {"123","456","789"} with Ean
        // "789" and destination {"0123"} gives {"456"}.
        var barCodesToAdd = _importOptions.AllowAddBarCodes
            ? sourceBarCodesCodesList.Except(relevantSourceBarCodes)
                                     .Except(barCodesInDestinationNotRelatedToProductVariants)
                                     .Except(new[] { source.Ean, source.Identifier }).ToHashSet() : new HashSet<string>();

        // Removal compares zero-stripped codes like the add side, so a destination "0123" is kept
        // when the source lists "123".
        var barCodesToRemove = _importOptions.AllowRemoveBarCodes ? barCodesInDestinationNotRelatedToProductVariants
                                                                    .Where(dc => !sourceBarCodesCodesList.Any(sc => sc.TrimStart('0') == dc.TrimStart('0'))).ToHashSet() : new HashSet<string>();

        if (_importOptions.AllowAddBarCodes)
        {
            foreach (var barCodeToAdd in barCodesToAdd)
            {
                productModifications.BarCodesToBeAdded.Add(barCodeToAdd);
            }
        }
        if (_importOptions.AllowRemoveBarCodes)
        {
            // Each code to remove is resolved to its destination record by exact code. Codes with
            // no record, or whose kind is not UserDefined, are dropped by the null-propagating
            // Kind check, so only user-defined barcodes are removed, by Id.
            foreach (var barCodeToRemove in barCodesToRemove.Select(barCodeToRemove => barCodesInDestination.SingleOrDefault(bc => bc.Code == barCodeToRemove)).Where(barCodeToRemoveFromDest => barCodeToRemoveFromDest?.Kind == ProductBarCodeKind.UserDefined))
            {
                productModifications.BarCodesToBeRemoved.Add(barCodeToRemove.Id);
            }
        }
        // Recorded as mandatory. It compares all source codes with only the user-defined
        // destination codes. When both add and remove are disabled, both sets are empty and the
        // field counts as unmodified.
        productModifications.AddModificationInfo(
            ProductImportSupportedColumns.BarCode,
            string.Join(",", source.BarCodes.ToList().Select(bc => bc.Code)),
            string.Join(",", barCodesInDestination.Where(bc => bc.Kind == ProductBarCodeKind.UserDefined)
                                                                                                  .ToList().Select(bc => bc.Code)),
                isMandatory: true,
                isModified: barCodesToRemove.Any() || barCodesToAdd.Any());
    }

    /// <summary>
    /// Returns the destination's existing value for the attribute system name. Otherwise it builds
    /// a new value from _productAttributes and attaches it to the destination when one is given;
    /// with a null destination the new value stays detached. An unknown attribute name gives null.
    /// </summary>
    private ProductVariantAttributeValue GetVariantAttributeValue(ProductVariant? destination, string attributeName)
    {
        var attributeValueInExisting = destination?.AttributeValues.FirstOrDefault(av => av.ProductAttribute?.SystemName == attributeName);

        if (attributeValueInExisting != null)
        {
            return attributeValueInExisting;
        }

        if (!_productAttributes.TryGetValue(attributeName, out var productAttribute))
        {
            return null;
        }

        var newAttributeValue = new ProductVariantAttributeValue
        {
            ProductAttribute = productAttribute,
            ProductAttributeId = productAttribute.Id
        };

        destination?.AttributeValues.Add(newAttributeValue);

        return newAttributeValue;
    }

    private int? GetSupplierIdFromCache(string sourceSupplierIdentifier)
    {
        // A null identifier short-circuits to null without touching the cache.
        if (sourceSupplierIdentifier != null && _supplierCache.TryGetValue(sourceSupplierIdentifier, out var supplierIdInCache))
            return supplierIdInCache;

        return null;
    }

    private string GetSupplierIdentifierFromCache(int supplierId)
    {
        // Reverse lookup by scanning the cache. With no match, SingleOrDefault yields a default
        // pair whose Key is null.
        return _supplierCache.SingleOrDefault(sup => sup.Value == supplierId).Key;
    }

    /// <summary>
    /// Builds the price types to write. With no configured list, only the type with Id 1 is used,
    /// whatever forceSetCurrentPriceType is.
    /// </summary>
    private IList<SalesPriceType> GetSalesPriceTypes(bool forceSetCurrentPriceType)
    {
        List<SalesPriceType> prices = new();
        SalesPriceType salesPriceType;

        if (!string.IsNullOrEmpty(_importOptions.PriceTypes))
        {
            // Splits on commas and drops blank entries. For example, "Retail,,Web" with force on
            // becomes Retail, Web, Default. Names not found among _availablePriceTypes are skipped
            // silently.
            var importOptionsToSalePriceType = _importOptions.PriceTypes.Split(',').Where(spt => !string.IsNullOrWhiteSpace(spt)).ToList();
            if (forceSetCurrentPriceType && !importOptionsToSalePriceType.Contains("Default"))
            {
                importOptionsToSalePriceType.Add("Default"); // We must update Default always!
            }
            foreach (var salePriceType in importOptionsToSalePriceType)
            {
                salesPriceType = _availablePriceTypes.SingleOrDefault(pt => pt.SystemName == salePriceType);

                if (salesPriceType != null)
                {
                    prices.Add(salesPriceType);
                }
            }
        }
        else
        {
            salesPriceType = _availablePriceTypes.Single(pt => pt.Id == 1); //Default SalesPriceType
            prices.Add(salesPriceType);
        }

        return prices;
    }

    /// <summary>
    /// Appends every update the product needs, in this order: enable (new only), location, product
    /// change with search tags, attributes, barcode adds, barcode removes, sales prices, web and
    /// SEO properties.
    /// </summary>
    private void AddModelUpdates(
        ExternalProduct source,
        List<IModelUpdateContract<ProductUpdateModel>> modelUpdates,
        ProductModifications modification,
        ProductPageEntry? destination,
        OperationResult operationResult)
    {
        Product destinationProduct = destination?.Product;
        // A destination entry without a Product is treated as new, like a missing entry.
        bool isNew = destinationProduct == null;

        if (isNew)
        {
            modelUpdates.Add(new EnableProductModelUpdate());
        }

        int productLocationId = AddProductLocation(source.Location);
        // The location link is added only when AddProductLocation returns a positive id and the
        // product is not already linked to that location.
        if (productLocationId > 0 && (destinationProduct == null || destinationProduct.Locations.All(loc => loc.ProductLocationId != productLocationId)))
        {
            modelUpdates.Add(new AddProductLocationToProductModelUpdate
            {
                ProductLocationId = productLocationId
            });
        }

        // Variant mode starts when either variant column has a value. If the destination does not
        // already override variant support, this alone forces a product change update, which sets
        // the override to Yes so the next import with the same data skips it.
        bool updateProductVariantsMode = !string.IsNullOrEmpty(source.VariantIdentifierOrBarCode) || !string.IsNullOrEmpty(source.VariantIdentifier);

        bool overriddenProductVariantsMode = destinationProduct?.OverrideSupportProductVariantsMode == OverrideMode.Yes;


        // Cost price changes trigger the product change only when OrganizationalUnitId is -1.
        if ((modification.IsFieldModified(nameof(ExternalProduct.CostPrice)) && OrganizationalUnitId == -1) ||
            (modification.IsFieldModified(ProductImportSupportedColumns.DefaultCostPrice) && OrganizationalUnitId == -1) ||
            modification.IsFieldModified(nameof(ExternalProduct.Ean)) ||
            modification.IsFieldModified(nameof(ExternalProduct.Description)) ||
            modification.IsFieldModified(nameof(ExternalProduct.DisplayName)) ||
            modification.IsFieldModified(nameof(ExternalProduct.NewIdentifier)) ||
            modification.IsFieldModified(nameof(ExternalProduct.CategoryIdentifier)) ||
            modification.IsFieldModified(nameof(ExternalProduct.WeightInGrams)) ||
            modification.IsFieldModified(nameof(ExternalProduct.Width)) ||
            modification.IsFieldModified(nameof(ExternalProduct.Length)) ||
            modification.IsFieldModified(nameof(ExternalProduct.Height)) ||
            modification.IsFieldModified(ProductImportSupportedColumns.SearchTag) ||
            modification.SearchTagsToBeAdded.Any() ||
            modification.SearchTagsToBeRemoved.Any() ||
            modification.IsFieldModified(nameof(ExternalProduct.IsEnabled)) ||
            modification.IsFieldModified(nameof(ExternalProduct.IsPhasedOut)) ||
            modification.IsFieldModified(nameof(ExternalProduct.PhasedOutReplaceNumber)) ||
            modification.IsFieldModified(nameof(ExternalProduct.IncludedInSearch)) ||
            modification.IsFieldModified(nameof(ExternalProduct.IsFractionalQuantityAllowed)) ||
            modification.IsFieldModified(ProductImportSupportedColumns.Template) ||
            modification.IsFieldModified(ProductImportSupportedColumns.VariantTemplate) ||
            modification.IsFieldModified(nameof(ExternalProduct.ProductKind)) ||
            modification.IsFieldModified(nameof(ExternalProduct.SupportProductInstances)) ||
            modification.IsFieldModified(ProductImportSupportedColumns.InstanceTemplate)
            || (updateProductVariantsMode && !overriddenProductVariantsMode))
        {
            var changeProductModelUpdate = GetChangeProductModelUpdate(source, modification, operationResult);

            if (updateProductVariantsMode && !overriddenProductVariantsMode)
            {
                changeProductModelUpdate.OverrideSupportProductVariantsMode = new Optional<OverrideMode>
                {
                    Value = OverrideMode.Yes
                };
            }

            // SearchTags to be set
            var newSearchTags = modification.SearchTagsToBeAdded;
            var searchTagsDestination = destination?.SearchTags?.Value?.Select(st => st.Id) ?? new List<int>();
            // SearchTags to be kept
            var existingSearchTags = destination?.SearchTags?.Value?.Where(st => st.TagTypeId != _searchTagHelper.SearchTagTypeId)?.Select(st => st.Id)?.ToList() ?? new List<int>();
            // When KeepExistingSearchTags is null or true, all destination tags are kept alongside
            // the new ones. Otherwise only destination tags of a type other than the helper's
            // SearchTagTypeId are kept. For example, destination {1 (search type), 2 (other)},
            // added {3}, keep false gives {3, 2}.
            var possibleSearchTags = _importOptions.KeepExistingSearchTags ?? true ?
                                     newSearchTags.Union(searchTagsDestination).ToList() :
                                    newSearchTags.Union(existingSearchTags).ToList();
            possibleSearchTags = possibleSearchTags.Except(modification.SearchTagsToBeRemoved.Select(st => st.Id)).ToList();
            // SearchTagIds stays unset when the result is empty and nothing was removed, which
            // leaves the destination tags unchanged. An empty list is still sent when removals
            // emptied it.
            if (possibleSearchTags.Any() || modification.SearchTagsToBeRemoved.Any())
            {
                changeProductModelUpdate.SearchTagIds = Optional.New<IList<int>>(possibleSearchTags);
            }

            modelUpdates.Add(changeProductModelUpdate);
        }

        var productAttributeModelUpdates = new List<SetProductAttributeValueModelUpdate>();
        // Attributes
        foreach (var newProductAttribute in modification.ModifiedAttributes)
        {
            UpdateAttribute(productAttributeModelUpdates, newProductAttribute);
        }

        if (productAttributeModelUpdates.Any())
        {
            modelUpdates.AddRange(productAttributeModelUpdates);
        }
        // BarCodes
        if (modification.IsFieldModified(ProductImportSupportedColumns.BarCode) && modification.BarCodesToBeAdded.Count > 0)
        {
            var newBarCodes = modification.BarCodesToBeAdded.ToList().Select(barCodeToAdd => new AddProductBarCodeModelUpdate
            {
                Code = barCodeToAdd
            }).ToList();
            modelUpdates.AddRange(newBarCodes);
        }

        if (modification.IsFieldModified(ProductImportSupportedColumns.BarCode) && modification.BarCodesToBeRemoved.Count > 0)
        {
            var removedBarCodes = modification.BarCodesToBeRemoved.ToList().Select(barCodeToRemove => new RemoveProductBarCodeModelUpdate
            {
                BarCodeId = barCodeToRemove
            }).ToList();
            modelUpdates.AddRange(removedBarCodes);
        }

        // The current price type is forced for new products, and when the current sales price
        // lookup is missing or did not return Success. destination is only dereferenced once isNew
        // is false.
        bool forceSetCurrentSalePriceType = isNew ||
                                            destination.CurrentSalesPrice?.Value == null ||
                                            destination.CurrentSalesPrice.Value.Code != GetCurrentProductSalesPriceResultCode.Success;

        // A price update is appended only when a change set could be composed.
        if (TryComposeSalesPriceChangeSet(source, modification, OrganizationalUnitId, forceSetCurrentSalePriceType,
            out var salesPriceChangeSet))
        {
            var priceModelUpdate = new ChangeProductSalesPricesUpdate
            {
                ChangeSet = salesPriceChangeSet
            };
            modelUpdates.Add(priceModelUpdate);
        }

        AddWebPropertiesModelUpdate(source, modelUpdates, modification);
    }

    private static void AddWebPropertiesModelUpdate(ExternalProduct source, List<IModelUpdateContract<ProductUpdateModel>> modelUpdates, ProductModifications modification)
    {
        // Nothing is emitted unless at least one of the five web-related fields changed.
        if (!modification.IsFieldModified(nameof(ExternalProduct.WebDisplayName)) && !modification.IsFieldModified(nameof(ExternalProduct.WebShortDescription)) && !modification.IsFieldModified(nameof(ExternalProduct.WebLongDescription)) && !modification.IsFieldModified(nameof(ExternalProduct.ManageStock)) && !modification.IsFieldModified(nameof(ExternalProduct.WebProductBackorderHandling)))
        {
            return;
        }

        var webDescription = source.WebLongDescription;
        var webDisplayName = source.WebDisplayName;
        // Each property is left null, meaning not set, when its source value is null. A true
        // ManageStock maps to ManageStock and false maps to DoNotManageStock.
        modelUpdates.Add(new ChangeProductWebPropertiesModelUpdate()
        {
            WebDisplayName = source.WebDisplayName == null ? null : Optional.New(webDisplayName),
            WebDescription = source.WebLongDescription == null ? null : Optional.New(webDescription),
            OverridenManageStockPolicy = source.ManageStock == null ? null : Optional.New<WebManageStockPolicy?>(source.ManageStock == true ? WebManageStockPolicy.ManageStock : WebManageStockPolicy.DoNotManageStock),
            OverridenBackorderHandling = source.WebProductBackorderHandling == null ? null : Optional.New<WebProductBackorderHandling?>(source.WebProductBackorderHandling == null ? null : (WebProductBackorderHandling)source.WebProductBackorderHandling),
        });

        // The SEO update is always added together with the web update, even when only stock
        // handling changed. Its Description is null when there is no short description.
        modelUpdates.Add(new ChangeProductSeoPropertiesUpdate()
        {
            Description = source.WebShortDescription == null ? null : Optional.New(source.WebShortDescription)
        });
    }
}
