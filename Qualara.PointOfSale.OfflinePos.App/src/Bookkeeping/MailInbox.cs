using Qualara.Accounting.Web.ServiceClients;
using Qualara.Actors.Web.ServiceClients;
using Qualara.Communication.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Financial.Web.ServiceClients;
using Qualara.Media.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Qualara.PointOfSale.OfflinePos.App.Online;
using ExhaustiveMatching;

namespace Qualara.PointOfSale.OfflinePos.App.Bookkeeping;

/// <summary>The org unit's incoming-e-mail inbox in Sapera — folders, contents and the result codes
/// behind the finish / delete / extract / split / approval buttons. Purchase invoices themselves
/// are created through <see cref="Documents"/>.</summary>
public sealed class MailInbox
{
    private readonly RegisterAccess access;
    private readonly Documents documents;

    public MailInbox(RegisterAccess access, Documents documents)
    {
        this.access = access;
        this.documents = documents;
    }

    /// <summary>The inbox's mails, per the chosen folder, newest first. At most one page of
    /// mails is fetched.</summary>
    public async Task<IReadOnlyList<InboxMail>> ListAsync(
        MailFolder folder)
    {
        return await access.Session.CallAsync(async clients =>
        {
            // One page of 100 from offset 0; no further pages are requested.
            const int PageSize = 100;
            var page = (await clients.Resolve<IIncomingEmailMessageApiServiceAsyncClient>().GetIncomingEmailMessagePageAsync(
                new GetIncomingEmailMessagePageRequest
                {
                    Offset = 0,
                    Count = PageSize,
                    OrganizationalUnitIds = Optional.ToOptional<IList<int>>(new List<int> { access.OrganizationalUnitId }),
                    States = Optional.ToOptional<IList<IncomingEmailMessageState>>(
                        folder switch
                        {
                            MailFolder.Open => new List<IncomingEmailMessageState>
                            {
                                IncomingEmailMessageState.Created,
                                IncomingEmailMessageState.WaitingForApproval,
                                IncomingEmailMessageState.NotProcessed,
                            },
                            MailFolder.Completed => new List<IncomingEmailMessageState>
                            {
                                IncomingEmailMessageState.Completed,
                            },
                            MailFolder.Discarded => new List<IncomingEmailMessageState>
                            {
                                IncomingEmailMessageState.Rejected,
                                IncomingEmailMessageState.Discarded,
                            },
                            _ => throw ExhaustiveMatch.Failed(folder),
                        }),
                    PropertiesToLoad = Optional.ToOptional(
                        IncomingEmailMessagePageEntryProperties.ExtractedData),
                })).UnwrapValue();

            // Sorting happens after the fetch, so "newest first" applies only within the single
            // page of at most PageSize mails; mails beyond it are never listed here.
            return page.Entries.Select(Mail).OrderByDescending(it => it.Date).ToList();
        }, nameof(ListAsync));
    }

    /// <summary>The mail's body as it arrived — HTML when the sender sent HTML, else the
    /// plain text, escaped and pre-wrapped so line breaks and indentation survive.</summary>
    public async Task<string> BodyAsync(int mailId)
    {
        var body = (await access.Session.CallAsync(async clients =>
            (await clients.Resolve<IIncomingEmailMessageApiServiceAsyncClient>().GetIncomingEmailMessageAsync(
                new GetIncomingEmailMessageRequest
                {
                    Id = mailId,
                    PropertiesToLoad = Optional.ToOptional(IncomingEmailMessageProperties.Body),
                })).UnwrapValue().GetValueOrDefault(), nameof(BodyAsync)))?.Body;
        // Whitespace-only HTML counts as no HTML. Plain text is HTML-encoded, so any markup in it
        // shows literally. A missing body yields an empty pre block.
        return !string.IsNullOrWhiteSpace(body?.HtmlBody)
            ? body!.HtmlBody
            : "<pre style=\"white-space: pre-wrap; font-family: sans-serif\">" +
              System.Net.WebUtility.HtmlEncode(body?.TextBody ?? "") + "</pre>";
    }

    public async Task<byte[]> ContentAsync(int mediaItemId)
    {
        return await access.Session.CallAsync(async clients =>
        {
            // The whole media item is read into memory; both the buffer and the server stream are
            // disposed when the call returns.
            using var buffer = new MemoryStream();
            using var file = (await clients.Resolve<IMediaItemApiServiceAsyncClient>().GetMediaItemStreamAsync(
                new GetMediaItemStreamRequest { Id = mediaItemId })).UnwrapValue();
            await file.Stream.CopyToAsync(buffer);
            return buffer.ToArray();
        }, nameof(ContentAsync));
    }

    /// <summary>Finishes the mail. Returns the Danish failure text, else null.</summary>
    public async Task<string?> CompleteAsync(
        int mailId, string? note)
    {
        var result = (await access.Session.CallAsync(async clients =>
            (await clients.Resolve<IIncomingEmailMessageApiServiceAsyncClient>()
                .CompleteIncomingEmailMessageAsync(new CompleteIncomingEmailMessageCommand
                {
                    MessageId = mailId,
                    LogMessage = Note(note),
                })).UnwrapValue(), nameof(CompleteAsync))).ResultCode;
        // Any code other than Success becomes a failure text that includes the code's name.
        return result is CompleteIncomingEmailMessageResultCode.Success
            ? null
            : Texts.LF("Sapera afsluttede ikke mailen: {0}", result);
    }

    /// <summary>Discards the mail. Returns the Danish failure text, else null.</summary>
    public async Task<string?> DiscardAsync(
        int mailId, string? note)
    {
        var result = await access.Session.CallAsync(async clients =>
            (await clients.Resolve<IIncomingEmailMessageApiServiceAsyncClient>()
                .DiscardIncomingEmailMessageAsync(new DiscardIncomingEmailMessageCommand
                {
                    MessageId = mailId,
                    LogMessage = Note(note),
                })).UnwrapValue(), nameof(DiscardAsync));
        // Discard judges success by IsSuccess rather than by comparing the code.
        return result.IsSuccess
            ? null
            : Texts.LF("Sapera kasserede ikke mailen: {0}", result.ResultCode);
    }

    /// <summary>The mail's supplier per the mail-extracted identifier — by CVR for a Danish supplier
    /// (a DK prefix stripped), by name, or by the sender's e-mail address.</summary>
    public async Task<(int Id, string Name)?> SupplierAsync(
        InboxMail mail)
    {
        // Spaces are removed before the prefix check, so "DK 12 34 56 78" becomes "12345678" and
        // passes the all-digits test below.
        var identifier = mail.Extract?.SupplierIdentifier?.Replace(" ", "");
        if (identifier is not null && identifier.StartsWith("DK", StringComparison.OrdinalIgnoreCase))
            identifier = identifier[2..];
        // The lookups run in order CVR, name, e-mail, and the first match wins. An identifier with
        // any non-digit left after stripping skips the CVR lookup entirely and falls through to
        // the name.
        if (!string.IsNullOrWhiteSpace(identifier) && identifier.All(char.IsDigit) &&
            await FindSupplierAsync(identifier, ActorPatternKind.OrganizationalIdentifier) is { } byCvr) return byCvr;
        if (!string.IsNullOrWhiteSpace(mail.Extract?.SupplierName) &&
            await FindSupplierAsync(mail.Extract.SupplierName, ActorPatternKind.OrganizationName) is { } byName) return byName;
        // With no extract and no sender address, the result is null and no lookup is made.
        return string.IsNullOrWhiteSpace(mail.SenderEmail)
            ? null
            : await FindSupplierAsync(mail.SenderEmail, ActorPatternKind.Email);
    }

    /// <summary>Creates an open journal purchase invoice for the register, booked to the
    /// supplier and dated by the mail-extracted header fields — and links the mail (with the
    /// PDF, when there is one) to it. Returns the invoice id and the attachments that did
    /// not come along.</summary>
    public async Task<(int InvoiceId, IReadOnlyList<string> NotCopied)> CreatePurchaseInvoiceAsync(
        InboxMail mail, int supplierId, string supplierName, MailPdf? pdf)
    {
        var invoiceId = await documents.CreatePurchaseInvoiceAsync(supplierId, supplierName);
        if (mail.Extract is { } extract)
        {
            // The head is only saved when an extract exists; otherwise the invoice keeps what
            // creation gave it. The first head describes the invoice as freshly created, with the
            // supplier and today's date. The second adds the extracted fields. A missing invoice
            // date falls back to today, and a missing total becomes 0.
            await documents.SavePurchaseInvoiceHeadAsync(invoiceId,
                new PurchaseInvoiceHead(supplierId, null, DateTimeOffset.Now.Date, null),
                new PurchaseInvoiceHead(supplierId, null, DateTimeOffset.Now.Date, null)
                {
                    SupplierReference = extract.SupplierReference,
                    InvoiceDate = extract.InvoiceDate?.Date ?? DateTimeOffset.Now.Date,
                    PaymentDate = extract.DueDate?.Date,
                    ExpectedTotal = extract.Total ?? 0,
                });
        }
        // Linking runs after the invoice and head are saved, so a link failure thrown by Linked
        // leaves the new invoice in place, unlinked.
        var notCopied = await LinkToPurchaseInvoiceAsync(mail.Id, invoiceId, pdf);
        return (invoiceId, notCopied);
    }

    /// <summary>Links the mail (with the chosen PDF, when there is one) to its purchase
    /// invoice. Returns the attachments that did not come along.</summary>
    public async Task<IReadOnlyList<string>> LinkToPurchaseInvoiceAsync(
        int mailId, int invoiceId, MailPdf? pdf = null)
    {
        var result = await access.Session.CallAsync(async clients =>
            (await clients.Resolve<IPurchaseInvoiceApiServiceAsyncClient>()
                .LinkIncomingEmailToPurchaseInvoiceAsync(new LinkIncomingEmailToPurchaseInvoiceCommand
                {
                    PurchaseInvoiceId = invoiceId,
                    IncomingEmailMessageId = mailId,
                    FirstAttachmentId = pdf is null ? null : Optional.ToOptional(pdf.AttachmentId),
                })).UnwrapValue(), nameof(LinkToPurchaseInvoiceAsync));
        return Linked(result);
    }

    /// <summary>The org unit's voucher draft in Sapera — its id, or null when the inbox has
    /// none.</summary>
    public async Task<int?> InboxDraftIdAsync()
    {
        // Null both when the unit has no inbox and when the inbox has no draft.
        return (await access.Session.CallAsync(async clients =>
            (await clients.Resolve<IIncomingEmailInboxApiServiceAsyncClient>()
                .GetIncomingEmailInboxByOrganizationalUnitAsync(
                    new GetIncomingEmailInboxByOrganizationalUnitRequest
                        { OrganizationalUnitId = access.OrganizationalUnitId })).UnwrapValue().GetValueOrDefault(),
            nameof(InboxDraftIdAsync)))?.AccountingDraftId;
    }

    /// <summary>Creates a voucher line in Sapera's voucher draft for the mail — its next
    /// appendix number with the mail linked to it. The line carries the supplier, the mail's
    /// invoice date and reference and its total as the credit. Returns the voucher and the
    /// attachments that did not come along.</summary>
    public async Task<(MailVoucher Voucher, IReadOnlyList<string> NotCopied)> CreateVoucherAsync(
        InboxMail mail, int draftId)
    {
        // The appendix number is taken before linking, so if linking throws, that appendix already
        // exists in the draft without the mail.
        var appendix = (await access.Session.CallAsync(async clients =>
            (await clients.Resolve<IAppendixApiServiceAsyncClient>()
                .CreateNextAppendixForDraftAsync(new CreateNextAppendixForDraftCommand { DraftId = draftId }))
            .UnwrapValue(), nameof(CreateVoucherAsync)));
        var result = await access.Session.CallAsync(async clients =>
            (await clients.Resolve<IAppendixApiServiceAsyncClient>()
                .LinkIncomingEmailToAppendixAsync(new LinkIncomingEmailToAppendixCommand
                {
                    AppendixId = appendix.AppendixId,
                    IncomingEmailMessageId = mail.Id,
                })).UnwrapValue(), nameof(CreateVoucherAsync));
        var extract = mail.Extract;
        // Supplier name (or the sender's display name when there is no extract), then the
        // reference, with blanks dropped. "Acme" and "F-1001" give "Acme F-1001"; if both are
        // blank, the subject is used.
        var description = string.Join(" ", new[]
        {
            extract?.SupplierName ?? mail.Sender,
            extract?.SupplierReference,
        }.Where(it => !string.IsNullOrWhiteSpace(it)));
        var line = new DraftLine
        {
            AppendixNo = appendix.AppendixNo,
            Date = (extract?.InvoiceDate ?? mail.Date).Date,
            Description = description.Length > 0 ? description : mail.Subject,
            AlternativeAppendixNumber = extract?.SupplierReference,
            DueDate = extract?.DueDate?.Date,
            // The e-mail's total as the credit (what the supplier is owed).
            Credit = extract?.Total,
        };
        // The draft line is only built here and handed back with the voucher; this method sends no
        // line to the server.
        return (new MailVoucher(draftId, appendix.AppendixNo, line), Linked(result));
    }

    /// <summary>Links the mail to an existing voucher line's appendix number — the appendix
    /// must exist in the journal.</summary>
    public async Task<IReadOnlyList<string>> LinkToAppendixAsync(
        int mailId, int appendixNo)
    {
        // The lookup is limited to this register's organizational unit, so an appendix number from
        // another unit counts as not found.
        var found = await access.Session.CallAsync(async clients =>
            (await clients.Resolve<IAppendixApiServiceAsyncClient>().GetAppendixByNumberAsync(
                new GetAppendixByNumberRequest
                {
                    AppendixNo = appendixNo,
                    OrganizationalUnitId = Optional.ToOptional(access.OrganizationalUnitId),
                })).UnwrapValue().GetValueOrDefault(), nameof(LinkToAppendixAsync));
        // A missing appendix throws instead of returning a failure text, unlike the
        // complete/discard/extract/split/approve methods.
        var appendix = found ?? throw new InvalidOperationException(
            Texts.LF("Bilag {0} findes ikke i butikken.", appendixNo));
        var result = await access.Session.CallAsync(async clients =>
            (await clients.Resolve<IAppendixApiServiceAsyncClient>()
                .LinkIncomingEmailToAppendixAsync(new LinkIncomingEmailToAppendixCommand
                {
                    AppendixId = appendix.Id,
                    IncomingEmailMessageId = mailId,
                })).UnwrapValue(), nameof(LinkToAppendixAsync));
        return Linked(result);
    }

    /// <summary>Starts reading the mail's PDF. Returns a Danish failure text: the PDFs are set
    /// not to be read — or the mail has none.</summary>
    public async Task<string?> ExtractAsync(
        int mailId)
    {
        var result = (await access.Session.CallAsync(async clients =>
            (await clients.Resolve<IIncomingEmailMessageApiServiceAsyncClient>()
                .StartIncomingEmailMessageDataExtractionAsync(
                    new StartIncomingEmailMessageDataExtractionCommand
                    {
                        IncomingEmailMessageId = mailId,
                    })).UnwrapValue(), nameof(ExtractAsync))).ResultCode;
        // Each known code maps to a text. A code added later throws here rather than being shown
        // as a failure text.
        return result switch
        {
            StartIncomingEmailMessageDataExtractionResultCode.Success => null,
            StartIncomingEmailMessageDataExtractionResultCode.NotEnabledBySettings =>
                Texts.L("Aflæsning af PDF'er er slået fra i Saperas opsætning af indbakken."),
            StartIncomingEmailMessageDataExtractionResultCode.NoPdfAttachment =>
                Texts.L("Mailen har ingen PDF at aflæse."),
            _ => throw ExhaustiveMatch.Failed(result),
        };
    }

    /// <summary>Splits the mail by its PDF attachments. Returns a Danish failure text: the
    /// mail has not enough PDFs.</summary>
    public async Task<string?> SplitAsync(
        int mailId)
    {
        var result = (await access.Session.CallAsync(async clients =>
            (await clients.Resolve<IIncomingEmailMessageApiServiceAsyncClient>()
                .SplitIncomingEmailMessageByPdfAttachmentsAsync(
                    new SplitIncomingEmailMessageByPdfAttachmentsCommand
                    {
                        SourceMessageId = mailId,
                    })).UnwrapValue(), nameof(SplitAsync))).ResultCode;
        return result switch
        {
            SplitIncomingEmailMessageByPdfAttachmentsResultCode.Success => null,
            SplitIncomingEmailMessageByPdfAttachmentsResultCode.NoPdfAttachments =>
                Texts.L("Mailen har ingen PDF'er at opdele efter."),
            _ => throw ExhaustiveMatch.Failed(result),
        };
    }

    /// <summary>Approves (or rejects) the mail. Returns a Danish failure text: the mail awaits
    /// no approval, or the setup has approval off.</summary>
    public async Task<string?> ApproveAsync(
        int mailId, bool approve)
    {
        var result = (await access.Session.CallAsync(async clients =>
        {
            var api = clients.Resolve<IIncomingEmailMessageApiServiceAsyncClient>();
            // Approve and reject share one result type, so the same mapping below covers both.
            return approve
                ? (await api.ApproveIncomingEmailMessageAsync(new ApproveIncomingEmailMessageCommand
                {
                    IncomingEmailMessageId = mailId,
                })).UnwrapValue()
                : (await api.RejectIncomingEmailMessageAsync(new RejectIncomingEmailMessageCommand
                {
                    IncomingEmailMessageId = mailId,
                })).UnwrapValue();
        }, nameof(ApproveAsync))).ResultCode;
        return result switch
        {
            IncomingEmailMessageApprovalResultCode.Success => null,
            IncomingEmailMessageApprovalResultCode.NotWaitingForApproval =>
                Texts.L("Mailen venter ikke på godkendelse."),
            IncomingEmailMessageApprovalResultCode.ApprovalDisabledByConfiguration =>
                Texts.L("Godkendelse af mails er slået fra i Saperas opsætning."),
            _ => throw ExhaustiveMatch.Failed(result),
        };
    }

    /// <summary>Names the attachments Sapera could not copy; a mail that could not be linked
    /// is reported as an error.</summary>
    private static IReadOnlyList<string> Linked(LinkIncomingEmailToEntityResult result)
    {
        // Only Success returns normally. The two failure codes throw with a user-facing text, and
        // any other code throws via the exhaustive-match guard.
        switch (result.ResultCode)
        {
            case LinkIncomingEmailToEntityResultCode.Success:
                // A success with no list of uncopied names counts as all attachments copied.
                return result.NotCopiedAttachmentFileNames?.ToList() ?? [];
            case LinkIncomingEmailToEntityResultCode.MailNotLinkable:
                throw new InvalidOperationException(Texts.L("Mailen findes ikke længere i Sapera."));
            case LinkIncomingEmailToEntityResultCode.MailAlreadyCompleted:
                throw new InvalidOperationException(Texts.L("Mailen er allerede afsluttet."));
            default:
                throw ExhaustiveMatch.Failed(result.ResultCode);
        }
    }

    /// <summary>Looks a supplier up by the pattern, narrowed to actors with the supplier role
    /// — null when none matches.</summary>
    private async Task<(int Id, string Name)?> FindSupplierAsync(
        string pattern, ActorPatternKind kind)
    {
        var actor = await access.Session.CallAsync(async clients =>
            (await clients.Resolve<IActorLookupApiServiceAsyncClient>().GetActorByPatternAsync(
                new GetActorByPatternRequest
                {
                    Pattern = pattern.Trim(),
                    PatternKindsToCheck = Optional.ToOptional(kind),
                    RequiredRoleSystemNames = Optional.ToOptional<IList<string>>(["Supplier"]),
                })).UnwrapValue().GetValueOrDefault(), nameof(FindSupplierAsync));
        // The name returned is the actor's display value, not the extracted name used for the
        // search.
        return actor is null ? null : (actor.Id, actor.DisplayValue);
    }

    /// <summary>
    /// A blank or whitespace note is sent as null rather than as an empty string; any other note is
    /// trimmed.
    /// </summary>
    private static Optional<string> Note(
        string? note) =>
        string.IsNullOrWhiteSpace(note) ? null : Optional.ToOptional(note.Trim());

    private static InboxMail Mail(
        IncomingEmailMessage it)
    {
        var extracted = it.ExtractedData;
        return new InboxMail(
            it.Id,
            string.IsNullOrWhiteSpace(it.Sender?.Name) ? it.Sender?.Email ?? "" : it.Sender.Name!,
            it.Sender?.Email ?? "",
            it.Subject ?? "",
            it.Date,
            it.State,
            it.DataExtractionState,
            (it.PdfAttachments ?? new List<IncomingEmailMessageAttachment>()).Select(pdf =>
                new MailPdf(pdf.Id, pdf.MediaItemId, pdf.FileName ?? "")).ToList(),
            extracted is null
                ? null
                : new MailExtract(extracted.SupplierName, extracted.SupplierIdentifier,
                    extracted.SupplierReference, extracted.InvoiceDate,
                    extracted.DueDate, extracted.TotalAmount, extracted.CurrencyCode),
            it.ExternalEntityReference is { IsEmpty: false } linkedEntity ? linkedEntity.EntityKind : null);
    }
}
