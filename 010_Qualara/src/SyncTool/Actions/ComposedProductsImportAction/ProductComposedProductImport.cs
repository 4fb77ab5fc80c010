/*
 * Synchronizes the component lists of existing products with composed-product rows read through
 * OleDb. GetSourceList normalizes the rows and drops those with a blank identifier. It looks up
 * every referenced product in batches of 200, discards rows whose parent or component is unknown,
 * and groups the rest by parent. GetDestinationList loads the matching products and their current
 * component items. GetModificationInfo compares the two sides by component identifier.
 * PersistUpdated sends one UpdateProduct command per parent containing removals, additions and a
 * type change to Grouped. New parents are never created, and deletion throws.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Extensions;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.DataProviders;
using Qualara.SyncTool.Sync.BaseClasses;
using Qualara.SyncTool.Sync.Extensions;

namespace Qualara.SyncTool.Actions.ComposedProductsImportAction;

public class ProductComposedProductImport(ModelController modelController, BaseOleDbImportOptions importOptions)
    : BaseEntityImportV2<ExternalComposedProduct, ExtendedComposedProduct, ModificationModel, BaseOleDbImportOptions>(modelController, importOptions)
{
    /// <summary>
    /// Being an expression-bodied property, every access performs a fresh Resolve call on the
    /// container.
    /// </summary>
    private IProductApiServiceClient _productApiServiceClient => AppContainer.Resolve<IProductApiServiceClient>();

    protected override OperationResult PersistUpdated(ModificationModel modificationModel, ExternalComposedProduct source,
        ExtendedComposedProduct destination)
    {
        OperationResult result = new();
        // Removals come first in the update list, each one carrying the existing item id.
        // Additions follow, each with the component's product id and quantity plus fixed defaults
        // of false, false and order 0.
        List<IModelUpdateContract<ProductUpdateModel>> updateContracts = new(modificationModel.RemoveComposedProductItems.ToList(cpi => new RemoveComposedProductItemModelUpdate
        {
            ComposedProductItemId = cpi
        }));
        updateContracts.AddRange(modificationModel.AddedComposedProductItems.ToList(cpi => new AddComposedProductItemModelUpdate
        {
            ProductId = cpi.ProductId,
            Quantity = cpi.Quantity,
            IsMandatoryInRelatedProduct = false,
            IsPrintOnReceiptOrInvoiceNeeded = false,
            Order = 0
        }));
        // Every update also marks the parent product as Grouped.
        updateContracts.Add(new ChangeProductModelUpdate
        {
            Type = Optional.New(ProductKind.Grouped)
        });

        UpdateProductCommand updateCommand = new()
        {
            EntityId = source.ProductId,
            ModelUpdates = updateContracts
        };

        // The whole change set for one parent goes out as a single request. On failure its error
        // is added to the result; on success the result stays empty.
        Response<ProductUpdateResult> response = _productApiServiceClient.UpdateProduct(updateCommand);

        if (response.IsFailed)
            result.Add(response.ErrorOrValue.Error);

        return result;
    }

    /// <summary>
    /// Deletion is not supported; any call throws.
    /// </summary>
    protected override OperationResult Delete(ExtendedComposedProduct newEntity)
    {
        throw new NotSupportedException();
    }

    protected override IList<ExtendedComposedProduct> GetDestinationList(HashSet<string> identifiersToFetch)
    {
        List<Product> products = [];

        // Identifiers are requested in chunks of 200, so 450 identifiers become requests of 200,
        // 200 and 50.
        foreach (List<string> idBatch in identifiersToFetch.Split(200))
        {
            List<Product> fetchedProducts = _productApiServiceClient.GetProductsByIdentifiers(new GetProductsByIdentifiersRequest
            {
                Identifiers = [.. idBatch]
            }).UnwrapValues().ToList();

            products.AddRange(fetchedProducts);
        }

        List<ExtendedComposedProduct> extendedComposedProducts = [];

        // Output follows the order of identifiersToFetch, and identifiers with no fetched product
        // are skipped. SingleOrDefault throws if two fetched products share an identifier.
        foreach (Product product in identifiersToFetch.Select(identifierToFetch =>
                     products.SingleOrDefault(prd => prd.Identifier == identifierToFetch))
                     .Where(product => product != null))
        {
            ExtendedComposedProduct extRprice = new() { Product = product };

            // This costs one extra request per matched product to load its current component
            // items.
            var composedItems =
                _productApiServiceClient.GetComposedProducts(new GetComposedProductsRequest
                {
                    ProductId = product.Id
                }).UnwrapGetResultValue();

            extRprice.ComposedProductItems = [.. composedItems];
            extendedComposedProducts.Add(extRprice);
        }

        return extendedComposedProducts;
    }
  protected override string GetDestinationIdentifier(ExtendedComposedProduct dest)
  {
      return dest.Product.Identifier;
  }

    protected override string GetSourceIdentifier(ExternalComposedProduct src)
    {
        return src.ProductIdentifier;
    }

    protected override void GetModificationInfo(ExternalComposedProduct source, ExtendedComposedProduct destination, ModificationModel modificationModel)
    {
        List<string> sourceCpis = source.ComposedProductItems.ToList(cpi => cpi.ComposedProductIdentifier);
        List<string> destCpis =  destination.ComposedProductItems.ToList(cpi => cpi.Product.Identifier);

        // Example: source [A, B, C] against destination [B, C, D] gives additions [A]. D then
        // becomes a removal below.
        List<string> addedComposedProductItems = sourceCpis.Except(destCpis).ToList();
        // A union of the source list with itself is its distinct source identifiers. Ones absent
        // from the destination are skipped by the null check in the loop.
        IEnumerable<string> intersectItems = sourceCpis.Union(sourceCpis);

        modificationModel.AddedComposedProductItems = source.ComposedProductItems.Where(cpi => addedComposedProductItems.Contains(cpi.ComposedProductIdentifier)).ToList();

        // The stored value is the existing item's id, which PersistUpdated sends as a removal.
        foreach (var removedItem in destination.ComposedProductItems.Where(cpi => !sourceCpis.Contains(cpi.Product.Identifier)))
            modificationModel.RemoveComposedProductItems.Add(removedItem.Id);

            foreach (string existingComposedProductItem in intersectItems)
            {
                ExternalComposedProductItem? sourceItem = source.ComposedProductItems.FirstOrDefault(cpi => cpi.ComposedProductIdentifier == existingComposedProductItem);
                var destItem =  destination.ComposedProductItems.SingleOrDefault(cpi => cpi.Product.Identifier == existingComposedProductItem);

                // A quantity change is turned into a replacement. If source B has quantity 3 and
                // destination B has 2, B's item id is removed and the source item is re-added.
                // SingleOrDefault throws if the destination holds two items for the same
                // component.
                if(sourceItem != null && destItem != null && sourceItem.Quantity != destItem.Quantity)
                {
                    modificationModel.RemoveComposedProductItems.Add(destItem.Id);
                    modificationModel.AddedComposedProductItems.Add(sourceItem);
                }
            }
        // The change flag is true when any addition or removal was recorded, so a quantity-only
        // change also counts, because it produces both.
        modificationModel.AddModificationInfo(nameof(ExternalComposedProduct.ComposedProductIdentifier), string.Join(", ", source.ComposedProductItems.ToDistinctList(cpi => cpi.ComposedProductIdentifier)), string.Join(", ", destination.ComposedProductItems.ToDistinctList(cpi => cpi.Product.Identifier)),true, modificationModel.RemoveComposedProductItems.Any() || modificationModel.AddedComposedProductItems.Any(), false);
    }

    protected override Dictionary<string, OperationResult> PersistNew(IList<ExternalComposedProduct> source)
    {
        // Parents without a destination match are not persisted; an empty result is returned.
        return new();
    }

    protected override Dictionary<string, ExternalComposedProduct> GetSourceList(out bool moreRows,
  HashSet<string> allIdentifiersInSource)
    {
        // The retriever's out argument overwrites this value.
        moreRows = false;

        List<ExternalComposedProduct> sourceList = _oleDbDataRetriever.Process(
            new ProcessRecord<ExternalComposedProduct>((reader, externalComposedProduct) =>
            {
                // Both identifiers pass through FixNotValidIdentifierChars. A row is kept only
                // when neither is blank, and Quantity is read with 0 as its default.
                externalComposedProduct.ProductIdentifier = ProductsImportAction.ProductsUtils.FixNotValidIdentifierChars(reader.GetStringOrNull("ProductIdentifier"));
                externalComposedProduct.ComposedProductIdentifier = ProductsImportAction.ProductsUtils.FixNotValidIdentifierChars(reader.GetStringOrNull("ComposedProductIdentifier"));
                externalComposedProduct.Quantity = reader.GetIntOrDefault("Quantity", 0);
                return !string.IsNullOrWhiteSpace(externalComposedProduct.ProductIdentifier) && !string.IsNullOrWhiteSpace(externalComposedProduct.ComposedProductIdentifier);
            }), out moreRows);

        // Parent and component identifiers are merged and deduplicated so that each product is
        // looked up only once.
        List<string> prIdentifiers = sourceList.ToList(src => src.ProductIdentifier).Union(sourceList.ToList(src => src.ComposedProductIdentifier)).ToList().Distinct().ToList();

        List<Product> products = new List<Product>();

        foreach (List<string> idBatch in prIdentifiers.Split(200))
        {
            IList<KeyedResult<string, Product>> productsResult = _productApiServiceClient
                .GetProductsByIdentifiers(new GetProductsByIdentifiersRequest { Identifiers = idBatch.ToList() }).UnwrapValue();

            // Only successful lookups are kept. An identifier whose lookup fails is simply absent
            // from products.
            List<Product> bulkProducts = productsResult.Where(krs => krs.ResultCode == GetResultCode.Success).ToList(krs => krs.UnwrapValue());
            products.AddRange(bulkProducts);
        }
        // Rows whose parent or component was not found are dropped without any error.
        var filteredList = sourceList.Where(sl => products.Any(pr => pr.Identifier == sl.ProductIdentifier) && products.Any(pr => pr.Identifier == sl.ComposedProductIdentifier)).ToList();
        // Rows (P1, C1, 2), (P1, C2, 1) and (P2, C1, 5) become P1 with two items and P2 with one.
        // Two rows with the same component under one parent produce two items.
        return filteredList.GroupBy(src => src.ProductIdentifier).ToDictionary(grp => grp.Key, grp => new ExternalComposedProduct
        {
            ProductIdentifier = grp.Key,
            ProductId = products.First(pi => pi.Identifier == grp.Key).Id,
            ComposedProductItems = new(grp.ToList(expr => new ExternalComposedProductItem
            {
                ProductId = products.First(pi => pi.Identifier == expr.ComposedProductIdentifier).Id,
                ComposedProductIdentifier = expr.ComposedProductIdentifier,
                Quantity = expr.Quantity,
            }))
        });
    }
}
