/*
 * Reads, adds, retypes and deletes file attachments on remote sales orders, sales order quotes and
 * purchase invoices, and fetches the bytes of a stored file. Each public method runs its service
 * calls inside a lambda given to access.Session.CallAsync, together with the method's own name.
 * The class holds no state besides the injected access. The list methods map the remote attachment
 * contracts into OrderAttachment records, newest first. Adding a file takes two calls in order: it
 * uploads the file as a media item, then creates the attachment that points at the returned media
 * item id. ContentAsync later fetches a file's bytes by that same id.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Financial.Web.ServiceClients;
using Qualara.Media.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.Store.Localization;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>
/// One attachment row shared by all three owner kinds. MediaItemId is the key ContentAsync needs to
/// load the bytes. AddedAt is filled from CreatedInfo.ModifiedAt and is null when the service sends
/// no CreatedInfo.
/// </summary>
public sealed record OrderAttachment(int Id,
                                     string Title,
                                     string FileName,
                                     string MimeType,
                                     int MediaItemId,
                                     DateTimeOffset? AddedAt)
{
    /// <summary>Bilag/fakturatype – udfyldes for leverandørfaktura-bilag, nul på de øvrige.</summary>
    public int? TypeId { get; init; }

    /// <summary>
    /// The PDF check is an exact, case-sensitive match, while the image prefix ignores case. So
    /// "image/PNG" is showable, but "Application/PDF" and the empty string used for a missing MIME
    /// type are not.
    /// </summary>
    public bool CanShow => MimeType == "application/pdf"
                        || MimeType.StartsWith("image/", StringComparison.OrdinalIgnoreCase);
}

/// <summary>Salgsordrens bilag (OrderAttachments i Sapera!).</summary>
public sealed class SalesOrderFiles(RegisterAccess access)
{
    /// <summary>
    /// Returns a sales order's attachments, newest first.
    /// </summary>
    public async Task<IReadOnlyList<OrderAttachment>> AttachmentsAsync(int salesOrderId) =>
        await access.Session.CallAsync(async clients =>
        {
            // UnwrapValue pulls the payload out of the service response.
            var all = (await clients.Resolve<ISalesOrderAttachmentApiServiceAsyncClient>()
                .GetAllSalesOrderAttachmentsAsync(new GetAllSalesOrderAttachmentsRequest
                {
                    SalesOrderId = salesOrderId
                })).UnwrapValue();

            // A blank or whitespace-only Title falls back to FileName, so a title of "  " on
            // "scan.pdf" shows as "scan.pdf". A null MIME type becomes "" so that CanShow can call
            // StartsWith. Sorting descending on the nullable AddedAt puts undated attachments
            // last, because the default comparer ranks null below every value.
            return all.Select(it => new OrderAttachment(it.Id,
                                                        string.IsNullOrWhiteSpace(it.Title) ? it.FileName : it.Title!,
                                                        it.FileName,
                                                        it.MimeType ?? "",
                                                        it.MediaItemId,
                                                        it.CreatedInfo?.ModifiedAt))
                      .OrderByDescending(it => it.AddedAt)
                      .ToList();
        }, nameof(AttachmentsAsync));

    /// <summary>Filindholdet som byte-array til visning/download.</summary>
    public async Task<byte[]> ContentAsync(int mediaItemId) =>
        await access.Session.CallAsync(async clients =>
        {
            // Both buffer and file are disposed when the lambda ends, after ToArray has already
            // copied the bytes out.
            using var buffer = new MemoryStream();
            using var file = (await clients.Resolve<IMediaItemApiServiceAsyncClient>()
                .GetMediaItemStreamAsync(new GetMediaItemStreamRequest { Id = mediaItemId })).UnwrapValue();
            // Reads the whole remote stream into memory, so the result is as large as the file.
            await file.Stream.CopyToAsync(buffer);
            return buffer.ToArray();
        }, nameof(ContentAsync));

    /// <summary>Vedhæfter en fil til salgsordren.</summary>
    public async Task AddAttachmentAsync(int salesOrderId, string fileName, string? contentType, byte[] content) =>
        await access.Session.CallAsync(async clients =>
        {
            // This MemoryStream wraps the caller's array as its backing store, with no copy, and
            // it stays open until both service calls below have finished.
            using var stream = new MemoryStream(content);
            // A null, empty or whitespace content type is sent as "application/octet-stream". The
            // same value is used for the media item and for the attachment's MimeType.
            var type = string.IsNullOrWhiteSpace(contentType) ? "application/octet-stream" : contentType!;
            // Step one uploads the bytes and returns the new media item id. The attachment in step
            // two cannot be created without that id. The media item name and the attachment title
            // both drop the extension, so "faktura.pdf" becomes "faktura".
            var mediaItemId = (await clients.Resolve<IMediaItemApiServiceAsyncClient>()
                .CreateMediaItemAndUploadAsync(new CreateMediaItemAndUploadCommand
                {
                    FileName = fileName,
                    MediaItemName = Path.GetFileNameWithoutExtension(fileName),
                    MediaType = type,
                    FileRepresentation = stream
                })).UnwrapValue();

            // The value returned here is discarded by AddAttachmentAsync, which returns a plain
            // Task.
            return (await clients.Resolve<ISalesOrderAttachmentApiServiceAsyncClient>()
                .CreateSalesOrderAttachmentAsync(new CreateSalesOrderAttachmentCommand
                {
                    OwnerId = salesOrderId,
                    MediaItemId = mediaItemId,
                    FileName = fileName,
                    Title = Path.GetFileNameWithoutExtension(fileName),
                    MimeType = Optional.ToOptional(type)
                })).UnwrapValue();
        }, nameof(AddAttachmentAsync));

    /// <summary>Leverandørfakturaens bilag (PurchaseInvoiceAttachments i Sapera!), med typen
    /// (FinancialAttachmentTypeId) som modellen bærer.</summary>
    public async Task<IReadOnlyList<OrderAttachment>> PurchaseInvoiceAttachmentsAsync(int purchaseInvoiceId) =>
        await access.Session.CallAsync(async clients =>
        {
            // Same mapping as for sales orders, but here the list sits in the response's Entities.
            var response = await clients.Resolve<IPurchaseInvoiceAttachmentApiServiceAsyncClient>()
                .GetPurchaseInvoiceAttachmentsAsync(new GetPurchaseInvoiceAttachmentsRequest
                {
                    PurchaseInvoiceId = purchaseInvoiceId
                });
            var attachments = response.UnwrapValue().Entities;

            // The only place that sets TypeId, which is copied from FinancialAttachmentTypeId.
            // Records from the other list methods keep TypeId null.
            return attachments.Select(it => new OrderAttachment(it.Id,
                                                                string.IsNullOrWhiteSpace(it.Title) ? it.FileName : it.Title!,
                                                                it.FileName,
                                                                it.MimeType ?? "",
                                                                it.MediaItemId,
                                                                it.CreatedInfo?.ModifiedAt)
                                      {
                                          TypeId = it.FinancialAttachmentTypeId
                                      })
                      .OrderByDescending(it => it.AddedAt)
                      .ToList();
        }, nameof(PurchaseInvoiceAttachmentsAsync));

    /// <summary>De gyldige fakturatyper (FinancialAttachmentTypes); visningsnavnet med
    /// systemnavnet som fallback.</summary>
    public async Task<IReadOnlyList<(int Id, string Name)>> AttachmentTypesAsync() =>
        await access.Session.CallAsync(async clients =>
        {
            // Loads every attachment type for use as choices with
            // SetPurchaseInvoiceAttachmentTypeAsync.
            var types = (await clients.Resolve<IFinancialAttachmentTypeApiServiceAsyncClient>()
                .GetFinancialAttachmentTypesAsync(new GetFinancialAttachmentTypesRequest()))
                .UnwrapValue();

            // The name is DisplayName, or SystemName when DisplayName is blank. Sorting uses the
            // current culture, ignoring case, so the order can differ between UI cultures.
            return types.Select(it => (it.Id,
                                       Name: string.IsNullOrWhiteSpace(it.DisplayName)
                                           ? it.SystemName
                                           : it.DisplayName!))
                        .OrderBy(it => it.Name, StringComparer.CurrentCultureIgnoreCase)
                        .ToList();
        }, nameof(AttachmentTypesAsync));

    /// <summary>Sætter eller fjerner typen på et leverandørfaktura-bilag.</summary>
    public async Task SetPurchaseInvoiceAttachmentTypeAsync(int attachmentId, int? typeId) =>
        await access.Session.CallAsync(async clients =>
        {
            // Sends a single change update for the attachment. The result is discarded, since the
            // method returns a plain Task.
            var response = await clients.Resolve<IPurchaseInvoiceAttachmentApiServiceAsyncClient>()
                .UpdatePurchaseInvoiceAttachmentAsync(new UpdatePurchaseInvoiceAttachmentCommand
                {
                    EntityId = attachmentId,
                    ModelUpdates = new List<IModelUpdateContract<PurchaseInvoiceAttachment>>
                    {
                        new ChangePurchaseInvoiceAttachmentModelUpdate
                        {
                            // Value carries typeId as given: a number sets the type, and null
                            // clears it.
                            AttachmentTypeId = new()
                            {
                                Value = typeId
                            }
                        }
                    }
                });

            return response.UnwrapValue();
        }, nameof(SetPurchaseInvoiceAttachmentTypeAsync));

    /// <summary>Vedhæfter en fil til leverandørfakturaen.</summary>
    public async Task AddPurchaseInvoiceAttachmentAsync(int purchaseInvoiceId, string fileName, string? contentType, byte[] content) =>
        await access.Session.CallAsync(async clients =>
        {
            // Same two-step upload as AddAttachmentAsync, but the attachment is created on the
            // purchase invoice.
            using var stream = new MemoryStream(content);
            var type = string.IsNullOrWhiteSpace(contentType) ? "application/octet-stream" : contentType!;
            var mediaItemId = (await clients.Resolve<IMediaItemApiServiceAsyncClient>()
                .CreateMediaItemAndUploadAsync(new CreateMediaItemAndUploadCommand
                {
                    FileName = fileName,
                    MediaItemName = Path.GetFileNameWithoutExtension(fileName),
                    MediaType = type,
                    FileRepresentation = stream
                })).UnwrapValue();

            // OwnerId is the purchase invoice id, and MediaItemId links to the upload made just
            // above.
            return (await clients.Resolve<IPurchaseInvoiceAttachmentApiServiceAsyncClient>()
                .CreatePurchaseInvoiceAttachmentAsync(new CreatePurchaseInvoiceAttachmentCommand
                {
                    OwnerId = purchaseInvoiceId,
                    MediaItemId = mediaItemId,
                    FileName = fileName,
                    Title = Path.GetFileNameWithoutExtension(fileName),
                    MimeType = Optional.ToOptional(type)
                })).UnwrapValue();
        }, nameof(AddPurchaseInvoiceAttachmentAsync));

    /// <summary>Sletter et leverandørfaktura-bilag i Sapera.</summary>
    public async Task DeletePurchaseInvoiceAttachmentAsync(int attachmentId) =>
        await access.Session.CallAsync(async clients =>
        {
            // The service answers with a result code rather than a boolean.
            var result = (await clients.Resolve<IPurchaseInvoiceAttachmentApiServiceAsyncClient>()
                .DeletePurchaseInvoiceAttachmentAsync(new DeletePurchaseInvoiceAttachmentCommand
                {
                    PurchaseInvoiceAttachmentId = attachmentId
                })).UnwrapValue();

            // Any code other than Success becomes an InvalidOperationException with a localized
            // message, so callers see a refused delete as an exception.
            if (result != Core.Contract.Api.Response.Result.DeleteResultCode.Success)
                throw new InvalidOperationException(Texts.L("Sapera ville ikke slette filen."));

            // Gives the lambda a value to return. The caller receives only the completed Task.
            return true;
        }, nameof(DeletePurchaseInvoiceAttachmentAsync));

    /// <summary>Et salgsordretilbuds bilag (SalesOrderQuoteAttachments i Sapera!).</summary>
    public async Task<IReadOnlyList<OrderAttachment>> QuoteAttachmentsAsync(int quoteId) =>
        await access.Session.CallAsync(async clients =>
        {
            // Quote attachments arrive in the response's Attachments property.
            var response = await clients.Resolve<ISalesOrderQuoteAttachmentApiServiceAsyncClient>()
                .GetSalesOrderQuoteAttachmentsAsync(new GetSalesOrderQuoteAttachmentsRequest
                {
                    SalesOrderQuoteId = quoteId
                });
            // A null Attachments collection is treated as empty, so a quote without files yields
            // an empty list.
            var attachments = response.UnwrapValue().Attachments ?? [];

            // Same title fallback, empty-MIME default and newest-first ordering as the other list
            // methods.
            return attachments.Select(it => new OrderAttachment(it.Id,
                                                                string.IsNullOrWhiteSpace(it.Title) ? it.FileName : it.Title!,
                                                                it.FileName,
                                                                it.MimeType ?? "",
                                                                it.MediaItemId,
                                                                it.CreatedInfo?.ModifiedAt))
                      .OrderByDescending(it => it.AddedAt)
                      .ToList();
        }, nameof(QuoteAttachmentsAsync));

    /// <summary>Vedhæfter en fil til salgsordretilbuddet.</summary>
    public async Task AddQuoteAttachmentAsync(int quoteId, string fileName, string? contentType, byte[] content) =>
        await access.Session.CallAsync(async clients =>
        {
            // Same two-step upload as AddAttachmentAsync, but the attachment is created on the
            // quote.
            using var stream = new MemoryStream(content);
            var type = string.IsNullOrWhiteSpace(contentType) ? "application/octet-stream" : contentType!;
            // The upload must succeed first, because its media item id is required by the quote
            // attachment below.
            var mediaItemId = (await clients.Resolve<IMediaItemApiServiceAsyncClient>()
                .CreateMediaItemAndUploadAsync(new CreateMediaItemAndUploadCommand
                {
                    FileName = fileName,
                    MediaItemName = Path.GetFileNameWithoutExtension(fileName),
                    MediaType = type,
                    FileRepresentation = stream
                })).UnwrapValue();

            // Unlike the other two create commands, this one sets ModelUpdates explicitly to an
            // empty collection.
            return (await clients.Resolve<ISalesOrderQuoteAttachmentApiServiceAsyncClient>()
                .CreateSalesOrderQuoteAttachmentAsync(new CreateSalesOrderQuoteAttachmentCommand
                {
                    OwnerId = quoteId,
                    MediaItemId = mediaItemId,
                    FileName = fileName,
                    Title = Path.GetFileNameWithoutExtension(fileName),
                    MimeType = Optional.ToOptional(type),
                    ModelUpdates = []
                })).UnwrapValue();
        }, nameof(AddQuoteAttachmentAsync));

    /// <summary>Sletter et salgsordretilbud-bilag i Sapera.</summary>
    public async Task DeleteQuoteAttachmentAsync(int attachmentId) =>
        await access.Session.CallAsync(async clients =>
        {
            // Deletes a quote attachment by its attachment id, not by its media item id.
            var result = (await clients.Resolve<ISalesOrderQuoteAttachmentApiServiceAsyncClient>()
                .DeleteSalesOrderQuoteAttachmentAsync(new DeleteSalesOrderQuoteAttachmentCommand
                {
                    SalesOrderQuoteAttachmentId = attachmentId
                })).UnwrapValue();

            // A non-Success code throws with the same localized message used by the other delete
            // methods.
            if (result != Core.Contract.Api.Response.Result.DeleteResultCode.Success)
                throw new InvalidOperationException(Texts.L("Sapera ville ikke slette filen."));

            return true;
        }, nameof(DeleteQuoteAttachmentAsync));

    /// <summary>Sletter et bilag i Sapera (DeleteSalesOrderAttachmentCommand).</summary>
    public async Task DeleteAttachmentAsync(int attachmentId) =>
        await access.Session.CallAsync(async clients =>
        {
            // Deletes a sales order attachment by its attachment id.
            var result = (await clients.Resolve<ISalesOrderAttachmentApiServiceAsyncClient>()
                .DeleteSalesOrderAttachmentAsync(new DeleteSalesOrderAttachmentCommand
                {
                    SalesOrderAttachmentId = attachmentId
                })).UnwrapValue();

            // Any result other than Success is raised as an InvalidOperationException.
            if (result != Core.Contract.Api.Response.Result.DeleteResultCode.Success)
                throw new InvalidOperationException(Texts.L("Sapera ville ikke slette filen."));

            // The returned value is not passed to the caller of DeleteAttachmentAsync.
            return true;
        }, nameof(DeleteAttachmentAsync));
}
