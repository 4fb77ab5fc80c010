/*
 * Loads the destination products that match a set of incoming identifiers or barcodes and wraps
 * each matched product, or product and variant, in a DestinationProductExtendend for the import.
 * GetDestinationList works chunk by chunk. In barcode mode it first resolves the codes to product
 * ids through the inventory barcode API. It then fetches a product page, builds product and
 * variant keys, and pairs each key with its page entry and matching variant. The fields it asks
 * for come from the source's capabilities through the two PropertiesToLoad helpers. After all
 * chunks it fills the supplier cache, which GetMainSupplierIdentifier resolves through, and the
 * per-product and per-variant media caches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Qualara.Actors.Web.ServiceClients;
using Qualara.Core.Contract;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Extensions;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.Media.Web.ServiceClients;
using Qualara.SyncTool.Sync.BaseClasses;


namespace Qualara.SyncTool.Actions.ProductsImportAction;

public partial class ProductsImport : BaseEntityImportV2<ExternalProduct, DestinationProductExtendend, ProductModifications, ProductImportOptions>
{

    /// <summary>
    /// Returns an empty list for an empty input set. Empty identifiers are reported once and
    /// dropped. Otherwise each chunk of at most _chunkSize values costs one product page request,
    /// plus one inventory barcode request in barcode mode.
    /// </summary>
    protected override IList<DestinationProductExtendend> GetDestinationList(HashSet<string> barCodesToFetch)
    {
        var destinationList = new List<DestinationProductExtendend>();
        var sourceInfo = _sourceProductRetriever.SourceInfo;
        IProductApiServiceClient productApiServiceClient = _apiResolver.ProductApiServiceClient;

        // Returns before the supplier and media caches are refreshed, so the media dictionaries
        // keep whatever an earlier call left in them.
        if (!barCodesToFetch.Any()) return destinationList;
        var emptyBarCodes = barCodesToFetch.Where(string.IsNullOrEmpty).ToHashSet();
        if (emptyBarCodes.Any())
        {
            Error($"{emptyBarCodes.Count} lines skipped due to empty identifier.");
            barCodesToFetch = barCodesToFetch.Where(v => !string.IsNullOrEmpty(v)).ToHashSet();
        }
        var productIdSet = new List<int>();
        // With a chunk size of 100, 250 identifiers become chunks of 100, 100 and 50.
        var chunks = barCodesToFetch.ToList().Split(_chunkSize).ToList().Select(c => c.ToList());
        foreach (var chunk in chunks)
        {
            var chunkList = chunk.Select(x => x).ToList();
            // These maps are rebuilt for every chunk, so keys from one chunk never resolve entries
            // of another, except through the class-level
            // ProductIdentifierToProductPageEntryMapping.
            var productIdentifierWithVariantIdentifier = new List<KeyValuePair<string, string>>();
            var productIdToBarCodeMapping = new Dictionary<int, string>();
            var variantToBarCodeMapping = new Dictionary<int, string>();
            var productIdentifierToProductPageEntryMapping = new Dictionary<string, ProductPageEntry>();
            // Availability for the organizational unit is requested only for a stock draft that is
            // not a settlement, and is omitted entirely when there is no draft.
            var organizationalUnitPropertiesRequest = StockDraft == null || StockDraft.Kind == StockDraftKind.Settlement
                ? null
                : new ProductOrganizationalUnitPropertiesRequest
                {
                    OrganizationalUnitIds = new[] {OrganizationalUnitId},
                    PropertiesToLoad = ProductOrganizationalUnitPropertiesToLoad.Availability
                };

            var productPagePropertiesToLoad = GetProductPagePropertiesToLoad();
            var pageEntryPropertiesToLoad = GetPageEntryPropertiesToLoad();
            HashSet<int> sourceProductIds = new();

            if (sourceInfo.UseBarCodeAsIdentifier)
            {
                var inventoryBarCodeApiServiceClient = _apiResolver.InventoryBarCodeApiServiceClient;
                // Resolves the chunk's codes to product ids. A code tied to a variant also records
                // that variant. When several codes point at the same product or variant, the last
                // entry seen wins.
                var inventoryBarcodePage = inventoryBarCodeApiServiceClient.GetInventoryBarcodePage(new GetInventoryBarcodePageRequest
                    {
                        Codes = chunkList.ToOptional(), Offset = 0, Count = _chunkSize,
                    })
                    .UnwrapValue();

                foreach (var productBarcode in inventoryBarcodePage.Entries)
                {
                    sourceProductIds.Add(productBarcode.ProductId);
                    productIdToBarCodeMapping[productBarcode.ProductId] = productBarcode.Code;
                    if (productBarcode.ProductVariantId!=null)
                    {
                        variantToBarCodeMapping[productBarcode.ProductVariantId.Value] = productBarcode.Code;
                    }
                }
            }
            var request = new GetProductPageRequest
            {
                OrganizationalUnitId = OrganizationalUnitId.New(),
                Offset = 0,
                Count = _chunkSize,
                BarCodes = !sourceProductIds.Any() ? chunkList.ToOptionalIList() : null,
                Ids = sourceProductIds.ToOptionalIfAny(),
                IsDeletedOptions = BoolFilterOptions.No.New(),
                PropertiesToLoad = productPagePropertiesToLoad.New(),
                PageEntryPropertiesToLoad = pageEntryPropertiesToLoad.New(),
                OrganizationalUnitPropertiesRequest = organizationalUnitPropertiesRequest != null ? organizationalUnitPropertiesRequest.New() : null
            };
            var destination = productApiServiceClient.GetProductPage(request);

            // A failed page request aborts the whole import instead of skipping the chunk, after
            // logging the same message.
            if (destination.IsFailed)
            {
                var message = $"Cannot fetch products from Misavia {destination.Error.Message}";
                Logger.Error(message);
                throw new Exception(message);
            }

            var retrievedProductPage = destination.UnwrapValue().Entries;

            // The supplier actor ids from every chunk are collected here and resolved in one pass
            // after the loop.
            productIdSet.AddRange(retrievedProductPage.SelectMany(v => v.Suppliers?.Value?.Select(it => it.SupplierActorId) ?? []));

            foreach (var productPageEntry in retrievedProductPage)
            {
                Product product = productPageEntry.Product;
                var productKey = product.Identifier;
                productIdToBarCodeMapping.TryGetValue(productPageEntry.Product.Id, out var productBarCodeIdentifier);
                // Variants with no barcode from the inventory lookup are given their own
                // Identifier as key. This way every variant gets a pair, but in barcode mode such
                // a key only resolves if it equals a product key in the local map.
                if (productPageEntry.Product.Variants.Any())
                {
                    foreach (var variant in productPageEntry.Product.Variants)
                    {
                        if (!variantToBarCodeMapping.ContainsKey(variant.Id))
                        {
                            variantToBarCodeMapping.Add(variant.Id, variant.Identifier);
                        }
                    }
                    // In barcode mode the key is the code itself. Otherwise it is product@variant,
                    // for example "76444@red", which the split turns into ("76444", "red").
                    productIdentifierWithVariantIdentifier.AddRange(productPageEntry.Product.Variants.Where(variant =>
                            variantToBarCodeMapping.ContainsKey(variant.Id)).Select(variant => new
                            {
                                variant,
                                barCodeIdentifier = variantToBarCodeMapping[variant.Id]
                            }).
                        Select(a => sourceInfo.UseBarCodeAsIdentifier ? a.barCodeIdentifier : productKey + "@" + a.variant.Identifier)
                        .Select(GetProductVariantKeyValuePair));
                }
                // With barcode identifiers, a product missing from the barcode map gets a null key
                // here and is skipped.
                var productVariantIdentifierKey = sourceInfo.UseBarCodeAsIdentifier ? productBarCodeIdentifier : (string)productPageEntry.Product.Identifier;
                if (productVariantIdentifierKey == null) continue;
                // Besides the variant pairs, each product adds a product-level pair with an empty
                // variant part, e.g. ("76444", "").
                productIdentifierWithVariantIdentifier.Add(GetProductVariantKeyValuePair(productVariantIdentifierKey));
                // Dictionary.Add throws if two page entries in the same chunk produce the same
                // key.
                productIdentifierToProductPageEntryMapping.Add(productVariantIdentifierKey, productPageEntry);
            }

            // Copies the product's barcodes onto each variant by ProductVariantId.
            // GetDestinationVariant matches on variant barcodes, so without this only identifier
            // matches would succeed.
            foreach (var page in retrievedProductPage.Where(page => page.Product.Variants != null))
            {
                foreach (var variantEntry in page.Product.Variants)
                {
                    var barcodesForVariant = page.Product.BarCodes.Where(bc => bc.ProductVariantId == variantEntry.Id);
                    variantEntry.BarCodes.AddRange(barcodesForVariant);
                }
            }

            // Shared across chunks and calls. The first entry seen for a product identifier is
            // kept, and later ones with the same identifier are ignored.
            foreach (var productPageEntry in retrievedProductPage)
            {
                if (!ProductIdentifierToProductPageEntryMapping.ContainsKey(productPageEntry.Product.Identifier))
                {
                    ProductIdentifierToProductPageEntryMapping.Add(productPageEntry.Product.Identifier, productPageEntry);
                }
            }

            foreach (var productVariantIdentifier in productIdentifierWithVariantIdentifier)
            {
                sourceInfo = _sourceProductRetriever.SourceInfo;
                ProductPageEntry productPageEntry;
                // Barcode mode looks keys up in this chunk's map, keyed by code. Identifier mode
                // uses the shared map keyed by product identifier. Pairs whose key is in neither
                // are dropped.
                if (sourceInfo.UseBarCodeAsIdentifier)
                {
                    if (!productIdentifierToProductPageEntryMapping.TryGetValue(productVariantIdentifier.Key, out productPageEntry)) continue;
                }
                else
                {
                    if (!ProductIdentifierToProductPageEntryMapping.TryGetValue(productVariantIdentifier.Key, out productPageEntry)) continue;
                }
                
                var destinationVariant = GetDestinationVariant(productPageEntry.Product.Variants, productVariantIdentifier);
                // Rebuilds the key only when a variant matched. For ("76444", "red") this gives
                // "76444@red". For the product-level pair ("76444", "") no variant usually
                // matches, so in identifier mode ResolvedSourceIdentifier stays null.
                var resolvedObjectKey = destinationVariant == null ? default : GetIdentifier(productVariantIdentifier.Key, productVariantIdentifier.Value);

                destinationList.Add(new DestinationProductExtendend
                {
                    ProductPageEntry = productPageEntry,
                    ProductVariant = destinationVariant,
                    ResolvedSourceIdentifier =  sourceInfo.UseBarCodeAsIdentifier ? productVariantIdentifier.Key : resolvedObjectKey,
                });
            }
        }

        // Runs once after all chunks, so supplier ids gathered from every page are looked up
        // together.
        FillSuppliersCacheByIds(productIdSet);
        FillMediaItemsCache(destinationList);

        return destinationList;
    }

    /// <summary>
    /// Rebuilds both media dictionaries from scratch. Each destination is keyed by its variant id
    /// when it has a variant, otherwise by its product id. Both stay empty when no images are
    /// referenced or when existing images are to be deleted.
    /// </summary>
    private void FillMediaItemsCache(List<DestinationProductExtendend> destinationList)
    {
        _productMediaItems = new Dictionary<int, List<MediaItem>>();
        _variantMediaItems = new Dictionary<int, List<MediaItem>>();
        var imagesUsed = new HashSet<int>();

        var imageIdsFromDestinations = destinationList.Select(productExt => new { productExt, variant = productExt.ProductVariant })
                                                      .Select(a => new { a, product = a.productExt.ProductPageEntry.Product })
                                                      .Select(a => a.a.variant != null ? a.a.variant.ProductImages : a.product.ProductImages)
                                                      .Select(productImages => productImages.Select(pi => pi.MediaItemId).ToList());
        foreach (var imageIds in imageIdsFromDestinations)
        {
            imagesUsed.AddRange(imageIds);
        }
        if (!imagesUsed.Any()||_importOptions.DeleteExistingImages) return;

        var mediaItems = new HashSet<MediaItem>();
        // Media items are fetched in batches of GetBatchSize(), separate from the chunk size used
        // for products.
        var chunks = imagesUsed.Split(GetBatchSize());
        foreach (var chunk in chunks)
        {
            if (!chunk.Any()) continue;

            var getItemsRequest = new GetMediaItemsRequest { Ids = chunk };
            var imageTasks = _apiResolver.MediaItemApiServiceClient.GetMediaItems(getItemsRequest);
            var items = imageTasks.UnwrapValues();
            mediaItems.AddRange(items);
        }

        foreach (var destination in destinationList)
        {
            var variant = destination.ProductVariant;
            var product = destination.ProductPageEntry.Product;
            // A variant destination uses only the variant's images, not the product's, matching
            // how the ids were collected above.
            var imageIds = (variant != null ? variant.ProductImages : product.ProductImages).Select(pi => pi.MediaItemId).ToList();
            var medias = mediaItems.Where(mi => imageIds.Contains(mi.Id)).ToList();
            if (variant != null && !_variantMediaItems.ContainsKey(variant.Id))
            {
                _variantMediaItems.Add(variant.Id, new List<MediaItem>());
            }
            if (product != null && !_productMediaItems.ContainsKey(product.Id))
            {
                _productMediaItems.Add(product.Id, new List<MediaItem>());
            }

            (variant != null ? _variantMediaItems[variant.Id] : _productMediaItems[product.Id]).AddRange(medias);
        }
    }

    /// <summary>
    /// Builds the page-entry flags from what the source provides. Each flag is added only when its
    /// capability is set. Suppliers are also loaded when main-supplier checks need them, even if
    /// the source has no supplier column.
    /// </summary>
    private ProductPageEntryProperties GetPageEntryPropertiesToLoad()
    {
        var sourceProperties = _sourceProductRetriever.SourceInfo;

        var destinationProductPagePropertiesToLoad =
            ProductPageEntryProperties.None |
            (sourceProperties.SourceIncludesSearchTags ? ProductPageEntryProperties.SearchTags : 0) |
            (sourceProperties.SourceIncludeVariants ? ProductPageEntryProperties.VariantOverridableProperties : 0) |
            (sourceProperties.SourceIncludesSalesPrices ? ProductPageEntryProperties.SalesPrices : 0) |
            (sourceProperties.SourceIncludesPurchaseQuantitySettings ? ProductPageEntryProperties.PurchaseQuantitySettings : 0) |

            (sourceProperties.SourceIncludesSalesPrices ? ProductPageEntryProperties.SalesPrices : 0) |

            (sourceProperties.SourceIncludeVariants ? ProductPageEntryProperties.VariantCurrentSalesPrice : 0) |
            (sourceProperties.SourceIncludesSupplier || NeedsMainSupplierOfDestination ? ProductPageEntryProperties.Suppliers : 0)

            ;

        return destinationProductPagePropertiesToLoad;
    }

    /// <summary>
    /// True when the import is limited to one supplier or when any active mapping only updates
    /// products whose main supplier matches.
    /// </summary>
    private bool NeedsMainSupplierOfDestination
        => !string.IsNullOrWhiteSpace(_importOptions.OnlyProcessForSupplierIdentifier)
           || HasOnlyUpdateIfMainSupplierMappings;

    private bool HasOnlyUpdateIfMainSupplierMappings
    {
        get
        {
            // Computed on first access and cached in the nullable field. Missing active step
            // settings count as false, and the cached value is not recomputed if settings change
            // later.
            _hasOnlyUpdateIfMainSupplierMappings ??= Model.Settings.ActiveStepSettings?
                .DestinationSourceMappings.Any(it => it.OnlyUpdateIfMainSupplier) ?? false;
            return _hasOnlyUpdateIfMainSupplierMappings.Value;
        }
    }

    /// <summary>
    /// A row without a supplier identifier falls back to the supplier the import is limited to,
    /// which may itself be null or blank.
    /// </summary>
    private string GetRowSupplierIdentifier(ExternalProduct source)
    {
        if (string.IsNullOrWhiteSpace(source.SupplierIdentifier))
        {
            return _importOptions.OnlyProcessForSupplierIdentifier;
        }

        return source.SupplierIdentifier;
    }

    /// <summary>
    /// Returns null when suppliers were not loaded or none is marked main. SingleOrDefault throws
    /// if more than one supplier is marked main. The identifier comes from the supplier cache
    /// filled by FillSuppliersCacheByIds.
    /// </summary>
    private string GetMainSupplierIdentifier(ProductPageEntry destination)
    {
        var mainSupplier = destination.Suppliers?.Value?.SingleOrDefault(it => it.IsMain);
        if (mainSupplier != null)
        {
            return GetSupplierIdentifierFromCache(mainSupplier.SupplierActorId);
        }

        return default;
    }

    /// <summary>
    /// Maps source capabilities to product fields. Variants also pull attribute values. Barcodes
    /// are skipped only when merging is off or unset and the source has no barcodes.
    /// </summary>
    private ProductProperties GetProductPagePropertiesToLoad()
    {
        var sourceProductPage = _sourceProductRetriever.SourceInfo;


        var destinationProductPagePropertiesToLoad =
            (sourceProductPage.SourceIncludesImages ? ProductProperties.ProductImages : 0) |
            (sourceProductPage.SourceIncludeCategories ? ProductProperties.Category : 0) |

            (sourceProductPage.SourceIncludeVariants ? ProductProperties.Variants : 0) |
            (sourceProductPage.SourceIncludesLocation ? ProductProperties.Location : 0) |
            (sourceProductPage.SourceIncludesAttributes ? ProductProperties.AttributeValues : 0) |
            (sourceProductPage.SourceIncludeVariants ? ProductProperties.Variants : 0) |
            (sourceProductPage.SourceIncludeVariants ? ProductProperties.AttributeValues : 0) |
            (!(_importOptions.AllowToMergeProducts ?? false) && !sourceProductPage.SourceIncludesBarCodes ? 0 : ProductProperties.Barcodes) |
            (sourceProductPage.SourceIncludeWebProperties ? ProductProperties.Basic : 0)
            ;
        return destinationProductPagePropertiesToLoad;
    }

    /// <summary>
    /// Tries a barcode code match first, then a variant identifier match. Variants without barcodes
    /// can only be found by the identifier match.
    /// </summary>
    private static ProductVariant? GetDestinationVariant(IList<ProductVariant> destinationVariants, KeyValuePair<string, string> productVariantIdentifier)
    {
        // Flattens every variant's barcodes into (code, variant) pairs. This relies on the
        // barcodes copied onto variants in GetDestinationList.
        var allfromMatch = destinationVariants.SelectMany(dv => dv.BarCodes.ToList().Select(bc => new KeyValuePair<string, ProductVariant>(bc.Code, dv))).ToArray();

        // When no code matches, FirstOrDefault yields a default pair whose Value is null, so the
        // identifier match runs. The result is null if that fails too.
        var variantFromMatch = allfromMatch.FirstOrDefault(dv => dv.Key == productVariantIdentifier.Value).Value ??
                               destinationVariants.FirstOrDefault(dv => dv.Identifier == productVariantIdentifier.Value);
        return variantFromMatch;
    }

    //"76444@red" > {"76444","red"}
    private static KeyValuePair<string, string> GetProductVariantKeyValuePair(string identifier)
    {
        var index = identifier.IndexOf('@');
        // A separator at position 0 is not treated as one, so "@red" gives ("@red", ""). "76444@"
        // gives ("76444", ""), and "a@b@c" splits only at the first '@' into ("a", "b@c").
        var hadVariant = index > 0;
        var productIdentifier = index > 0 ? identifier[..index] : identifier;
        var variantIdentifier = hadVariant && index < identifier.Length - 1 ? identifier[(index + 1)..]: "";
        return new KeyValuePair<string, string>(productIdentifier, variantIdentifier);
    }

    /// <summary>
    /// Inverse of the split: ("76444", "red") gives "76444@red", and ("76444", "") gives "76444".
    /// </summary>
    private static string GetIdentifier(string productIdentifier, string variantIdentifier) => productIdentifier + (string.IsNullOrEmpty(variantIdentifier) ? "" : ("@" + variantIdentifier));

    private void FillSuppliersCacheByIds(List<int> supplierIds)
    {
        if (!supplierIds.Any()) return;

        // Ids already in the cache are skipped, so repeated calls only fetch new suppliers.
        // Duplicates within the list are not removed.
        var ids = supplierIds.Where(supplierId => !_supplierCacheIdToIdentifier.ContainsKey(supplierId)).ToList();

        if (!ids.Any())
        {
            return;
        }

        var chunks = ids.Split(_chunkSize);

        foreach (var chunk in chunks)
        {
            // Archived actors are included so that products still linked to an archived supplier
            // can resolve its identifier.
            GetActorsRequest actorRequest = new()
            {
                Ids = chunk.New<IList<int>>(),
                IncludeArchived = true.New(),
                PropertiesToLoad = ActorProperties.Fields
            };
            var suppliers = _apiResolver.ActorApiServiceClient.GetActors(actorRequest).UnwrapValue();
            AddSuppliersToCache(suppliers);
        }
    }
}
