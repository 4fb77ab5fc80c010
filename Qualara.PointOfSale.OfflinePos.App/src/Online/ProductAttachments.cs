using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Api.Streams;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.Media.Web.ServiceClients;

using static Qualara.PointOfSale.OfflinePos.Store.Localization.Texts;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>One document lying in the product's inventory — the file, its title and when it was added.</summary>
public sealed record ProductAttachment(
    int Id,
    string Title,
    string FileName,
    string MimeType,
    int MediaItemId,
    string? DocumentType,
    DateTimeOffset? AddedAt)
{
    /// <summary>What the counter can open in a viewer rather than only as a file to be downloaded.</summary>
    public bool CanShow => MimeType == "application/pdf" || MimeType.StartsWith("image/", StringComparison.OrdinalIgnoreCase);
}

/// <summary>The document types the server offers, chosen at attachment time.</summary>
public sealed record ProductDocumentType(int Id, string Name);

/// <summary>
/// Documents attached in inventory to a product or to one of its instances — listed, opened,
/// added and deleted.
/// </summary>
public sealed class ProductAttachments(RegisterAccess access)
{
    /// <summary>Everything attached to the product, or to the given instance of it.</summary>
    public Task<IReadOnlyList<ProductAttachment>> ListAsync(int productId, int? instanceId = null) => access.Session.CallAsync<IReadOnlyList<ProductAttachment>>(async clients =>
    {
        var service = clients.Resolve<IInventoryAttachmentApiServiceAsyncClient>();
        // An instance's attachments replace the product's; the two lists are never merged.
        IEnumerable<InventoryAttachment> items = instanceId is { } instance
            ? (await service.GetInventoryAttachmentsByProductInstanceAsync(new() { ProductInstanceId = instance })).UnwrapValue()
            : (await service.GetInventoryAttachmentsByProductAsync(new() { ProductId = productId })).UnwrapValue();
        // Attachments without a title use their file name, and the list is sorted by that shown
        // title.
        return items
            .Select(it => new ProductAttachment(
                it.Id,
                string.IsNullOrWhiteSpace(it.Title) ? it.FileName : it.Title,
                it.FileName,
                it.MimeType ?? "",
                it.MediaItemId,
                it.DocumentType?.DisplayName,
                it.CreatedInfo?.ModifiedAt))
            .OrderBy(it => it.Title, StringComparer.CurrentCultureIgnoreCase)
            .ToList();
    });

    /// <summary>The document types in the back office — what the attachment says the file is.</summary>
    public Task<IReadOnlyList<ProductDocumentType>> DocumentTypesAsync() => access.Session.CallAsync<IReadOnlyList<ProductDocumentType>>(async clients =>
        ((await clients.Resolve<IInventoryDocumentTypeApiServiceAsyncClient>().GetInventoryDocumentTypesAsync(new())).UnwrapValue())
        .Select(it => new ProductDocumentType(it.Id, string.IsNullOrWhiteSpace(it.DisplayName) ? it.SystemName : it.DisplayName))
        .ToList());

    /// <summary>The file itself — from the media library, where the bytes live.</summary>
    public Task<byte[]> ContentAsync(int mediaItemId) => access.Session.CallAsync(async clients =>
    {
        // The whole file is read into memory before it is returned.
        using var buffer = new MemoryStream();
        using var file = (await clients.Resolve<IMediaItemApiServiceAsyncClient>()
            .GetMediaItemStreamAsync(new() { Id = mediaItemId })).UnwrapValue();
        await file.Stream.CopyToAsync(buffer);
        return buffer.ToArray();
    });

    /// <summary>Puts a file into the product's inventory — uploaded first, then attached under its document type.</summary>
    public Task AddAsync(int productId, int documentTypeId, string fileName, string? contentType, byte[] content,
        int? instanceId = null) => access.Session.CallAsync(async clients =>
    {
        using var stream = new MemoryStream(content);
        // Content without a stated type is stored as a plain byte stream, and the same type goes
        // on both the media item and the attachment.
        var type = string.IsNullOrWhiteSpace(contentType) ? "application/octet-stream" : contentType;
        // The file must exist in the media library first, because the attachment only refers to it
        // by id. If attaching then fails, the uploaded media item stays behind.
        var mediaItemId = (await clients.Resolve<IMediaItemApiServiceAsyncClient>().CreateMediaItemAndUploadAsync(new()
        {
            FileName = fileName,
            MediaItemName = Path.GetFileNameWithoutExtension(fileName),
            MediaType = type,
            FileRepresentation = stream,
        })).UnwrapValue();
        return (await clients.Resolve<IInventoryAttachmentApiServiceAsyncClient>().CreateInventoryAttachmentAsync(new()
        {
            // Attached to the instance when one is given, otherwise to the product.
            OwnerId = instanceId ?? productId,
            OwnerKind = instanceId is null ? InventoryAttachmentOwnerKind.Product : InventoryAttachmentOwnerKind.ProductInstance,
            DocumentTypeId = documentTypeId,
            MediaItemId = mediaItemId,
            FileName = fileName,
            Title = Path.GetFileNameWithoutExtension(fileName),
            MimeType = type.ToOptional(),
        })).UnwrapValue();
    });

    public async Task DeleteAsync(int attachmentId)
    {
        var result = await access.Session.CallAsync(async clients =>
            (await clients.Resolve<IInventoryAttachmentApiServiceAsyncClient>()
                .DeleteInventoryAttachmentAsync(new() { InventoryAttachmentId = attachmentId })).UnwrapValue());
        // Any answer other than Deleted counts as failure and is shown to the user as an error.
        if (result != DeleteResultCode.Success)
            throw new InvalidOperationException(L("Sapera ville ikke slette filen."));
    }
}
