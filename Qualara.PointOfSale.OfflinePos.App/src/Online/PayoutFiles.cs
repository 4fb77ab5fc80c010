/*
 * Handles a payout's attachments through the outgoing expense attachment API, behind IOwnerFiles.
 * File bytes are not read here but through InvoiceFiles by media item id. Adding a file takes two
 * calls: upload a media item, then create an attachment that points to it.
 */
namespace Qualara.PointOfSale.OfflinePos.App.Online;

using Qualara.Core.Contract.Api;

using Qualara.PointOfSale.OfflinePos.Store.Localization;

/// <summary>The payout's own Sapera files, next to the invoice files on the purchases.</summary>
public sealed class PayoutFiles(RegisterAccess access, InvoiceFiles media) : IOwnerFiles
{
    private RegisterAccess access = access;
    private InvoiceFiles invoiceFiles = media;

    public async Task<IReadOnlyList<InvoiceAttachmentItem>> AttachmentsAsync(int ownerId)
    {
        return await access.Session.CallAsync(async clients =>
        {
            // Only the first 100 attachments of the payout are requested.
            IList<Qualara.PointOfSale.Web.ServiceClients.OutgoingExpenseAttachment> page = (await clients.Resolve<Qualara.PointOfSale.Web.ServiceClients.IOutgoingExpenseAttachmentApiServiceAsyncClient>().GetOutgoingExpenseAttachmentPageAsync(new()
            {
                Offset = 0,
                Count = 100,
                OutgoingExpenseIds = new List<int> { ownerId }.ToOptional<IList<int>>()
            })).UnwrapValue().Entries;
            // A blank title falls back to the file name. The added time is taken from ModifiedAt.
            // Sorting is newest first, and entries with no time end up last.
            return page.Select(it => new InvoiceAttachmentItem(
                it.Id,
                string.IsNullOrWhiteSpace(it.Title) ? it.FileName : it.Title,
                it.FileName,
                it.MimeType ?? "",
                it.MediaItemId,
                it.CreatedInfo?.ModifiedAt,
                false))
                .OrderByDescending(it => it.AddedAt)
                .ToList();
        });
    }

    /// <summary>
    /// Content is looked up by media item id, so the attachment id does not work here.
    /// </summary>
    public Task<byte[]> ContentAsync(int mediaItemId) => invoiceFiles.ContentAsync(mediaItemId);

    public async Task AddAsync(int ownerId, string fileName, string contentType, byte[] content)
    {
        await access.Session.CallAsync(async clients =>
        {
            using MemoryStream stream = new(content);
            // A blank content type becomes application/octet-stream. The same value is sent for
            // the media item and for the attachment.
            string type = string.IsNullOrWhiteSpace(contentType) ? "application/octet-stream" : contentType;
            // The upload must finish first, because the attachment needs the media item id it
            // returns.
            int media = (await clients.Resolve<Qualara.Media.Web.ServiceClients.IMediaItemApiServiceAsyncClient>().CreateMediaItemAndUploadAsync(new()
            {
                FileName = fileName,
                MediaItemName = Path.GetFileNameWithoutExtension(fileName),
                MediaType = type,
                FileRepresentation = stream
            })).UnwrapValue();
            return (await clients.Resolve<Qualara.PointOfSale.Web.ServiceClients.IOutgoingExpenseAttachmentApiServiceAsyncClient>().CreateOutgoingExpenseAttachmentAsync(new()
            {
                OutgoingExpenseId = ownerId,
                MediaItemId = media,
                FileName = fileName,
                Title = Path.GetFileNameWithoutExtension(fileName),
                MimeType = type.ToOptional()
            })).UnwrapValue();
        });
    }

    public async Task DeleteAsync(int attachmentId)
    {
        await access.Session.CallAsync(async clients =>
        {
            Qualara.Core.Contract.Api.Response.Result.DeleteResultCode code =
                (await clients.Resolve<Qualara.PointOfSale.Web.ServiceClients.IOutgoingExpenseAttachmentApiServiceAsyncClient>().DeleteOutgoingExpenseAttachmentAsync(new()
                {
                    AttachmentId = attachmentId
                })).UnwrapValue();
            // Any result other than Success, including not found, counts as a failure.
            if (code != Qualara.Core.Contract.Api.Response.Result.DeleteResultCode.Success)
            {
                throw new InvalidOperationException(Texts.L("Sapera ville ikke slette filen."));
            }

            // The value only completes the lambda and is discarded by AddAsync's await.
            return true;
        });
    }
}
