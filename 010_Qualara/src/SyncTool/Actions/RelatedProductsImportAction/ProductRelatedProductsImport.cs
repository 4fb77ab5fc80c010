/*
 * Synchronizes product-to-product relations from an OleDb source into the product API through the
 * generic import base. GetSourceList reads and normalizes rows, drops unknown products and groups
 * rows per owning product, while GetDestinationList loads each matching product's current
 * relations. GetModificationInfo diffs the two, and PersistUpdated sends the removals and
 * additions as one product update. Both sides share a product cache keyed by identifier and a
 * relation-type map that GetSourceList loads, so the source must be read before updates are
 * persisted.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Extensions;
using Qualara.Core.Contract.Paging.Util;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.DataProviders;
using Qualara.SyncTool.Sync.BaseClasses;
using Qualara.SyncTool.Sync.Extensions;
using System.Data;
using Qualara.SyncTool.Actions.ProductsImportAction;

namespace Qualara.SyncTool.Actions.RelatedProductsImportAction;

/// <summary>
/// Only updates relation lists of existing products: new sources produce no writes and Delete
/// throws.
/// </summary>
public class ProductRelatedProductsImport
    : BaseEntityImportV2<ExternalRelatedProduct, ExtendedRelatedProduct, RelatedProductModificationModel, BaseOleDbImportOptions>
{
    /// <summary>
    /// Identifier-to-product cache that is never cleared, so each product is fetched at most once
    /// per instance; unknown identifiers are never added, hence the ContainsKey checks.
    /// </summary>
    private readonly Dictionary<string, Product> _products = new();
    private readonly IProductApiServiceClient _productApiServiceClient;
    private readonly ProductRelationTypeApiServiceClient _productRelationTypeApiServiceClient;
    /// <summary>
    /// Null until FetchRelationTypesIfNeeded runs; keyed by relation type SystemName.
    /// </summary>
    private Dictionary<string, ProductRelationType> _productRelationTypes;

    public ProductRelatedProductsImport(
        ModelController modelController,
        BaseOleDbImportOptions importOptions)
        : base(modelController, importOptions)
    {
        _productApiServiceClient = AppContainer.Resolve<IProductApiServiceClient>();
        _productRelationTypeApiServiceClient = AppContainer.Resolve<ProductRelationTypeApiServiceClient>();
    }

    /// <summary>
    /// Sends one UpdateProductCommand for the owning product and returns only its error; success
    /// yields an empty result.
    /// </summary>
    protected override OperationResult PersistUpdated(
        RelatedProductModificationModel modificationModel,
        ExternalRelatedProduct source,
        ExtendedRelatedProduct destination)
    {
        var operationResult = new OperationResult();

        // Removals are listed before additions, so a changed relation shows up as removal of the
        // old link by Id, then a new link.
        var productItemModelUpdates = new List<IModelUpdateContract<ProductUpdateModel>>();
        productItemModelUpdates.AddRange(
            modificationModel.RemoveRelatedProductItems.ToList(cpi => new RemoveRelatedProductModelUpdate
            {
                RelatedProductId = cpi.Value
            }));
        // Each addition links to the related product's ProductId at order 0; a blank or unknown
        // relation type name gives a null RelationTypeId, and the lookup needs
        // _productRelationTypes already loaded.
        productItemModelUpdates.AddRange(modificationModel.AddedRelatedProductItems.ToList(cpi =>
            new AddRelatedProductModelUpdate
            {
                ProductId = cpi.ProductId,
                Order = 0,
                Quantity = cpi.Quantity,
                PricePercent = cpi.PricePercent.ToOptional(),
                Price = cpi.Price.ToOptional(),
                AddAutomatically = cpi.AddAutomatically,
                IsPrintOnReceiptOrInvoiceNeeded = cpi.ShouldBePrinted,
                RelationTypeId = !string.IsNullOrWhiteSpace(cpi.RelationType) &&
                                 _productRelationTypes.TryGetValue(cpi.RelationType, out var productRelationType)
                    ? productRelationType.Id.New()
                    : null,
                AddAutomaticallyOnPurchase = false
            }));

        var command = new UpdateProductCommand
        {
            EntityId = source.ProductId,
            ModelUpdates = productItemModelUpdates
        };

        Response<ProductUpdateResult> response = _productApiServiceClient.UpdateProduct(command);

        if (response.IsFailed)
        {
            operationResult.Add(response.ErrorOrValue.Error);
        }

        return operationResult;
    }

    protected override OperationResult Delete(ExtendedRelatedProduct newEntity)
    {
        throw new NotSupportedException("Deleting related products is not supported.");
    }

    /// <summary>
    /// Returns one entry per requested identifier that exists as a product, each filled by its own
    /// GetRelatedProducts call.
    /// </summary>
    protected override IList<ExtendedRelatedProduct> GetDestinationList(HashSet<string> identifiersToFetch)
    {
        CacheProducts(identifiersToFetch.ToList());
        IEnumerable<string> identifiersToFetchWhichExist = identifiersToFetch.Where(identifierToFetch => _products.ContainsKey(identifierToFetch));

        var retVal = new List<ExtendedRelatedProduct>();
        foreach (Product foundProduct in identifiersToFetchWhichExist.Select(identifierToFetch => _products[identifierToFetch]))
        {
            var extendedRelatedProduct = new ExtendedRelatedProduct{
                Product = foundProduct
            };
            
            IList<RelatedProduct> getResultValue = _productApiServiceClient
                .GetRelatedProducts(new GetRelatedProductsRequest{
                    ProductId = foundProduct.Id
                })
                .UnwrapGetResultValue();

            extendedRelatedProduct.RelatedProductItems = getResultValue.ToList();

            retVal.Add(extendedRelatedProduct);
        }
        
        return retVal;
    }

    protected override string GetDestinationIdentifier(ExtendedRelatedProduct dest)
    {
        return dest.Product.Identifier;
    }

    protected override string GetSourceIdentifier(ExternalRelatedProduct src)
    {
        return src.ProductIdentifier;
    }

    /// <summary>
    /// One key per relation, e.g. product A1 with related B2 and C3 gives "A1@B2" and "A1@C3"; it
    /// needs a grouped object, since raw rows have no item list.
    /// </summary>
    protected override List<string> GetSourceIdentifiersBeforeAggregation(ExternalRelatedProduct src)
    {
        return src.RelatedProductItems
            .Select(srcRelatedItem => src.ProductIdentifier + "@" + srcRelatedItem.RelatedProductIdentifier)
            .ToList();
    }

    /// <summary>
    /// Source items missing from the destination are added, and items present on both sides with
    /// differing settings are replaced.
    /// </summary>
    protected override void GetModificationInfo(ExternalRelatedProduct source, ExtendedRelatedProduct destination,
        RelatedProductModificationModel modificationModel)
    {
        List<string> sourceRelatedProductsCodes = source.RelatedProductItems.ToList(cpi => cpi.RelatedProductIdentifier);
        List<string> destinationRelatedProductsCodes =
            destination.RelatedProductItems.ToList(cpi => cpi.Product.Identifier);

        // Except also removes duplicates, but the Where below still keeps every source item
        // carrying an added code.
        List<string> addedComposedProductItems = sourceRelatedProductsCodes.Except(destinationRelatedProductsCodes).ToList();
        // Union of the source codes with themselves yields each code once; codes just marked as
        // added have no destination match and fall out at the undefined check.
        IEnumerable<string> existingComposedProductItems = sourceRelatedProductsCodes.Union(sourceRelatedProductsCodes);

        modificationModel.AddedRelatedProductItems = source.RelatedProductItems
            .Where(cpi => addedComposedProductItems.Contains(cpi.RelatedProductIdentifier)).ToList();

        foreach (string existingRelatedProductItem in existingComposedProductItems)
        {
            // FirstOrDefault takes the first match, so with duplicate codes only the first item on
            // each side is compared.
            ExternalRelatedProductItem externalRelatedProductItem =
                source.RelatedProductItems.FirstOrDefault(cpi => cpi.RelatedProductIdentifier == existingRelatedProductItem);
            RelatedProduct destRelatedProductItem =
                destination.RelatedProductItems.FirstOrDefault(cpi => cpi.Product.Identifier == existingRelatedProductItem);

            var somethingIsUndefined = externalRelatedProductItem == null || destRelatedProductItem == null;

            var isQuantityEqual = (decimal?)externalRelatedProductItem?.Quantity == destRelatedProductItem?.Quantity;
            var isAddAutomaticallyEqual = (externalRelatedProductItem?.AddAutomatically) == destRelatedProductItem?.AddAutomatically;
            var isShouldBePrintedEqual = (externalRelatedProductItem?.ShouldBePrinted) == destRelatedProductItem?.IsPrintOnReceiptOrInvoiceNeeded;
            // Prices compare at one decimal with decimal.Round's default banker's rounding: 12.34
            // and 12.30 both become 12.3 and count as equal, while percentages must match exactly.
            var isPriceEqual = NullableRound(externalRelatedProductItem?.Price) == NullableRound(destRelatedProductItem?.Price);
            var isPricePercentEqual = (externalRelatedProductItem?.PricePercent) == destRelatedProductItem?.PricePercent;
            // A missing relation type on either side counts as an empty name, so null and ""
            // match.
            var isRelationTypeEqual = (externalRelatedProductItem?.RelationType ?? "") == (destRelatedProductItem?.RelationType?.SystemName ?? "");

            // A changed item is replaced, e.g. source quantity 2 against destination 1 removes the
            // old relation by Id and re-adds the source item.
            if (!somethingIsUndefined &&
                !(isQuantityEqual && isAddAutomaticallyEqual && isShouldBePrintedEqual &&
                  isRelationTypeEqual && isPriceEqual && isPricePercentEqual))
            {
                modificationModel.RemoveRelatedProductItems.Add(new KeyValuePair<string, int>(destRelatedProductItem.Product.Identifier,
                    destRelatedProductItem.Id));
                modificationModel.AddedRelatedProductItems.Add(externalRelatedProductItem);
            }
        }

        // Records the comma-joined source and destination codes, passing whether anything is to be
        // added or removed.
        modificationModel.AddModificationInfo("RelatedProductIdentifier",
            string.Join(",", sourceRelatedProductsCodes),
            string.Join(",", destinationRelatedProductsCodes),
            true,
            (modificationModel.AddedRelatedProductItems.Any() || modificationModel.RemoveRelatedProductItems.Any()), false);
    }

    /// <summary>
    /// Rounds to one decimal and keeps null as null, so two missing prices compare equal.
    /// </summary>
    private static decimal? NullableRound(decimal? value)
    {
        return value is null ? null : decimal.Round(value.Value, 1);
    }

    /// <summary>
    /// Source products without a destination entry cause no API call; the empty dictionary reports
    /// no results.
    /// </summary>
    protected override Dictionary<string, OperationResult> PersistNew(IList<ExternalRelatedProduct> source)
    {
        return new Dictionary<string, OperationResult>();
    }

    /// <summary>
    /// Reads all rows in one pass and returns one grouped entry per owning product keyed by its
    /// identifier, loading relation types and the product cache on the way.
    /// </summary>
    protected override Dictionary<string, ExternalRelatedProduct> GetSourceList(out bool moreRows, HashSet<string> allIdentifiersInSource)
    {
        moreRows = false;
        List<ExternalRelatedProduct> externalRelatedProducts = _oleDbDataRetriever.Process(
            (IDataRecord reader, ExternalRelatedProduct externalRelatedProduct) =>
            {
                // Both identifiers are cleaned before any lookup, so cache keys and comparisons
                // use the cleaned form.
                externalRelatedProduct.ProductIdentifier = ProductsUtils.FixNotValidIdentifierChars(
                    reader.GetStringOrNull("ProductIdentifier"));
                externalRelatedProduct.RelatedProductIdentifier = ProductsUtils.FixNotValidIdentifierChars(
                    reader.GetStringOrNull("RelatedProductIdentifier"));
                externalRelatedProduct.Quantity = reader.GetIntOrDefault("Quantity");
                externalRelatedProduct.Price = reader.GetDecimalOrNull("Price");
                externalRelatedProduct.PricePercent = reader.GetDecimalOrNull("PricePercent");
                externalRelatedProduct.AddAutomatically = reader.GetBooleanOrDefault("AddAutomatically");
                externalRelatedProduct.ShouldBePrinted = reader.GetBooleanOrDefault("ShouldBePrinted");
                externalRelatedProduct.RelationType = reader.GetStringOrNull("RelationTypeSystemNane");

                // A quantity of 0 becomes 1 with price 0, e.g. row (Quantity 0, Price 5) becomes
                // (1, 0).
                if (externalRelatedProduct.Quantity == 0)
                {
                    externalRelatedProduct.Quantity = 1;
                    externalRelatedProduct.Price = 0m;
                }

                // Keeps one pricing mode: a set price with a 0 percent drops the percent, and a
                // positive percent with price 0 drops the price; e.g. Quantity 0 and PricePercent
                // 10 becomes Quantity 1 and Price 0 above, then Price null here, leaving the 10
                // percent.
                if (externalRelatedProduct.Price.HasValue && externalRelatedProduct.PricePercent == 0m)
                {
                    externalRelatedProduct.PricePercent = null;
                }
                else if (externalRelatedProduct.PricePercent is > 0m && externalRelatedProduct.Price == 0m)
                {
                    externalRelatedProduct.Price = null;
                }

                return !string.IsNullOrWhiteSpace(externalRelatedProduct.ProductIdentifier) &&
                       !string.IsNullOrWhiteSpace(externalRelatedProduct.RelatedProductIdentifier);
            },
            out moreRows
        );

        // Owning and related identifiers are gathered so one CacheProducts call covers both.
        List<string> allIdentifiers = externalRelatedProducts.ToList(src => src.ProductIdentifier)
            .Union(externalRelatedProducts.ToList(src => src.RelatedProductIdentifier))
            .Distinct().ToList();
        
        FetchRelationTypesIfNeeded();
        CacheProducts(allIdentifiers);

        // Rows whose owning or related product was not found are dropped, which keeps the
        // _products lookups below from failing.
        List<ExternalRelatedProduct> filteredProducts = externalRelatedProducts
            .Where(sl => _products.ContainsKey(sl.ProductIdentifier) && _products.ContainsKey(sl.RelatedProductIdentifier))
            .ToList();

        // Groups rows per owning product; ProductId is the owner's id, each item's ProductId the
        // related product's id.
        return filteredProducts
            .GroupBy(src => src.ProductIdentifier)
            .ToDictionary(grp => grp.Key, grp => new ExternalRelatedProduct
            {
                ProductIdentifier = grp.Key,
                ProductId = _products[grp.Key].Id,
                RelatedProductItems = grp.ToList(expr => new ExternalRelatedProductItem
                {
                    ProductId = _products[expr.RelatedProductIdentifier].Id,
                    RelatedProductIdentifier = expr.RelatedProductIdentifier,
                    Quantity = expr.Quantity,
                    PricePercent = expr.PricePercent,
                    Price = expr.Price,
                    AddAutomatically = expr.AddAutomatically,
                    ShouldBePrinted = expr.ShouldBePrinted,
                    RelationType = expr.RelationType
                }).ToList()
            });
    }

    /// <summary>
    /// Loads all relation types once per instance; ToDictionary throws if two share a SystemName.
    /// </summary>
    private void FetchRelationTypesIfNeeded()
    {
        _productRelationTypes ??= _productRelationTypeApiServiceClient
            .GetAllProductRelationTypes(new GetAllProductRelationTypesRequest())
            .UnwrapValue()
            .Entities
            .ToDictionary(ent => ent.SystemName, ent => ent);
    }

    /// <summary>
    /// Fetches only uncached identifiers in paged batches and adds found products keyed by
    /// Identifier; returns early without any API call when the list is empty or fully cached.
    /// </summary>
    private void CacheProducts(List<string> identifiers)
    {
        if (!identifiers.Any())
            return;

        List<string> uncachedIdentifiers = identifiers.Where(identifier => !_products.ContainsKey(identifier)).ToList();

        if (!uncachedIdentifiers.Any())
            return;

        // Each batch becomes a GetProductPageRequest; entries are reduced to distinct products
        // before becoming identifier-product pairs.
        var uncachedProductsDictionary = EntityByPageRetriever.GetByCollectionCriteria<string, GetProductPageRequest, ProductPageEntry>(
                uncachedIdentifiers,
                (identifiersBatch, pageArgs) => new GetProductPageRequest
                {
                    Identifiers = identifiersBatch.ToOptional(), Offset = pageArgs.Offset, Count = pageArgs.Count
                },
                it => _productApiServiceClient.GetProductPage(it).UnwrapValue())
            .ToDistinctList(ppe => ppe.Product)
            .ToList(p => new KeyValuePair<string, Product>(p.Identifier, p));

        _products.AddRange(uncachedProductsDictionary);
    }
}

/// <summary>
/// Collects the items to add and the relations to remove for one owning product.
/// </summary>
public class RelatedProductModificationModel : BaseModificationInfo
{
    public List<ExternalRelatedProductItem> AddedRelatedProductItems = new();

    /// <summary>
    /// Pairs of related product identifier and existing relation Id; the Id feeds
    /// RemoveRelatedProductModelUpdate, the identifier only the text.
    /// </summary>
    public List<KeyValuePair<string, int>> RemoveRelatedProductItems = new();

    /// <summary>
    /// Appends added and removed related identifiers to the base text, omitting a part when its
    /// list is empty.
    /// </summary>
    public override string ToString()
    {
        var isCodesToAdd = AddedRelatedProductItems.Any();
        var isCodesToRemove = RemoveRelatedProductItems.Any();

        return base.ToString() +
               (isCodesToAdd
                   ? " Added related products: " + string.Join(",", AddedRelatedProductItems.ToList(addedRelatedProduct => addedRelatedProduct.RelatedProductIdentifier))
                   : "") +
               (isCodesToRemove
                   ? " Some related products have been removed: " + string.Join(",", RemoveRelatedProductItems.ToList(kvp => kvp.Key))
                   : "");
    }
}
