/*
 * Runs the inbox steps against the gateway through the Communication and Financial service
 * clients, with a raw HttpClient for the routes posted directly. Setup registers the Core contract
 * components and each client assembly's ModuleInit, found from the assembly's own name. MailAsync
 * reads a mail back after each step, so results are checked against what the gateway now holds.
 * KeepAsync seeds extra mails by posting them as JSON and returns the id from the answer envelope.
 */
using System.Net.Http.Json;
using Microsoft.AspNetCore.Builder;
using Qualara.Communication.Web.ServiceClients;
using Qualara.Core.Container;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.App;
using Qualara.Core.Contract.Config;
using Qualara.Core.Contract.WebClient;
using Qualara.Financial.Web.ServiceClients;
using Qualara.Stubs.Gateway;

namespace Qualara.Gateway.Tests;

/// <summary>The inbox's steps (Inbox.cs) on the received mails of the data file the stand-in ships with (1 "Faktura 4711",
/// 2 "Tilbud på kontorartikler", 3 "Faktura 4712", read and waiting for approval; a PDF each), through the Communication and Financial clients.</summary>
public sealed class InboxTests : IAsyncLifetime
{
    private WebApplication _gateway = null!;
    private IAppContainer _clients = null!;
    private HttpClient _http = null!;

    /// <summary>
    /// The client is resolved from the container on each access rather than stored in a field.
    /// </summary>
    private IIncomingEmailMessageApiServiceAsyncClient Mails => _clients.Resolve<IIncomingEmailMessageApiServiceAsyncClient>();

    public async Task InitializeAsync()
    {
        _gateway = GatewayApp.Build(["--urls", "http://127.0.0.1:0", "--Gateway:RequestLog", "", "--Gateway:Clients", ""]);
        await _gateway.StartAsync();
        _http = new HttpClient { BaseAddress = new Uri(_gateway.Urls.Single()) };
        var builder = new AppContainerBuilder();
        new Qualara.Core.Contract.ModuleInit().RegisterComponents(builder);
        foreach (var assembly in new[] { typeof(IncomingEmailMessage).Assembly, typeof(PurchaseInvoice).Assembly })
            ((IModuleRegistrar)Activator.CreateInstance(assembly.GetType(assembly.GetName().Name + ".ModuleInit", throwOnError: true)!, nonPublic: true)!).RegisterComponents(builder);
        builder.RegisterInstance(new WebClientConfiguration { BaseAddress = _gateway.Urls.Single() });
        builder.RegisterInstance<IKeyValueConfiguration>(new NoKeys());
        _clients = builder.Build();
    }

    public async Task DisposeAsync()
    {
        _http.Dispose();
        await _gateway.DisposeAsync();
    }

    private async Task<IncomingEmailMessage> MailAsync(int id) =>
        (await Mails.GetIncomingEmailMessageAsync(new GetIncomingEmailMessageRequest { Id = id })).UnwrapValue().GetValueOrDefault()!;

    /// <summary>A mail kept as sent (a create keeps what it is sent).</summary>
    private async Task<int> KeepAsync(object mail) =>
        (int)(await (await _http.PostAsJsonAsync("/api/communication/incomingEmailMessage/createManualIncomingMessage", mail)).Content
            .ReadFromJsonAsync<System.Text.Json.Nodes.JsonObject>())!["errorOrValue"]!["value"]!["id"]!;

    [Fact]
    public async Task A_received_mails_pdf_is_read_as_a_pdf()
    {
        // Single requires mail 1 to carry exactly one PDF attachment, whose media item id is then
        // fetched as raw bytes.
        var file = await _http.GetByteArrayAsync("/api/media/mediaItem/getMediaItemStream/?id=" + (await MailAsync(1)).PdfAttachments.Single().MediaItemId);

        // Latin-1 maps each byte to one character, so the first four characters match the file's
        // first four bytes exactly.
        Assert.StartsWith("%PDF", System.Text.Encoding.Latin1.GetString(file));
    }

    [Fact]
    public async Task A_mail_with_two_pdfs_is_split_into_two_mails_of_one_each()
    {
        var id = await KeepAsync(new { subject = "To fakturaer", state = 1, pdfAttachments = new[] { new { mediaItemId = 1, fileName = "a.pdf" }, new { mediaItemId = 2, fileName = "b.pdf" } } });

        // With two PDFs on the kept mail, one is expected to stay on the source and one to go to a
        // single copy, so 2 attachments become 1 + 1.
        var split = (await Mails.SplitIncomingEmailMessageByPdfAttachmentsAsync(new SplitIncomingEmailMessageByPdfAttachmentsCommand { SourceMessageId = id })).UnwrapValue();

        // The source mail keeps the first attachment, and the copy takes the subject and the
        // second one.
        Assert.Equal("a.pdf", Assert.Single((await MailAsync(id)).PdfAttachments).FileName);
        var copy = await MailAsync(Assert.Single(split.CopyMessageResults).CopyMessageId);
        Assert.Equal(("To fakturaer", "b.pdf"), (copy.Subject, Assert.Single(copy.PdfAttachments).FileName));
    }

    [Fact]
    public async Task A_mails_data_extraction_started_is_in_progress()
    {
        var started = (await Mails.StartIncomingEmailMessageDataExtractionAsync(new StartIncomingEmailMessageDataExtractionCommand { IncomingEmailMessageId = 1 })).UnwrapValue();

        Assert.Equal(StartIncomingEmailMessageDataExtractionResultCode.Success, started.ResultCode);
        // The mail is read back to check that starting extraction changed its stored state, not
        // only the returned code.
        Assert.Equal(IncomingEmailMessageDataExtractionState.ExtractionInProgress, (await MailAsync(1)).DataExtractionState);
    }

    [Fact]
    public async Task A_mail_waiting_for_approval_is_rejected_and_a_new_one_is_not()
    {
        // A new mail is kept already in WaitingForApproval so the reject has a mail in that state,
        // while mail 2 serves the refused case.
        var waiting = await KeepAsync(new { subject = "Aflæst", state = (int)IncomingEmailMessageState.WaitingForApproval });

        var rejected = (await Mails.RejectIncomingEmailMessageAsync(new RejectIncomingEmailMessageCommand { IncomingEmailMessageId = waiting })).UnwrapValue();
        var refused = (await Mails.RejectIncomingEmailMessageAsync(new RejectIncomingEmailMessageCommand { IncomingEmailMessageId = 2 })).UnwrapValue();

        Assert.Equal((IncomingEmailMessageApprovalResultCode.Success, IncomingEmailMessageState.Rejected), (rejected.ResultCode, (await MailAsync(waiting)).State));
        // The refused reject is expected to leave mail 2 in Created.
        Assert.Equal((IncomingEmailMessageApprovalResultCode.NotWaitingForApproval, IncomingEmailMessageState.Created), (refused.ResultCode, (await MailAsync(2)).State));
    }

    [Fact]
    public async Task A_mail_completed_is_listed_completed()
    {
        await Mails.CompleteIncomingEmailMessageAsync(new CompleteIncomingEmailMessageCommand { MessageId = 2 });

        // The page is filtered to Completed only, so Assert.Single also checks that no other mail
        // is completed.
        var completed = (await Mails.GetIncomingEmailMessagePageAsync(new GetIncomingEmailMessagePageRequest
            { Offset = 0, Count = 10, States = Optional.ToOptional<IList<IncomingEmailMessageState>>([IncomingEmailMessageState.Completed]) })).UnwrapValue();
        Assert.Equal(2, Assert.Single(completed.Entries).Id);
    }

    [Fact]
    public async Task A_mail_linked_to_a_purchase_invoice_is_completed_with_the_link_and_its_pdf_on_the_invoice_once()
    {
        var link = new LinkIncomingEmailToPurchaseInvoiceCommand { PurchaseInvoiceId = 7, IncomingEmailMessageId = 1 };
        var invoices = _clients.Resolve<IPurchaseInvoiceApiServiceAsyncClient>();

        // The same link is sent twice: the first succeeds and completes the mail, so the second is
        // refused with MailAlreadyCompleted.
        Assert.Equal(LinkIncomingEmailToEntityResultCode.Success, (await invoices.LinkIncomingEmailToPurchaseInvoiceAsync(link)).UnwrapValue().ResultCode);
        Assert.Equal(LinkIncomingEmailToEntityResultCode.MailAlreadyCompleted, (await invoices.LinkIncomingEmailToPurchaseInvoiceAsync(link)).UnwrapValue().ResultCode);

        var mail = await MailAsync(1);
        Assert.Equal((IncomingEmailMessageState.Completed, 7, IncomingEmailMessageEntityReferenceKind.PurchaseInvoice),
            (mail.State, mail.ExternalEntityReference.EntityId, mail.ExternalEntityReference.EntityKind));
        var attachments = (await _clients.Resolve<IPurchaseInvoiceAttachmentApiServiceAsyncClient>().GetPurchaseInvoiceAttachmentsAsync(
            new GetPurchaseInvoiceAttachmentsRequest { PurchaseInvoiceId = 7 })).UnwrapValue();
        // Exactly one attachment is expected on invoice 7, so the refused second link must not
        // have added the PDF again.
        Assert.Equal("Faktura-4711.pdf", Assert.Single(attachments.Entities).FileName);
    }

    [Fact]
    public async Task A_read_mail_approved_is_completed_linked_to_the_purchase_invoice_made_of_its_data_and_an_unknown_one_is_refused()
    {
        var approved = (await Mails.ApproveIncomingEmailMessageAsync(new ApproveIncomingEmailMessageCommand { IncomingEmailMessageId = 3 })).UnwrapValue();
        // The unknown id is not unwrapped; its failure is read through ErrorOrValue.IsFailed in
        // the assertion below.
        var unknown = await Mails.ApproveIncomingEmailMessageAsync(new ApproveIncomingEmailMessageCommand { IncomingEmailMessageId = 99 });

        var mail = await MailAsync(3);
        // The invoice is found through the entity reference the approval left on mail 3, not by a
        // fixed id.
        var invoice = (await _clients.Resolve<IPurchaseInvoiceApiServiceAsyncClient>().GetPurchaseInvoiceAsync(new GetPurchaseInvoiceRequest { Id = mail.ExternalEntityReference.EntityId!.Value, PropertiesToLoad = default }))
            .UnwrapValue().GetValueOrDefault()!;
        Assert.Equal((IncomingEmailMessageApprovalResultCode.Success, IncomingEmailMessageState.Completed, true), (approved.ResultCode, mail.State, unknown.ErrorOrValue.IsFailed));
        // Supplier, reference, expected total and Draft state are the values the test expects the
        // invoice made from mail 3 to carry.
        Assert.Equal(("Grossisten A/S", "4712", 138.75m, PurchaseInvoiceState.Draft), (invoice.Supplier.FullName, invoice.SupplierReference, invoice.ExpectedTotal, invoice.State));
    }

    private sealed class NoKeys : IKeyValueConfiguration
    {
        public IReadOnlyDictionary<string, string> Dictionary { get; } = new Dictionary<string, string>();
    }
}
