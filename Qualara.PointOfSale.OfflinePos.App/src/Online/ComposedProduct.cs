using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.JalbeZa;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>
/// One item of a composed product's build list. <i>Quantity</i> is how many of it
/// the one serve takes, <i>IsMandatory</i> whether the cashier can leave it out, <i>IsPrinted</i> whether it
/// appears on the receipt and <i>PricePercent</i> how much of the component's price the combination adds on top.
/// </summary>
public sealed record ComposedPart(int Id, string Name, decimal Quantity, bool IsMandatory, bool IsPrinted, decimal? PricePercent);

/// <summary>The composed item's build list, kept against the product. Read from the product's own record; changes go
/// through the product update.</summary>
public sealed class ComposedProducts
{
    public ComposedProducts(RegisterAccess access) => _access = access;

    private readonly RegisterAccess _access;

    /// <summary>Ordered by their slot. The component's variant is part of the name so the variants can be told apart.</summary>
    public async Task<IReadOnlyList<ComposedPart>> ListAsync(int productId) =>
        await _access.Session.CallAsync(async clients =>
        {
            // Loads only the build list of the product; First throws when the id matches no
            // product.
            var product = (await clients.Resolve<IProductApiServiceAsyncClient>()
                .GetProductsAsync(new GetProductsRequest
                {
                    Ids = new List<int> { productId }.ToOptional<IList<int>>(),
                    PropertiesToLoad = ProductProperties.ComposedProductItems.ToOptional()
                })).UnwrapValue().First().UnwrapValue();

            // A product without a build list gives an empty list. The variant is appended in
            // brackets only when it has a non-empty name, e.g. "Shirt (Blue)".
            return (product.ComposedProductItems ?? [])
                .OrderBy(it => it.Order)
                .Select(it => new ComposedPart(it.Id,
                    it.Product?.DisplayName + (it.ProductVariant?.DisplayName is { Length: > 0 } variant ? $" ({variant})" : ""),
                    it.Quantity, it.IsMandatoryInRelatedProduct, it.IsPrintOnReceiptOrInvoiceNeeded, it.AdditionalPricePercent))
                .ToList();
        }, nameof(ListAsync));

    /// <summary>Adds a component in the given slot.</summary>
    public async Task AddAsync(int productId, int partProductId, int? partVariantId, int order) =>
        await UpdateAsync(productId, new AddComposedProductItemModelUpdate
        {
            ProductId = partProductId, VariantId = new Optional<int?> { Value = partVariantId }, Quantity = 1, Order = order,
            IsMandatoryInRelatedProduct = true, IsPrintOnReceiptOrInvoiceNeeded = true
        });

    /// <summary>Writes back what the cashier changed: quantity, whether the part can be left out, whether it is printed
    /// and the added price.</summary>
    public async Task ChangeAsync(int productId, ComposedPart before, ComposedPart after) =>
        await UpdateAsync(productId, new ChangeComposedProductItemModelUpdate
        {
            ComposedProductItemId = before.Id,
            Quantity = after.Quantity != before.Quantity ? after.Quantity.ToOptional() : null,
            IsMandatoryInRelatedProduct = after.IsMandatory != before.IsMandatory ? after.IsMandatory.ToOptional() : null,
            IsPrintOnReceiptOrInvoiceNeeded = after.IsPrinted != before.IsPrinted ? after.IsPrinted.ToOptional() : null,
            AdditionalPricePercent = after.PricePercent != before.PricePercent ? new Optional<decimal?> { Value = after.PricePercent } : null,
        });

    /// <summary>
    /// The part id is the composed item's own id as listed, not the component product's id.
    /// </summary>
    public async Task RemoveAsync(int productId, int partId) =>
        await UpdateAsync(productId, new RemoveComposedProductItemModelUpdate { ComposedProductItemId = partId });

    /// <summary>
    /// Every change goes through a product update carrying a single model update, so each add,
    /// change or remove is its own call.
    /// </summary>
    private async Task UpdateAsync(int productId, IModelUpdateContract<ProductUpdateModel> update) =>
        await _access.Session.CallAsync(async clients => (await clients.Resolve<IProductApiServiceAsyncClient>()
            .UpdateProductAsync(new UpdateProductCommand { EntityId = productId, ModelUpdates = new List<IModelUpdateContract<ProductUpdateModel>> { update } })).UnwrapValue(), nameof(UpdateAsync));
}
