/*
 * Wraps the invoice-attachment and media-item service clients behind four calls the register UI
 * makes with plain IDs and bytes. Each method runs its work as one lambda through
 * access.Session.CallAsync. The lambda resolves the needed client from the container it is given
 * and unwraps every service result before using it. Listing maps service entities to
 * InvoiceAttachmentItem records, reading copies a media item's stream into a byte array, adding
 * uploads a media item and then links it to the invoice, and deleting turns any non-success code
 * into an exception.
 */
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Api.Streams;
using Qualara.Core.Contract.App;
using Qualara.Core.Container;
using Qualara.Financial.Web.ServiceClients;
using Qualara.Media.Web.ServiceClients;
using Qualara.PointOfSale.Kernel;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>
/// En vedhaeftning paa en faktura, med de felter UI'et skal bruge. Den valgfri dato er
/// allerede en <see cref="DateTimeOffset"/>, og MediaItemId er allerede et <see cref="int"/>.
/// </summary>
public sealed record InvoiceAttachmentItem(
    int Id, string Title, string FileName, string MimeType,
    int MediaItemId, DateTimeOffset? AddedAt, bool IsNotRemovable)
{
    // PDF'er og billeder kan vises direkte.
    public bool CanShow =>
        MimeType == "application/pdf" || MimeType.StartsWith("image/", StringComparison.OrdinalIgnoreCase);
}

/// <summary>
/// Alt Kassemaskine-siden skal til med vedhaeftningerne — og intet mere. UI'et rammer aldrig
/// den genererede Financial/Media-klient direkte; det siger kun hvilken faktura.
/// </summary>
public sealed class InvoiceFiles : IOwnerFiles
{
    /// <summary>
    /// Only the session is used, and every call goes through it, so the class keeps no state of its
    /// own between calls.
    /// </summary>
    private readonly RegisterAccess access;

    public InvoiceFiles(RegisterAccess access) => this.access = access;

    public async Task<IReadOnlyList<InvoiceAttachmentItem>> AttachmentsAsync(int invoiceId)
    {
        // Henter kun denne fakturas egne vedhaeftninger fra Sapera, nyeste foerst.
        var response = await access.Session.CallAsync(
            async (IAppContainer clients) =>
            {
                // The entities come from the unwrapped response for this invoice ID only.
                var items = (await clients.Resolve<IInvoiceAttachmentApiServiceAsyncClient>()
                    .GetInvoiceAttachmentsAsync(new GetInvoiceAttachmentsRequest { InvoiceId = invoiceId })).UnwrapValue().Entities;

                // A blank title falls back to the file name. A null MIME type becomes empty so
                // CanShow can still test it. The date comes from CreatedInfo's ModifiedAt, so a
                // null CreatedInfo gives a null date, and because null compares below any date
                // those items sort last.
                return items.Select(it => new InvoiceAttachmentItem(
                    it.Id,
                    string.IsNullOrWhiteSpace(it.Title) ? it.FileName : it.Title,
                    it.FileName,
                    it.MimeType ?? "",
                    it.MediaItemId,
                    it.CreatedInfo?.ModifiedAt,
                    it.IsNotRemovable))
                    .OrderByDescending(it => it.AddedAt)
                    .ToList();
            });
        return response;
    }

    public async Task<byte[]> ContentAsync(int mediaItemId)
    {
        var response = await access.Session.CallAsync(
            async (IAppContainer clients) =>
            {
                // The whole file is buffered in memory. Both usings dispose the buffer and the
                // service stream only after ToArray has copied the bytes out.
                using var buffer = new MemoryStream();
                using var file = (await clients.Resolve<IMediaItemApiServiceAsyncClient>()
                    .GetMediaItemStreamAsync(new GetMediaItemStreamRequest { Id = mediaItemId })).UnwrapValue();
                await file.Stream.CopyToAsync(buffer);

                return buffer.ToArray();
            });
        return response;
    }

    public async Task AddAsync(int invoiceId, string fileName, string contentType, byte[] content)
    {
        // Foerst uploades filen som media-item, derefter knyttes den til fakturaen.
        await access.Session.CallAsync(
            async (IAppContainer clients) =>
            {
                // The stream wraps the caller's byte array and stays open until the lambda ends,
                // after both service calls.
                using var stream = new MemoryStream(content);
                // A blank content type becomes application/octet-stream, and that same value goes
                // to both services.
                var type = string.IsNullOrWhiteSpace(contentType) ? "application/octet-stream" : contentType;

                // The unwrapped result is the new media item's ID, which the attachment call
                // needs, so the upload must come first. The name and title drop the extension, so
                // report.pdf gives report.
                var mediaItemId = (await clients.Resolve<IMediaItemApiServiceAsyncClient>()
                    .CreateMediaItemAndUploadAsync(new CreateMediaItemAndUploadCommand
                    {
                        FileName = fileName,
                        MediaItemName = Path.GetFileNameWithoutExtension(fileName),
                        MediaType = type,
                        FileRepresentation = stream
                    })).UnwrapValue();

                return (await clients.Resolve<IInvoiceAttachmentApiServiceAsyncClient>()
                    .CreateInvoiceAttachmentAsync(new CreateInvoiceAttachmentCommand
                    {
                        OwnerId = invoiceId,
                        MediaItemId = mediaItemId,
                        FileName = fileName,
                        Title = Path.GetFileNameWithoutExtension(fileName),
                        // Financial-klienten modellerer MimeType som Optional<string>.
                        MimeType = Qualara.Core.Contract.Api.Optional.ToOptional<string>(type)
                    })).UnwrapValue();
            });
    }

    public async Task DeleteAsync(int attachmentId)
    {
        await access.Session.CallAsync(
            async (IAppContainer clients) =>
            {
                // Any code other than Success raises the localized InvalidOperationException, not
                // only an outright failure.
                if ((await clients.Resolve<IInvoiceAttachmentApiServiceAsyncClient>()
                    .DeleteInvoiceAttachmentAsync(new DeleteInvoiceAttachmentCommand { InvoiceAttachmentId = attachmentId })).UnwrapValue() != DeleteResultCode.Success)
                    throw new InvalidOperationException(Texts.L("Sapera ville ikke slette filen."));

                // This value exists only because the lambda must return something, and DeleteAsync
                // discards it.
                return true;
            });
    }
}
