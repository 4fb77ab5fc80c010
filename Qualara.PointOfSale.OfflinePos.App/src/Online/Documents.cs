using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.App;
using Qualara.Core.Container;
using Qualara.PointOfSale.OfflinePos.Orders;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Qualara.Financial.Web.ServiceClients;
using Qualara.Security.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.Shared;
using ExhaustiveMatching;
using System.Net.Http.Json;
using System.Text.Json;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>
/// Online access to the documents a counter works with: quotes, purchase
/// orders and purchase invoices, read and changed live on the cloud.
/// </summary>
public sealed partial class Documents(RegisterAccess access)
{
    private const int Rows = 100;
    private const string PurchaseOrderReportTag = "Financial.PurchaseOrder";

    /// <summary>The snapshot from the last success for this kind, if any.</summary>
    public IReadOnlyList<HomeListRow>? Known(DocumentKind kind, DocumentFilter filter)
    {
        // The cache key pairs the kind and the filter, e.g. "Quotes_Open", so each kind and filter
        // combination keeps its own snapshot.
        CachedPayload? hit = access.Cache.Get("documents", $"{kind}_{filter}");
        return hit is null ? null : JsonSerializer.Deserialize<List<HomeListRow>>(hit.Payload, Json);
    }

    /// <summary>
    /// The documents of the kind, by filter and search. A list read without a
    /// search is kept; offline, that kept list is searched here instead.
    /// </summary>
    public async Task<IReadOnlyList<HomeListRow>> ListAsync(DocumentKind kind, DocumentFilter filter, string? search)
    {
        try
        {
            IReadOnlyList<HomeListRow> rows = await access.Session.CallAsync(clients => kind switch
            {
                DocumentKind.Quotes => QuotesAsync(clients, filter, search),
                DocumentKind.PurchaseInvoices => PurchaseInvoicesAsync(clients, filter, search),
                DocumentKind.PurchaseOrders => PurchaseOrdersAsync(clients, filter, search),
                _ => throw ExhaustiveMatch.Failed(kind),
            }, nameof(ListAsync));
            // Only unfiltered results are cached, so a searched list never replaces the full
            // snapshot that the offline fallback searches later.
            if (string.IsNullOrWhiteSpace(search))
                access.Cache.Put("documents", $"{kind}_{filter}", JsonSerializer.Serialize(rows, Json));
            return rows;
        }
        catch (OfflineException) when (Known(kind, filter) is { } snapshot)
        {
            // A null or blank search matches every row, so offline with no search returns the
            // whole snapshot.
            string text = search?.Trim() ?? "";
            // Number, name and subject are joined with spaces into one string, so a search can
            // match across field boundaries, e.g. "123 Smith" matches number 123 with name Smith.
            return snapshot.Where(it => text.Length == 0 || $"{it.Number} {it.Name} {it.Subject}".Contains(text, StringComparison.CurrentCultureIgnoreCase)).ToList();
        }
    }

    /// <summary>
    /// Promote the quote to a sales order, as on the cloud. Result is the
    /// order's id.
    /// </summary>
    public Task<int> AcceptQuoteAsync(int quoteId) => CreateSalesOrderAsync(quoteId);

    /// <summary>
    /// Reads one document of the given kind by id and maps it to a detail; the cloud's value is
    /// assumed present and is not null-checked before mapping.
    /// </summary>
    public async Task<DocumentDetail> GetAsync(DocumentKind kind, int id) =>
        await access.Session.CallAsync(async clients => (await new DetailLoader(kind, id).LoadAsync(clients))!, nameof(GetAsync));

    private static async Task<bool> HasOutgoingPaymentAsync(IAppContainer clients, int invoiceId) =>
        (await clients.Resolve<IPurchaseInvoiceApiServiceAsyncClient>().CheckPurchaseInvoiceHasRelatedOutgoingPaymentsAsync(
            new CheckPurchaseInvoiceHasRelatedOutgoingPaymentsRequest { PurchaseInvoiceId = invoiceId })).UnwrapValue().PaymentsExist;

    /// <summary>
    /// Whether the invoice has credit notes in the registered or posted state
    /// (the cloud's purchase-invoice page read by OriginalInvoiceId; the page
    /// query requires the empty sort list below).
    /// </summary>
    public async Task<bool> HasOpenCreditNotesAsync(int invoiceId) =>
        await access.Session.CallAsync(async clients =>
        {
            var response = await clients.Resolve<IPurchaseInvoiceApiServiceAsyncClient>().GetPurchaseInvoicesPageAsync(
                new GetPurchaseInvoicesPageRequest
                {
                    Offset = 0,
                    Count = 1,
                    OriginalInvoiceId = invoiceId.ToOptional(),
                    States = new List<PurchaseInvoiceState> { PurchaseInvoiceState.Processed, PurchaseInvoiceState.Booked }.ToOptional<IList<PurchaseInvoiceState>>(),
                    PropertiesToLoad = PurchaseInvoiceProperties.Basic,
                    SortInfo = new List<PurchaseInvoiceSortInfo>(),
                });
            return response.UnwrapValue().Entries.Count > 0;
        }, nameof(HasOpenCreditNotesAsync));

    /// <summary>Ban-toggle (Betalingsspærre), as on the cloud's purchase-invoice form and detail toolbar.</summary>
    public Task SetPaymentBanAsync(int invoiceId, bool banned) =>
        access.Session.CallAsync(async clients =>
        {
            var response = await clients.Resolve<IPurchaseInvoiceApiServiceAsyncClient>().UpdatePurchaseInvoicesBanStateAsync(
                new UpdatePurchaseInvoicesBanStateCommand
                {
                    QueryInvoicesBy = QueryInvoicesBy.Id,
                    PurchaseInvoiceIds = new List<int> { invoiceId }.ToOptional(),
                    IsBannedFromOutgoingPayments = banned,
                });
            // EnsureSuccess turns a failed response into an exception; the true return only gives
            // the session call a value.
            response.EnsureSuccess();
            return true;
        }, nameof(SetPaymentBanAsync));

    /// <summary>Discards a purchase invoice, as the cloud's Discard action does.</summary>
    public Task DiscardPurchaseInvoiceAsync(int invoiceId) =>
        access.Session.CallAsync(async clients =>
        {
            var response = await clients.Resolve<IPurchaseInvoiceApiServiceAsyncClient>()
                .DiscardPurchaseInvoiceAsync(new DiscardPurchaseInvoiceCommand { PurchaseInvoiceId = invoiceId });
            // Without EnsureSuccess a refused discard would pass unnoticed.
            response.EnsureSuccess();
            return true;
        }, nameof(DiscardPurchaseInvoiceAsync));

    /// <summary>Copies a purchase invoice into a new one and returns the copy's id.</summary>
    public async Task<int> CopyPurchaseInvoiceAsync(int invoiceId) =>
        await access.Session.CallAsync(async clients =>
        {
            var response = await clients.Resolve<IPurchaseInvoiceApiServiceAsyncClient>()
                .CopyPurchaseInvoiceAsync(new CopyPurchaseInvoiceCommand { PurchaseInvoiceId = invoiceId });
            return response.UnwrapValue().PurchaseInvoiceId;
        }, nameof(CopyPurchaseInvoiceAsync));

    /// <summary>Credits a purchase invoice with a credit note dated today; returns the new credit note's id.</summary>
    public async Task<int> CreditPurchaseInvoiceAsync(int invoiceId) =>
        await access.Session.CallAsync(async clients =>
        {
            var response = await clients.Resolve<IPurchaseInvoiceApiServiceAsyncClient>()
                .CreatePurchaseInvoiceCreditNoteAsync(new CreatePurchaseInvoiceCreditNoteCommand
                {
                    PurchaseInvoiceId = invoiceId,
                    InvoiceDate = new DateTimeOffset(DateTime.Today).ToOptional(),
                });
            return response.UnwrapValue().PurchaseInvoiceCreditNoteId;
        }, nameof(CreditPurchaseInvoiceAsync));

    /// <summary>
    /// Returns a purchase invoice to draft. Returns null when it's done, else
    /// why it couldn't be.
    /// </summary>
    public async Task<string?> MovePurchaseInvoiceToDraftAsync(int invoiceId)
    {
        MovePurchaseInvoiceToDraftResult? result = await access.Session.CallAsync(
            async clients => (await clients.Resolve<IPurchaseInvoiceApiServiceAsyncClient>()
                .MovePurchaseInvoiceToDraftAsync(new MovePurchaseInvoiceToDraftCommand { PurchaseInvoiceId = invoiceId })).UnwrapValue(),
            nameof(MovePurchaseInvoiceToDraftAsync));
        // Any result kind not listed here throws rather than being reported as success.
        return result.Kind switch
        {
            MovePurchaseInvoiceToDraftResultKind.Success => null,
            MovePurchaseInvoiceToDraftResultKind.StockCannotBeReverted =>
                Texts.L("Købsfakturaen kan ikke gøres til kladde: lagerbilaget kan ikke fjernes, sandsynligvis fordi en senere optælling bruger dets posteringer."),
            MovePurchaseInvoiceToDraftResultKind.StockAppendixDoesNotExist =>
                Texts.L("Købsfakturaen kan ikke gøres til kladde: dens lagerbilag findes ikke."),
            _ => throw ExhaustiveMatch.Failed(result.Kind),
        };
    }

    /// <summary>
    /// Makes a copy of the quote — as a new quote or as its revision — and
    /// reports the copy's id.
    /// </summary>
    public async Task<int> CopyQuoteAsync(int quoteId, bool asRevision) =>
        await access.Session.CallAsync(
            async clients => (await clients.Resolve<ISalesOrderQuoteApiServiceAsyncClient>()
                .CopySalesOrderQuoteAsync(new CopySalesOrderQuoteCommand { QuoteId = quoteId, AsRevision = asRevision.ToOptional() })).UnwrapValue().QuoteId,
            nameof(CopyQuoteAsync));

    /// <summary>Returns a quote to Draft on the cloud.</summary>
    public async Task QuoteToDraftAsync(int quoteId) =>
        await access.Session.CallAsync(
            async clients => (await clients.Resolve<ISalesOrderQuoteApiServiceAsyncClient>()
                .MoveSalesOrderQuoteToDraftAsync(new MoveSalesOrderQuoteToDraftCommand { SalesOrderQuoteId = quoteId })).UnwrapValue(),
            nameof(QuoteToDraftAsync));

    /// <summary>
    /// Discards the document, as the cloud's Discard action does. Returns null
    /// when it's done, else the first line of the cloud's refusal.
    /// </summary>
    public async Task<string?> DiscardQuoteAsync(int id)
    {
        try
        {
            // Only MisaviaRefusedException becomes a message; offline and any other failures still
            // propagate.
            await access.Session.CallAsync(
                async clients => (await clients.Resolve<ISalesOrderQuoteApiServiceAsyncClient>()
                    .DiscardSalesOrderQuoteAsync(new DiscardSalesOrderQuoteCommand { SalesOrderQuoteId = id })).UnwrapValue(),
                nameof(DiscardQuoteAsync));
            return null;
        }
        catch (MisaviaRefusedException e)
        {
            // Only the first line of the refusal is kept, so a multi-line cloud message shows as a
            // single line.
            return e.Message.Split('\n')[0];
        }
    }

    /// <summary>
    /// Creates a new draft purchase order in the counter's unit with the
    /// supplier set up front, auto-order skipped and a fresh UniqueId.
    /// Returns the new order's id.
    /// </summary>
    public async Task<int> CreatePurchaseOrderAsync(int supplierId, string supplierName) =>
        (await access.Session.CallAsync(
            async clients => (await clients.Resolve<IPurchaseOrderApiServiceAsyncClient>().CreatePurchaseOrderAsync(
                new CreatePurchaseOrderCommand
                {
                    OrganizationalUnitId = access.OrganizationalUnitId.ToOptional(),
                    SkipAutoOrder = true.ToOptional(),
                    UniqueId = Guid.NewGuid().ToOptional(),
                    ModelUpdates = new List<IModelUpdateContract<PurchaseOrder>>
                    {
                        new SetPurchaseOrderSupplierModelUpdate
                        {
                            // The supplier is set through a model update in the same create
                            // command, so the order is never created without a supplier.
                            Actor = new Optional<ActorDescriptor> { Value = new ActorDescriptor { ActorId = supplierId, FullName = supplierName } },
                        },
                    },
                })).UnwrapValue(),
            nameof(CreatePurchaseOrderAsync))).Id;

    /// <summary>
    /// The invoice's current pending approval request and who it waits for;
    /// null when there is none or the cloud refuses the read.
    /// </summary>
    private static async Task<InvoiceApproval?> PendingInvoiceApprovalAsync(IAppContainer clients, int invoiceId)
    {
        try
        {
            // GetValueOrDefault yields null when the cloud has no pending request, which is
            // returned as no approval.
            PurchaseInvoiceApprovalRequest? request = (await clients.Resolve<IPurchaseInvoiceApprovalApiServiceAsyncClient>().GetPendingPurchaseInvoiceApprovalRequestAsync(
                new GetPendingPurchaseInvoiceApprovalRequestRequest { PurchaseInvoiceId = invoiceId })).UnwrapValue().GetValueOrDefault();
            if (request is null)
                return null;
            // The approver's name is fetched separately; when the lookup returns no user, the name
            // in the approval is null.
            IReadOnlyDictionary<int, string> names = await UserNamesAsync(clients, [request.ApproverUserId]);
            return new InvoiceApproval(request.Id, request.ApproverUserId, names.GetValueOrDefault(request.ApproverUserId), request.RequestComment);
        }
        catch (MisaviaRefusedException) { return null; }
    }

    /// <summary>Display names of users, keyed by user id — the cloud's own lookup calls, one batched send.</summary>
    private static async Task<IReadOnlyDictionary<int, string>> UserNamesAsync(IAppContainer clients, IList<int> userIds)
    {
        IList<KeyedResult<int, User>> users = (await clients.Resolve<IUserApiServiceAsyncClient>()
            .GetUsersAsync(new GetUsersRequest { Ids = userIds.ToOptional() })).UnwrapValue();
        // Users the cloud could not return are dropped by OfType, so callers must allow for ids
        // missing from the dictionary.
        return users.Select(it => it.GetValueOrDefault()).OfType<User>().ToDictionary(it => it.Id, it => it.DisplayName);
    }

    /// <summary>
    /// Approver autocompletion through the cloud's user lookup, at most 20
    /// hits, ordered by name. An empty pattern returns nothing, so a field tap
    /// doesn't preload the whole user table.
    /// </summary>
    public async Task<IReadOnlyList<(int Id, string Name)>> SearchApproversAsync(string search)
    {
        // A blank or whitespace pattern returns before any cloud call is made.
        if (string.IsNullOrWhiteSpace(search))
            return Array.Empty<(int, string)>();
        return await access.Session.CallAsync(async clients =>
        {
            IList<EntityDescriptor> users = (await clients.Resolve<IUserApiServiceAsyncClient>().LookupUsersAsync(
                new LookupUsersRequest { Pattern = search.Trim(), MaxOptions = 20 })).UnwrapValue();
            // A user without a display value is shown as "#" and its id, e.g. "#42", so every
            // entry has a name to sort on.
            return users.Select(it => (it.Id, it.DisplayValue ?? $"#{it.Id}")).OrderBy(it => it.Item2, StringComparer.CurrentCultureIgnoreCase).ToList();
        }, nameof(SearchApproversAsync));
    }

    /// <summary>
    /// Who the invoice could go to for approval — the cloud's approval
    /// candidates, once each, ordered by name.
    /// </summary>
    public async Task<IReadOnlyList<(int Id, string Name)>> InvoiceApproversAsync(int invoiceId) =>
        await access.Session.CallAsync(async clients =>
        {
            PurchaseInvoiceApprovalCandidates? candidates = (await clients.Resolve<IPurchaseInvoiceApprovalApiServiceAsyncClient>()
                .GetPurchaseInvoiceApprovalCandidatesAsync(new GetPurchaseInvoiceApprovalCandidatesRequest { PurchaseInvoiceId = invoiceId })).UnwrapValue().GetValueOrDefault();
            // Duplicate candidate user ids are collapsed so each approver appears once; no
            // candidates gives an empty list.
            List<int> ids = (candidates?.Approvers ?? []).Select(it => it.UserId).Distinct().ToList();
            // With no ids the user lookup is skipped, so no request is sent for an empty list.
            IReadOnlyDictionary<int, string> names = ids.Count == 0 ? new Dictionary<int, string>() : await UserNamesAsync(clients, ids);
            // Unnamed candidates fall back to "#" and the id, and the ordering uses the default
            // string comparer, not the case-insensitive one used in the search.
            return ids.Select(id => (Id: id, Name: names.GetValueOrDefault(id) ?? $"#{id}")).OrderBy(it => it.Name).ToList();
        }, nameof(InvoiceApproversAsync));

    /// <summary>
    /// The sales orders the cloud suggests as link targets for the approval
    /// request, by id and identifier; none when the request has none.
    /// </summary>
    public async Task<IReadOnlyList<(int Id, string Identifier)>> ApprovalSalesOrdersAsync(int requestId) =>
        await access.Session.CallAsync(async clients =>
        {
            PurchaseInvoiceApprovalRequestModel? request = (await clients.Resolve<IPurchaseInvoiceApprovalApiServiceAsyncClient>()
                .GetPurchaseInvoiceApprovalRequestModelAsync(new GetPurchaseInvoiceApprovalRequestModelRequest { ApprovalRequestId = requestId })).UnwrapValue().GetValueOrDefault();
            return (request?.SuggestedSalesOrders ?? [])
                .Select(it => (it.SalesOrderId, it.SalesOrderIdentifier ?? it.SalesOrderId.ToString(System.Globalization.CultureInfo.InvariantCulture)))
                .ToList();
        }, nameof(ApprovalSalesOrdersAsync));
}
