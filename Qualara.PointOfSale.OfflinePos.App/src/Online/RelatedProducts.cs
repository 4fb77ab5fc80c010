/*
 * Reads and edits the related products of a catalogue entry or of one product instance through the
 * back end. Every call runs inside access.Session.CallAsync, which hands the callback the clients
 * it resolves. Both list methods sort rows by Order and map them to RelatedProductRow. Every
 * change goes through UpdateAsync or UpdateInstanceAsync, which wrap a single model update in an
 * update command and unwrap the result.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Inventory.Web.ServiceClients;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>What one related product points at. <c>Name</c> comes from the catalogue
/// entry the related product points at, and falls back to its id when that entry
/// was not loaded.</summary>
public sealed record RelatedProductRow(int Id, int ProductId, string Name, decimal Quantity, decimal? Price, bool AddAutomatically);

/// <summary>
/// What belongs to a catalogue entry or one of its instances. An entry's related
/// products are read and changed on the entry itself, an instance's on the instance.
/// </summary>
public sealed class RelatedProducts(RegisterAccess access)
{
    /// <summary>
    /// Asks for just this one id and loads only its RelatedProducts property, so the entry comes
    /// back with that list filled and little else.
    /// </summary>
    public async Task<IReadOnlyList<RelatedProductRow>> ListAsync(int productId)
    {
        return await access.Session.CallAsync(async clients =>
        {
            var entity = clients.Resolve<IProductApiServiceAsyncClient>();
            // First assumes the unwrapped response holds at least one entry for the requested id;
            // an empty sequence would make it throw.
            var product = (await entity.GetProductsAsync(new GetProductsRequest
            {
                Ids = new List<int> { productId }.ToOptional<IList<int>>(),
                PropertiesToLoad = ProductProperties.RelatedProducts.ToOptional(),
            })).UnwrapValue().First().UnwrapValue();

            // A null list counts as empty. The cast makes CallAsync infer IReadOnlyList rather
            // than List, matching the method's return type. Example: rows with Order 2 and 1 come
            // out as 1 then 2, and a row whose product was not loaded, with ProductId 17, is named
            // "#17".
            return (IReadOnlyList<RelatedProductRow>)(product.RelatedProducts ?? new List<RelatedProduct>())
                .OrderBy(it => it.Order)
                .Select(it => new RelatedProductRow(it.Id, it.ProductId, it.Product?.DisplayName ?? $"#{it.ProductId}", it.Quantity, it.Price, it.AddAutomatically))
                .ToList();
        });
    }

    /// <summary>
    /// New links start with quantity 1, are not added automatically on their own or on purchase,
    /// and are printed on the receipt or invoice. The caller supplies the position in order.
    /// </summary>
    public async Task AddAsync(int productId, int relatedProductId, int order)
    {
        await UpdateAsync(productId, new AddRelatedProductModelUpdate
        {
            ProductId = relatedProductId,
            Quantity = 1m,
            Order = order,
            AddAutomatically = false,
            AddAutomaticallyOnPurchase = false,
            IsPrintOnReceiptOrInvoiceNeeded = true,
        });
    }

    /// <summary>
    /// Everything else on a related product is deliberately left out of these
    /// updates: optional properties that are not sent are left alone, so what the
    /// back end remembers — and what Pos Configurator presents — are untouched.
    /// </summary>
    public async Task SetAutomaticAsync(int productId, int relatedId, bool automatic)
    {
        await UpdateAsync(productId, new ChangeRelatedProductModelUpdate
        {
            RelatedProductId = relatedId,
            AddAutomatically = automatic.ToOptional(),
        });
    }

    /// <summary>
    /// relatedId is the related-product row's own Id from ListAsync, not the ProductId it points
    /// at.
    /// </summary>
    public async Task RemoveAsync(int productId, int relatedId)
    {
        await UpdateAsync(productId, new RemoveRelatedProductModelUpdate { RelatedProductId = relatedId });
    }

    /// <summary>
    /// Instance rows come from their own endpoint rather than by loading a property, and the result
    /// is used without a null fallback.
    /// </summary>
    public async Task<IReadOnlyList<RelatedProductRow>> ListForInstanceAsync(int instanceId)
    {
        return await access.Session.CallAsync(async clients =>
        {
            var entity = clients.Resolve<IProductInstanceApiServiceAsyncClient>();
            var rows = (await entity.GetProductInstanceRelatedProductsAsync(new GetProductInstanceRelatedProductsRequest
            {
                ProductInstanceId = instanceId,
            })).UnwrapValue();

            return (IReadOnlyList<RelatedProductRow>)rows
                .OrderBy(it => it.Order)
                .Select(it => new RelatedProductRow(it.Id, it.ProductId, it.Product?.DisplayName ?? $"#{it.ProductId}", it.Quantity, it.Price, it.AddAutomatically))
                .ToList();
        });
    }

    /// <summary>
    /// Same defaults as AddAsync, sent as an instance update instead of an entry update.
    /// </summary>
    public async Task AddToInstanceAsync(int instanceId, int relatedProductId, int order)
    {
        await UpdateInstanceAsync(instanceId, new AddInstanceRelatedProductModelUpdate
        {
            ProductId = relatedProductId,
            Quantity = 1m,
            Order = order,
            AddAutomatically = false,
            AddAutomaticallyOnPurchase = false,
            IsPrintOnReceiptOrInvoiceNeeded = true,
        });
    }

    /// <summary>
    /// Only AddAutomatically is wrapped as optional, so the instance's other settings are not sent.
    /// </summary>
    public async Task SetAutomaticOnInstanceAsync(int instanceId, int relatedId, bool automatic)
    {
        await UpdateInstanceAsync(instanceId, new ChangeInstanceRelatedProductModelUpdate
        {
            RelatedProductId = relatedId,
            AddAutomatically = automatic.ToOptional(),
        });
    }

    public async Task RemoveFromInstanceAsync(int instanceId, int relatedId)
    {
        await UpdateInstanceAsync(instanceId, new RemoveInstanceRelatedProductModelUpdate { RelatedProductId = relatedId });
    }

    /// <summary>
    /// Instance changes are typed on ProductInstanceModel, while entry changes use
    /// ProductUpdateModel, so the two kinds of update cannot be sent to the wrong command.
    /// </summary>
    private async Task UpdateInstanceAsync(int instanceId, IModelUpdateContract<ProductInstanceModel> update)
    {
        await access.Session.CallAsync(async clients => (await clients.Resolve<IProductInstanceApiServiceAsyncClient>().UpdateProductInstanceAsync(new UpdateProductInstanceCommand
        {
            EntityId = instanceId,
            ModelUpdates = new List<IModelUpdateContract<ProductInstanceModel>> { update },
        })).UnwrapValue());
    }

    /// <summary>
    /// Sends a one-element ModelUpdates list, so each public method makes exactly one change per
    /// call.
    /// </summary>
    private async Task UpdateAsync(int productId, IModelUpdateContract<ProductUpdateModel> update)
    {
        await access.Session.CallAsync(async clients => (await clients.Resolve<IProductApiServiceAsyncClient>().UpdateProductAsync(new UpdateProductCommand
        {
            EntityId = productId,
            ModelUpdates = new List<IModelUpdateContract<ProductUpdateModel>> { update },
        })).UnwrapValue());
    }
}
