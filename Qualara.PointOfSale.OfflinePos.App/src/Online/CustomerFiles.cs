/*
 * Reads and changes a customer's file attachments through remote actor and media services. Each
 * method runs its calls inside access.Session.CallAsync, which hands over a client container, and
 * passes its own name along. Listing returns only attachment metadata; the file bytes come
 * separately through ContentAsync, looked up by media item id. Adding uploads the bytes as a media
 * item first and then creates an attachment that points at that item, while deleting calls only
 * the attachment delete.
 */
using Qualara.Actors.Web.ServiceClients;
using Qualara.Core.Container;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.App;
using Qualara.Media.Web.ServiceClients;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

public sealed class CustomerFiles(RegisterAccess access)
{
    private readonly RegisterAccess access = access;

    public async Task<IReadOnlyList<CustomerAttachment>> ListAsync(int actorId) =>
        await access.Session.CallAsync(async (IAppContainer clients) =>
        {
            // The request filters by a list of actor ids, so the single id is wrapped as a
            // one-element optional list.
            var actorIds = Optional.ToOptional<IReadOnlyList<int>>([actorId]);
            // Only the first page is requested, so at most MaxFiles entries come back and the
            // newest-first sort applies to that page alone.
            var page = (await clients.Resolve<IActorAttachmentApiServiceAsyncClient>().GetActorAttachmentPageAsync(
            new GetActorAttachmentPageRequest
            {
                Offset = 0,
                Count = MaxFiles,
                ActorIds = actorIds
            })).UnwrapValue();

            // A blank title falls back to the file name, and a null MIME type becomes empty so
            // CanShow is false. Entries without a timestamp sort after dated ones.
            return page.Entries.Select(it => new CustomerAttachment(
                it.Id,
                string.IsNullOrWhiteSpace(it.Title) ? it.FileName : it.Title,
                it.FileName,
                it.MimeType ?? "",
                it.MediaItemId,
                it.AttachmentType?.DisplayName,
                it.CreatedInfo?.ModifiedAt))
                .OrderByDescending(it => it.AddedAt)
                .ToList();
        }, nameof(ListAsync));

    public async Task<IReadOnlyList<CustomerAttachmentType>> TypesAsync() =>
        await access.Session.CallAsync(async (IAppContainer clients) =>
            ((await clients.Resolve<IActorAttachmentTypeApiServiceAsyncClient>()
                .GetActorAttachmentTypesAsync(new GetActorAttachmentTypesRequest())).UnwrapValue())
                .Select(it => new CustomerAttachmentType(
                    it.Id,
                    string.IsNullOrWhiteSpace(it.DisplayName) ? it.SystemName : it.DisplayName))
                .ToList(), nameof(TypesAsync));

    public async Task<byte[]> ContentAsync(int mediaItemId) =>
        await access.Session.CallAsync(async (IAppContainer clients) =>
        {
            // The whole media stream is copied into memory. The response is disposed before the
            // buffer because using declarations unwind in reverse order.
            using var buffer = new System.IO.MemoryStream();
            using var file = (await clients.Resolve<IMediaItemApiServiceAsyncClient>().GetMediaItemStreamAsync(
                new GetMediaItemStreamRequest { Id = mediaItemId })).UnwrapValue();

            await file.Stream.CopyToAsync(buffer);
            return buffer.ToArray();
        }, nameof(ContentAsync));

    public async Task AddAsync(int actorId, int typeId, string fileName, string contentType, byte[] content) =>
        await access.Session.CallAsync(async (IAppContainer clients) =>
        {
            using var stream = new System.IO.MemoryStream(content);

            // A blank content type is sent as generic binary data.
            string mediaType = string.IsNullOrWhiteSpace(contentType) ? "application/octet-stream" : contentType;

            // The media item must exist before the attachment, which stores its id. The name drops
            // the extension, so "scan.pdf" becomes "scan".
            int mediaItemId = (await clients.Resolve<IMediaItemApiServiceAsyncClient>().CreateMediaItemAndUploadAsync(
                new CreateMediaItemAndUploadCommand
                {
                    FileName = fileName,
                    MediaItemName = System.IO.Path.GetFileNameWithoutExtension(fileName),
                    MediaType = mediaType,
                    FileRepresentation = stream
                })).UnwrapValue();

            return (await clients.Resolve<IActorAttachmentApiServiceAsyncClient>().CreateActorAttachmentAsync(
                new CreateActorAttachmentCommand
                {
                    ActorId = actorId,
                    AttachmentTypeId = typeId,
                    MediaItemId = mediaItemId,
                    FileName = fileName,
                    Title = System.IO.Path.GetFileNameWithoutExtension(fileName),
                    MimeType = Optional.ToOptional<string>(mediaType)
                })).UnwrapValue();
        }, nameof(AddAsync));

    public async Task DeleteAsync(int attachmentId) =>
        await access.Session.CallAsync(async (IAppContainer clients) =>
        {
            // Any result code other than Success becomes an InvalidOperationException with a
            // localized message. The true value is only the lambda's result.
            if ((await clients.Resolve<IActorAttachmentApiServiceAsyncClient>().DeleteActorAttachmentAsync(
                new DeleteActorAttachmentCommand { ActorAttachmentId = attachmentId })).UnwrapValue()
                != Qualara.Core.Contract.Api.Response.Result.DeleteResultCode.Success)
                    throw new System.InvalidOperationException(
                        Qualara.PointOfSale.OfflinePos.Store.Localization.Texts.L("Sapera ville ikke slette filen."));

            return true;
        }, nameof(DeleteAsync));

    /// <summary>
    /// Page size used by ListAsync.
    /// </summary>
    private const int MaxFiles = 100;
}
