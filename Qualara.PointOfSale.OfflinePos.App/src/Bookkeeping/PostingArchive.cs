/*
 * Reads and changes one organisational unit's remote bookkeeping archive, and every remote request
 * goes through the access's session. Each method calls CallAsync with a lambda that resolves a
 * typed service client, sends one request and unwraps the response. The list methods fetch pages
 * of PageSize rows until a short page arrives or MaxListed is reached, then sort the collected
 * rows locally. AppendixAsync builds on EntriesAsync, and the document methods pair media-item
 * storage with appendix attachments. Export and reversal return their outcome as a message, with
 * null meaning success.
 */
using Qualara.Accounting.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.App;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.Store.Localization;

using Qualara.Media.Web.ServiceClients;

namespace Qualara.PointOfSale.OfflinePos.App.Bookkeeping;

/// <summary>
/// Loads the company's posting archive from SAPERA: the stored booking operations and the booked
/// entries of each, so an appendix can be corrected as a whole by being reversed.
/// </summary>
public sealed class PostingArchive
{
    /// <summary>
    /// Supplies both the session that runs every remote call and the organisational unit id that
    /// scopes most requests.
    /// </summary>
    private readonly RegisterAccess access;

    public PostingArchive(RegisterAccess access)
    {
        this.access = access;
    }

    /// <summary>
    /// Caps the offsets the paged loops request. With PageSize 100, the loops ask for at most
    /// offsets 0, 100, 200, 300 and 400, so at most five pages and 500 rows.
    /// </summary>
    public const int MaxListed = 500;
    private const int PageSize = 100;

    /// <summary>Gets the stored booking operations of this organisation unit, most recent first, paged — limited to
    /// the last <see cref="MaxListed"/>.</summary>
    public async Task<IReadOnlyList<BookingRow>> OperationsAsync()
    {
        var rows = new List<BookingRow>();
        // Each pass captures the current offset in the lambda below, so every pass sends its own
        // page request.
        for (var offset = 0; offset < MaxListed; offset += PageSize)
        {
            var page = await access.Session.CallAsync(async clients =>
            {
                var loaded = await clients.Resolve<IBookingOperationApiServiceAsyncClient>()
                    .GetBookingOperationsPageAsync(new GetBookingOperationsPageRequest
                    {
                        Offset = offset,
                        Count = PageSize,
                        OrganizationalUnitId = access.OrganizationalUnitId.ToOptional()
                    });
                return loaded.UnwrapValue();
            })!;
            // A missing amount becomes 0. The business-central flag is set separately from
            // ExportState, which reports only one export outcome.
            rows.AddRange(page.Entries.Select(it => new BookingRow(
                it.Id, it.Number, it.BookedAt, it.Draft?.DisplayValue, it.User?.DisplayValue,
                it.Count, it.Amount ?? 0m, it.AppendixNoMin, it.AppendixNoMax, ExportState(it))
            {
                IsExportedToBusinessCentral = it.ExportedToBCMicrosoftCloudAt is not null
            }));
            // A page shorter than PageSize means the server has no more rows. If the total is an
            // exact multiple of 100 below 500, one extra call returns an empty page and the loop
            // stops there. At 500 or more rows, the offset bound ends the loop.
            if (page.Entries.Count < PageSize) break;
        }
        // The descending sort covers only the rows fetched. Which rows fall within the 500 depends
        // on the order in which the server pages them.
        return rows.OrderByDescending(it => it.BookedAt).ToList();
    }

    /// <summary>Gets the targets this organisation unit exports its bookings to automatically after booking –
    /// e-conomic, Inventio It and Business Central, each by its own setting.</summary>
    public async Task<IReadOnlySet<BookingExportTarget>> ExportTargetsAsync()
    {
        return await access.Session.CallAsync(async clients =>
        {
            // GetValueOrDefault yields null when the unit has no accounting metadata record. Only
            // the export-after-book settings are requested.
            var config = (await clients.Resolve<IAccountingMetadataRecordApiServiceAsyncClient>()
                .GetAccountingMetadataRecordModelByOrganizationalUnitAsync(
                    new GetAccountingMetadataRecordModelByOrganizationalUnitRequest
                    {
                        OrganizationalUnitId = access.OrganizationalUnitId.ToOptional(),
                        PropertiesToLoad = AccountingMetadataRecordModelProperties
                            .ExportAfterBookSettings.ToOptional()
                    })).UnwrapValue().GetValueOrDefault();
            var result = new HashSet<BookingExportTarget>();
            // Comparing with true makes a missing record, a missing setting or a false value all
            // count as not exporting. The three checks are independent, so the set holds between
            // zero and three targets.
            if (config?.ExportDraftEntriesToEconomicAfterBook.Value == true) result.Add(BookingExportTarget.Economic);
            if (config?.ExportDraftEntriesToInventioItAfterBook.Value == true) result.Add(BookingExportTarget.InventioIt);
            if (config?.ExportDraftEntriesToBCMicrosoftCloudAfterBook.Value == true) result.Add(BookingExportTarget.BusinessCentral);
            // The cast makes the lambda return the interface type that the method's task result
            // declares.
            return (IReadOnlySet<BookingExportTarget>)result;
        })!;
    }

    /// <summary>
    /// Re-exports a stored booking operation to a foreign bookkeeping system, also when this register does not
    /// export to it automatically. A failure message, null on success.
    /// </summary>
    public async Task<string?> ExportAsync(int bookingOperationId, BookingExportTarget target)
    {
        return await access.Session.CallAsync(async clients =>
        {
            var api = clients.Resolve<IBookingOperationApiServiceAsyncClient>();
            // Each target maps to its own export command for the same booking operation id. An
            // enum value with no branch throws instead of being silently ignored.
            var result = target switch
            {
                BookingExportTarget.Economic => (await api.ExportBookingOperationEntriesToEconomicAsync(
                    new ExportBookingOperationEntriesToEconomicCommand { BookingOperationId = bookingOperationId })).UnwrapValue().GetValueOrDefault(),
                BookingExportTarget.InventioIt => (await api.ExportBookingOperationEntriesToInventioItAsync(
                    new ExportBookingOperationEntriesToInventioItCommand { BookingOperationId = bookingOperationId })).UnwrapValue().GetValueOrDefault(),
                BookingExportTarget.BusinessCentral => (await api.ExportBookingOperationEntriesToBCMicrosoftCloudAsync(
                    new ExportBookingOperationEntriesToBCMicrosoftCloudCommand { BookingOperationId = bookingOperationId })).UnwrapValue().GetValueOrDefault(),
                _ => throw ExhaustiveMatching.ExhaustiveMatch.Failed(target)
            };
            // The outcome resolves in three steps. A result with IsSuccess true gives null.
            // Otherwise any error messages are joined with single spaces, for example "A" and "B"
            // become "A B". A missing result or an empty error list falls back to a localized
            // message.
            return result is { IsSuccess: true } ? null
                : result?.ErrorMessages is { Count: > 0 } errors ? string.Join(" ", errors)
                : Texts.L("Sapera sendte ikke bogføringen.");
        });
    }

    /// <summary>Gets the booked entries of this organisation unit — all of them, or only those of one booking operation and/or one appendix.</summary>
    public async Task<IReadOnlyList<BookedEntry>> EntriesAsync(int? bookingOperationId = null, int? appendixId = null)
    {
        var rows = new List<BookedEntry>();
        for (var offset = 0; offset < MaxListed; offset += PageSize)
        {
            var page = await access.Session.CallAsync(async clients =>
            {
                var loaded = await clients.Resolve<IBookingOperationApiServiceAsyncClient>()
                    .GetBookingOperationEntriesPageAsync(new GetBookingOperationEntriesPageRequest
                    {
                        Offset = offset,
                        Count = PageSize,
                        BookingOperationId = bookingOperationId?.ToOptional(),
                        AppendixId = appendixId?.ToOptional(),
                        OrganizationalUnitIds = appendixId is null ? new List<int> { access.OrganizationalUnitId }.ToOptional<IList<int>>() : null
                    });
                return loaded.UnwrapValue();
            })!;
            rows.AddRange(page.Entries.Select(Entry));
            if (page.Entries.Count < PageSize) break;
        }
        // Ordering by appendix number and then by id keeps the entries of one appendix together in
        // a stable order.
        return rows.OrderBy(it => it.AppendixNo).ThenBy(it => it.Id).ToList();
    }

    /// <summary>The booked entries assigned to a product instance, optionally narrowed by kind
    /// and/or financial date range.</summary>
    public async Task<IReadOnlyList<BookedEntry>> InstanceEntriesAsync(
        int instanceId, IReadOnlyList<ProductInstanceEntryKind>? kinds = null,
        DateTimeOffset? from = null, DateTimeOffset? to = null)
    {
        var rows = new List<BookedEntry>();
        for (var offset = 0; offset < MaxListed; offset += PageSize)
        {
            var page = await access.Session.CallAsync(async clients =>
            {
                var loaded = await clients.Resolve<IBookingOperationApiServiceAsyncClient>()
                    .GetBookingOperationEntriesPageAsync(new GetBookingOperationEntriesPageRequest
                    {
                        Offset = offset,
                        Count = PageSize,
                        BelongsToProductInstanceIds = new List<int> { instanceId }.ToOptional<IList<int>>(),
                        ProductInstanceEntryKinds = kinds is not null ? kinds.ToList().ToOptional<IList<ProductInstanceEntryKind>>() : null,
                        FinancialDate = (from is null && to is null) ? null
                            : new Qualara.Core.Contract.Api.Range<DateTimeOffset?> { From = from, To = to }.ToOptional()
                    });
                return loaded.UnwrapValue();
            })!;
            rows.AddRange(page.Entries.Select(Entry));
            if (page.Entries.Count < PageSize) break;
        }
        // Chronological by financial date, with the id breaking ties between entries of the same
        // date.
        return rows.OrderBy(it => it.Date).ThenBy(it => it.Id).ToList();
    }

    /// <summary>Returns the most recently entered entries on the selected account.</summary>
    public async Task<IReadOnlyList<PrototypeEntry>> AccountEntriesAsync(int accountId)
    {
        return await access.Session.CallAsync(async clients =>
        {
            // A single request of 50 rows with no paging, so only one page is ever read for the
            // account.
            var page = (await clients.Resolve<IFinancialEntryApiServiceAsyncClient>()
                .GetFinancialEntryPageAsync(new GetFinancialEntryPageRequest
                {
                    Offset = 0,
                    Count = 50,
                    AccountId = accountId.ToOptional(),
                    OrganizationalUnitIds = new List<int> { access.OrganizationalUnitId }.ToOptional<IList<int>>()
                })).UnwrapValue();
            return page.Entries
                .Select(it => it.Entry)
                .OrderByDescending(it => it.FinancialDate)
                .ThenByDescending(it => it.Id)
                .Select(it => new PrototypeEntry(
                    it.FinancialDate,
                    it.AppendixNo,
                    it.Description ?? "",
                    it.Amount,
                    string.IsNullOrWhiteSpace(it.InvoiceIdentifier) ? null : it.InvoiceIdentifier,
                    it.DueDate,
                    it.VatType?.Id,
                    string.IsNullOrWhiteSpace(it.AlternativeAppendixNumber) ? null : it.AlternativeAppendixNumber))
                .ToList();
        })!;
    }

    /// <summary>Resolves an appendix number of this organisation unit to its appendix id, or null when no such
    /// appendix exists.</summary>
    public async Task<int?> AppendixIdAsync(int appendixNo)
    {
        // GetValueOrDefault yields null when the number has no appendix in this unit, and that
        // null passes through as the result.
        var appendix = await access.Session.CallAsync(async clients =>
            (await clients.Resolve<IAppendixApiServiceAsyncClient>()
                .GetAppendixByNumberAsync(new GetAppendixByNumberRequest { AppendixNo = appendixNo, OrganizationalUnitId = access.OrganizationalUnitId.ToOptional() })).UnwrapValue().GetValueOrDefault());
        return appendix?.Id;
    }

    /// <summary>The appendix behind one appendix number: its booked entries together with its not yet booked
    /// draft entries (both read back from SAPERA), or null when the number is unused.</summary>
    public async Task<AppendixDetails?> AppendixAsync(int appendixNo)
    {
        var appendix = await access.Session.CallAsync(async clients =>
            (await clients.Resolve<IAppendixApiServiceAsyncClient>()
                .GetAppendixByNumberAsync(new GetAppendixByNumberRequest { AppendixNo = appendixNo, OrganizationalUnitId = access.OrganizationalUnitId.ToOptional() })).UnwrapValue().GetValueOrDefault());
        // An unused number returns before any entry or draft request is made.
        if (appendix == null) return null;
        // Passing only the appendix id makes EntriesAsync skip its organisational unit filter.
        var booked = await EntriesAsync(appendixId: appendix.Id);
        // Reads one page of up to PageSize drafts, without paging further. IncludeBooked false
        // leaves out drafts that are already booked. The loaded properties supply the account, VAT
        // code and entry kind used in the mapping below.
        var draft = await access.Session.CallAsync(async clients =>
            (await clients.Resolve<IDraftEntryApiServiceAsyncClient>().GetDraftEntriesPageAsync(new GetDraftEntriesPageRequest
            {
                Offset = 0, Count = PageSize, AppendixId = appendix.Id.ToOptional(), IncludeBooked = false.ToOptional(),
                PropertiesToLoad = (DraftEntryPropertiesToLoad.Accounts | DraftEntryPropertiesToLoad.VatType | DraftEntryPropertiesToLoad.EntryType).ToOptional()
            })).UnwrapValue())!;
        // Drafts are shaped as BookedEntry using the appendix's own number and a null booked-at,
        // which marks them as not booked. A missing entry type counts as a financial entry.
        var drafted = draft.Entries.Select(it => new BookedEntry(
            it.Id, appendix.AppendixNo, it.FinancialDate, it.Account?.Number, it.Account?.DisplayName, it.Description ?? "",
            it.Amount, it.VatType?.Code, it.EntryType?.Kind ?? EntryKind.Financial, null)).OrderBy(it => it.Id).ToList();
        // The appendix counts as reversed whenever its reversal carries a timestamp.
        return new AppendixDetails(appendix.Id, appendix.AppendixNo, appendix.Draft?.DisplayName, appendix.DraftId,
            appendix.CreatedInfo?.ModifiedAt, appendix.Reversed?.At != null, booked, drafted);
    }

    /// <summary>
    /// Reverses a whole appendix – SAPERA writes the opposite entries. Null on success, otherwise why it could
    /// not be reversed.
    /// </summary>
    public async Task<string?> ReverseAsync(int appendixNo, int draftId)
    {
        // The command identifies the appendix by its number and also carries the draft id.
        var result = await access.Session.CallAsync(async clients =>
            (await clients.Resolve<IDraftEntryApiServiceAsyncClient>().ReverseAppendixEntriesAsync(
                new ReverseAppendixEntriesCommand { AppendixNumber = appendixNo, DraftId = draftId })).UnwrapValue());
        // Success maps to null, and the two known refusals map to localized messages for the user.
        // Any other result code throws.
        return result.Code switch
        {
            ReverseAppendixEntriesResultCode.Success => null,
            ReverseAppendixEntriesResultCode.AlreadyReversed => Texts.L("Bilaget er allerede tilbageført"),
            ReverseAppendixEntriesResultCode.NothingToReverse => Texts.L("Bilaget har intet at tilbageføre"),
            _ => throw ExhaustiveMatching.ExhaustiveMatch.Failed(result.Code)
        };
    }

    /// <summary>
    /// Lists the documents (kvitteringer, fakturaer, …) attached to an appendix, looked up by its id.
    /// A document without a title is shown by its file name.
    /// </summary>
    public async Task<IReadOnlyList<AppendixDocument>> DocumentsAsync(int appendixId)
    {
        // Kind tells the service to treat the value as an appendix id rather than an appendix
        // number.
        var result = await access.Session.CallAsync(async clients =>
            (await clients.Resolve<IAccountingAppendixAttachmentApiServiceAsyncClient>().GetAccountingAppendixAttachmentsAsync(
                new GetAccountingAppendixAttachmentsRequest { AppendixIdOrNumber = appendixId, Kind = AppendixIdOrNumberKind.AppendixId })).UnwrapValue());
        // A missing attachment list gives an empty result. A blank title falls back to the file
        // name, and a missing MIME type becomes an empty string.
        return (result!.Attachments ?? Array.Empty<AccountingAppendixAttachment>())
            .Select(it => new AppendixDocument(
                it.Id, string.IsNullOrWhiteSpace(it.Title) ? it.FileName : it.Title, it.MediaItemId,
                it.MimeType ?? "", it.CreatedInfo?.ModifiedAt))
            .ToList();
    }

    /// <summary>
    /// Copies the whole media stream into memory and returns it as a byte array. Both streams are
    /// disposed when the lambda ends, so the bytes are complete before the session call returns.
    /// </summary>
    public async Task<byte[]> DocumentContentAsync(int mediaItemId)
    {
        return await access.Session.CallAsync(async clients =>
        {
            var api = clients.Resolve<IMediaItemApiServiceAsyncClient>();
            using var buffer = new MemoryStream();
            using var file = (await api.GetMediaItemStreamAsync(
                new GetMediaItemStreamRequest { Id = mediaItemId })).UnwrapValue();
            await file!.Stream.CopyToAsync(buffer);
            return buffer.ToArray();
        })!;
    }

    /// <summary>
    /// Works in two ordered steps: the content is first uploaded as a media item, and the
    /// attachment is then created referencing the id the upload returned. The attachment cannot be
    /// created without that id.
    /// </summary>
    public async Task AddDocumentAsync(int appendixId, string fileName, string? contentType, byte[] content)
    {
        await access.Session.CallAsync(async clients =>
        {
            var api = clients.Resolve<IMediaItemApiServiceAsyncClient>();
            using var stream = new MemoryStream(content);
            var mediaItemId = (await api.CreateMediaItemAndUploadAsync(new CreateMediaItemAndUploadCommand
            {
                FileName = fileName,
                MediaItemName = Path.GetFileNameWithoutExtension(fileName),
                MediaType = string.IsNullOrWhiteSpace(contentType) ? "application/octet-stream" : contentType,
                FileRepresentation = stream
            })).UnwrapValue();
            return (await clients.Resolve<IAccountingAppendixAttachmentApiServiceAsyncClient>().CreateAccountingAppendixAttachmentAsync(
                new CreateAccountingAppendixAttachmentCommand
                {
                    AppendixId = appendixId,
                    MediaItemId = mediaItemId,
                    FileName = fileName,
                    Title = Path.GetFileNameWithoutExtension(fileName),
                    MimeType = string.IsNullOrWhiteSpace(contentType) ? null : contentType.ToOptional()
                })).UnwrapValue();
        });
    }

    /// <summary>
    /// Maps a booked financial entry into BookedEntry. Account number and name are null when no
    /// account is attached, a missing description becomes empty, and a missing entry type counts as
    /// financial.
    /// </summary>
    private static BookedEntry Entry(FinancialEntry it) => new(
        it.Id, it.AppendixNo, it.FinancialDate, it.FinancialAccount?.Number, it.FinancialAccount?.DisplayName,
        it.Description ?? "", it.Amount, it.VatType?.Code, it.EntryType?.Kind ?? EntryKind.Financial, it.BookedAt);

    /// <summary>What a booking operation's external exports ended in: a failure message, or which foreign system got it.</summary>
    private static string? ExportState(BookingOperationWithTotals it)
    {
        // The ?? chain takes the first non-null error message, in a fixed order across the three
        // export targets.
        var error = it.ExportToEconomicErrorMessage ?? it.ExportToInventioItErrorMessage ?? it.ExportToBCMicrosoftCloudErrorMessage;
        // Any error message wins over every exported timestamp.
        if (!string.IsNullOrEmpty(error)) return Texts.LF("Fejl: {0}", error);
        // Without an error, only the first exported marker found is reported, in this fixed order.
        // An operation exported to several systems therefore shows a single name.
        if (it.ExportedToEconomicAt is not null) return "e-conomic";
        if (it.ExportedToBCMicrosoftCloudAt is not null) return "Business Central";
        return it.ExportedToInventioItAt is not null ? "InventioIt" : null;
    }
}
