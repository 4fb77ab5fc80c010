/*
 * Reads and edits the default pictures of a product through the register session's service
 * clients; the records alongside it only carry data. Listing loads the product's images and sorts
 * them. Adding first lists the current pictures, then uploads the bytes as a media item, then
 * attaches that item to the product with an order and primary flag taken from the earlier list.
 * Removing, making primary and attaching all go through one private method that sends a single
 * model update per product update command.
 */
using Qualara.Core.Contract.Api;
using Qualara.Inventory.Web.ServiceClients;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

public sealed record ProductMerge(
    string SourceIdentifier,
    DateTimeOffset? At,
    bool SourceDeleted);

public sealed record ProductPicture(
    int Id,
    int MediaItemId,
    bool IsPrimary,
    int Order);

public sealed class ProductPictures(RegisterAccess access)
{
    /// <summary>Sorted default pictures of the product, primary first.</summary>
    public async Task<IReadOnlyList<ProductPicture>> ListAsync(int productId) =>
        await access.Session.CallAsync(async clients =>
        {
            // Only the image property is requested for the single id, and the first entry of the
            // response is taken.
            var product = (await clients
                    .Resolve<IProductApiServiceAsyncClient>()
                    .GetProductsAsync(new GetProductsRequest
                    {
                        Ids = (List<int>) [productId],
                        PropertiesToLoad = ProductProperties.ProductImages
                    }))
                .UnwrapValue()
                .First()
                .UnwrapValue();

            // Missing images count as an empty list, and images tied to a variant are left out.
            // Sorting descending on the bool puts true first, so orders 2 (primary), 1 and 0 come
            // back as 2, 0, 1.
            return (product.ProductImages ?? [])
                .Where(it => !it.ProductVariantId.HasValue)
                .OrderByDescending(it => it.IsPrimary)
                .ThenBy(it => it.Order)
                .Select(it =>
                    new ProductPicture(it.Id, it.MediaItemId, it.IsPrimary, it.Order)
                )
                .ToList();
        });

    public async System.Threading.Tasks.Task AddAsync(
        int productId,
        string fileName,
        string? contentType,
        byte[] content)
    {
        // The list is read before the upload, so the new order and primary flag reflect only the
        // pictures that existed before this add.
        var existing = await ListAsync(productId);

        var mediaItemId = await access.Session.CallAsync(async clients =>
        {
            // The stream is disposed when the lambda ends, after the upload call has been awaited.
            using var stream = new MemoryStream(content);
            return (await clients
                    .Resolve<Qualara.Media.Web.ServiceClients.IMediaItemApiServiceAsyncClient>()
                    .CreateMediaItemAndUploadAsync(
                        new Qualara.Media.Web.ServiceClients.CreateMediaItemAndUploadCommand
                        {
                            FileName = fileName,
                            MediaItemName = Path.GetFileNameWithoutExtension(fileName),
                            MediaType = string.IsNullOrWhiteSpace(contentType)
                                ? "image/jpeg"
                                : contentType,
                            FileRepresentation = stream
                        }))
                .UnwrapValue();
        });

        await UpdateAsync(
            productId,
            new AddProductImageModelUpdate
            {
                MediaItemId = mediaItemId,
                Order = existing.Count is 0 ? 0 : existing.Max(it => it.Order) + 1,
                IsPrimary = existing.Count is 0 ? true : null
            }
        );
    }

    public System.Threading.Tasks.Task RemoveAsync(int productId, int productImageId) =>
        UpdateAsync(
            productId,
            new RemoveProductImageModelUpdate { ProductImageId = productImageId }
        );

    public System.Threading.Tasks.Task MakePrimaryAsync(int productId, int productImageId) =>
        UpdateAsync(
            productId,
            new ChangeProductImageModelUpdate
            {
                ProductImageId = productImageId,
                IsPrimary = true
            }
        );

    /// <summary>
    /// Wraps one model update in an update command for the given product and unwraps the result.
    /// </summary>
    private async System.Threading.Tasks.Task UpdateAsync(
        int productId,
        Qualara.Core.Contract.Api.Commands.IModelUpdateContract<ProductUpdateModel> update) =>
        await access.Session.CallAsync(async clients =>
            (await clients
                    .Resolve<IProductApiServiceAsyncClient>()
                    .UpdateProductAsync(
                        new UpdateProductCommand
                        {
                            EntityId = productId,
                            ModelUpdates = [update]
                        }))
                .UnwrapValue()
        );
}

public sealed record StockReservation(
    bool IsOrdered,
    string? Store,
    string Source,
    DateTimeOffset? Date,
    DateTimeOffset? Changed,
    decimal Quantity,
    DateTimeOffset? ExpectedDelivery);
