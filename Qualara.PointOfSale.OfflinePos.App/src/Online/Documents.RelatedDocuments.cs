/*
 * Runs remote document calls for the store through one shared session: preparing and sending a
 * purchase order mail, summing open ordered and reserved quantities, and listing quotes, purchase
 * invoices, purchase orders and goods receipts for a customer, product or product instance. Each
 * public method hands a lambda to access.Session.CallAsync, labelled with its own name, and that
 * lambda resolves typed service clients from the container it receives and unwraps each reply.
 * PurchaseOrderEmailAsync produces an InvoiceEmail draft that a caller can pass to
 * SendPurchaseOrderEmailAsync. The send step reads the sender settings, looks up the tagged report
 * and mails it as a PDF attachment.
 */
using Qualara.Actors.Web.ServiceClients;
using Qualara.ApplicationBuilder.Web.ServiceClients;
using Qualara.Communication.Web.ServiceClients;
using Qualara.Core;
using Qualara.Core.Contract.Api;
using Qualara.Financial.Web.ServiceClients;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.Mobile.Receiving;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Qualara.Reports.Web.ServiceClients;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>
/// Reads and sends the store's purchase orders, and offers the documents for a product, an instance or a single
/// customer. Everything goes through Sapera - the same document reads, Communication mail and Reports PDF the back
/// office uses; the PDF comes from Sapera's own report instead of being generated locally.
/// Backed by one Sapera session (<see cref="RegisterAccess.Session"/>).
/// </summary>
public sealed partial class Documents
{
    /// <summary>
    /// Builds a draft with the recipient, a subject carrying the order identifier and an empty
    /// body. The trailing ! only silences the nullable warning on the CallAsync result; it checks
    /// nothing.
    /// </summary>
    public async Task<InvoiceEmail> PurchaseOrderEmailAsync(int id)
        => (await access.Session.CallAsync(async clients =>
        {
            // When the unwrapped reply holds no order, this throws a user-facing message instead
            // of returning an empty draft.
            var order = (await clients.Resolve<IPurchaseOrderApiServiceAsyncClient>().GetPurchaseOrderAsync(new GetPurchaseOrderRequest { Id = id })).UnwrapValue().GetValueOrDefault()
                ?? throw new InvalidOperationException(Texts.L("Indkøbsordren findes ikke længere i Sapera."));
            var to = order.Email;
            // Looks up the supplier's actor only when the order has no usable address and has a
            // supplier actor id, loading just its emails. The stable OrderBy puts Primary first
            // and keeps the original order inside each group. For example, [Invoice a@x, Primary
            // blank, Primary b@x] yields b@x. A missing actor or list leaves to null.
            if (string.IsNullOrWhiteSpace(to) && order.Supplier?.ActorId is { } actorId)
                to = (await clients.Resolve<IActorApiServiceAsyncClient>().GetActorAsync(new GetActorRequest { Id = actorId, PropertiesToLoad = Optional.ToOptional(ActorProperties.Emails) }))
                    .UnwrapValue().GetValueOrDefault()?.Emails?.OrderBy(it => it.Kind == Core.Contract.Api.Emails.EmailKind.Primary ? 0 : 1) // regular addresses first
                    .Select(it => it.Email?.Address).FirstOrDefault(it => !string.IsNullOrWhiteSpace(it));
            // A null recipient becomes an empty string, and the body starts empty.
            return new InvoiceEmail(to ?? "", Texts.LF("Indkøbsordre {0}", order.Identifier), "");
        }, nameof(PurchaseOrderEmailAsync)))!;

    /// <summary>
    /// Sends the purchase order PDF (Sapera's Reports "Purchase order" report for this one order) plus a plain
    /// mail. The mail comes from the store's Communication account (Indstillinger → Økonomi → Rapporter →
    /// Generel afsender-e-mail). Throws when the transport refuses - the caller names the destination.
    /// </summary>
    public async Task SendPurchaseOrderEmailAsync(int id, string number, InvoiceEmail email)
    {
        var to = email.To.Split([',', ';'], StringSplitOptions.TrimEntries | StringSplitOptions.RemoveEmptyEntries).Select(it => new Core.Contract.Api.EmailAndName(it, it)).ToList();
        // This check runs before any remote call, so a blank recipient field never opens the
        // session.
        if (to.Count == 0) throw new InvalidOperationException(Texts.L("Angiv en modtager."));
        await access.Session.CallAsync(async clients =>
        {
            // Reads both sender settings at this store's organizational unit level, then picks
            // each one out by its system name.
            var settings = (await clients.Resolve<ISettingsApiServiceAsyncClient>().GetSettingValuesOnlyAsync(new GetSettingValuesOnlyRequest
            {
                CategorySystemName = "ReportsCategory", SettingSystemNames = ["GeneralSenderEmail", "GeneralSenderDisplayName"],
                LevelId = new LevelId { Id = access.OrganizationalUnitId, TypeSystemName = "OrganizationalUnit" }
            })).UnwrapValue();
            var senderEmail = settings.FirstOrDefault(it => it.SystemName == "GeneralSenderEmail")?.StringValue;
            // Without a sender address the method stops before the report lookup or the send.
            if (string.IsNullOrWhiteSpace(senderEmail))
                throw new InvalidOperationException(Texts.L("Butikken har ingen afsender-e-mail i Sapera (Indstillinger → Økonomi → Rapporter → Generel afsender-e-mail)."));
            // The display name is optional; when it is blank, the From name falls back to the
            // address itself.
            var senderName = settings.FirstOrDefault(it => it.SystemName == "GeneralSenderDisplayName")?.StringValue;

            // Takes the first report tagged with PurchaseOrderReportTag, and throws when there is
            // none.
            var report = (await clients.Resolve<IReportApiServiceAsyncClient>().GetReportsByTagNameAsync(new GetReportsByTagNameRequest { SystemName = PurchaseOrderReportTag }))
                .UnwrapValue().FirstOrDefault() ?? throw new InvalidOperationException(Texts.L("Sapera har ingen rapport til indkøbsordren."));
            // The body is HTML-encoded before newlines become <br>, so typed markup such as "<b>"
            // arrives as literal text while line breaks survive.
            var result = (await clients.Resolve<IEmailApiServiceAsyncClient>().SendEmailWithAttachmentsAsync(new SendEmailWithAttachmentsCommand
            {
                Message = new MessageInfo
                {
                    From = new Core.Contract.Api.EmailAndName(senderEmail, string.IsNullOrWhiteSpace(senderName) ? senderEmail : senderName),
                    To = to, Subject = email.Subject, HtmlBody = System.Net.WebUtility.HtmlEncode(email.Body).Replace("\n", "<br>"),
                    OrganizationalUnitId = Optional.ToOptional(access.OrganizationalUnitId)
                },
                ReportAttachments = Optional.ToOptional<IList<ReportAttachmentSource>>(
                [
                    new ReportAttachmentSource
                    {
                        // The file name uses the number the caller passed, while the report itself
                        // is selected by the integer id given as selectedEntityId.
                        ReportId = report.Id, FileName = Texts.LF("Indkøbsordre {0}.pdf", number), ContextTagSystemName = Optional.ToOptional(PurchaseOrderReportTag),
                        Parameters = [new ReportParameterValue { Name = "selectedEntityId", Value = new ParameterValue { ParameterKind = Reports.Web.ServiceClients.ReportParameterKind.Integer, IntValue = Optional.ToOptional(id) } }]
                    }
                ])
            })).UnwrapValue();
            // Any outcome other than Sent throws, carrying the service's own error text when it
            // has one and a generic message otherwise.
            if (result.Kind != SendEmailKind.Sent)
                throw new InvalidOperationException(string.IsNullOrWhiteSpace(result.Error) ? Texts.L("Sapera kunne ikke sende mailen.") : result.Error);
            // This method does not use the true.
            return true;
        }, nameof(SendPurchaseOrderEmailAsync));
    }

    /// <summary>How much of each product is already ordered and reserved for one store. Only undelivered quantity counts, and the given order is left out.</summary>
    static async Task<(Dictionary<(int ProductId, int? VariantId), decimal> Ordered, Dictionary<(int ProductId, int? VariantId), decimal> Reserved)> OrderedAndReservedAsync(Core.Container.IAppContainer clients, int storeId, int orderId, IReadOnlyList<(int ProductId, int? VariantId)> products)
    {
        // An empty product list returns two empty dictionaries without calling the server.
        if (products.Count == 0) return ([], []);
        // One batched request covers every product at the store, and orderId is excluded so that
        // order's own lines are not counted.
        var ordered = (await clients.Resolve<IPurchaseOrderApiServiceAsyncClient>().GetProductsOrderedPurchaseSummaryAsync(new GetProductsOrderedPurchaseSummaryRequest
        {
            MatchKeys = products.Select(it => new PurchaseOrderMatchKey { OrganizationalUnitId = storeId, ProductId = it.ProductId, VariantId = it.VariantId }).ToList(),
            PurchaseOrderIdsToExclude = [orderId]
        })).UnwrapValue().Summary;
        // Reserved quantities are requested for the same product and variant pairs at the same
        // store.
        var reserved = (await clients.Resolve<IStockSummaryApiServiceAsyncClient>().GetStockItemsReservedSummaryAsync(new GetStockItemsReservedSummaryRequest
        {
            StockItems = products.Select(it => new StockItemAndOrganizationalUnit { OrganizationalUnitId = storeId, StockItem = new StockItem { ProductId = it.ProductId, VariantId = it.VariantId } }).ToList()
        })).UnwrapValue().Summary;
        // GroupBy merges duplicate keys that would otherwise make ToDictionary throw. Open
        // quantity per detail is ordered minus delivered, floored at zero, so over-delivery cannot
        // cancel another line; for example, (10,4) and (5,8) give 6+0=6. Reserved values are
        // summed and then made positive, so -3 and -2 give 5. Products without a summary get no
        // key.
        return (ordered
                .GroupBy(it => (it.MatchKey.ProductId, it.MatchKey.VariantId))
                .ToDictionary(it => it.Key, it => it.SelectMany(summary => summary.Details).Sum(detail => Math.Max(0m, detail.OrderedQuantity - detail.DeliveredQuantity))),
            reserved
                .GroupBy(it => (it.StockItemAndOrganizationalUnit.StockItem.ProductId, it.StockItemAndOrganizationalUnit.StockItem.VariantId))
                .ToDictionary(it => it.Key, it => Math.Abs(it.Sum(summary => summary.ReservedQuantity))));
    }

    /// <summary>
    /// The customer id goes in the fourth argument position, with DocumentFilter.All and a null
    /// third argument.
    /// </summary>
    public async Task<IReadOnlyList<HomeListRow>> CustomerQuotesAsync(int customerId) => (await access.Session.CallAsync(clients => QuotesAsync(clients, DocumentFilter.All, null, customerId), nameof(CustomerQuotesAsync)))!;

    /// <summary>
    /// Passes the instance id in the fourth position, the same slot that CustomerQuotesAsync uses
    /// for a customer id.
    /// </summary>
    public async Task<IReadOnlyList<HomeListRow>> InstancePurchaseInvoicesAsync(int productInstanceId) => (await access.Session.CallAsync(clients => PurchaseInvoicesAsync(clients, DocumentFilter.All, null, productInstanceId), nameof(InstancePurchaseInvoicesAsync)))!;
    /// <summary>
    /// Same pattern as the purchase invoice list, applied to purchase orders.
    /// </summary>
    public async Task<IReadOnlyList<HomeListRow>> InstancePurchaseOrdersAsync(int productInstanceId) => (await access.Session.CallAsync(clients => PurchaseOrdersAsync(clients, DocumentFilter.All, null, productInstanceId), nameof(InstancePurchaseOrdersAsync)))!;

    /// <summary>
    /// For quotes the instance id moves to the fifth position, leaving the customer slot null.
    /// </summary>
    public async Task<IReadOnlyList<HomeListRow>> InstanceQuotesAsync(int productInstanceId) => (await access.Session.CallAsync(clients => QuotesAsync(clients, DocumentFilter.All, null, null, productInstanceId), nameof(InstanceQuotesAsync)))!;

    /// <summary>
    /// The product id sits in the sixth position, after the null customer and instance slots.
    /// </summary>
    public async Task<IReadOnlyList<HomeListRow>> ProductQuotesAsync(int productId) => (await access.Session.CallAsync(clients => QuotesAsync(clients, DocumentFilter.All, null, null, null, productId), nameof(ProductQuotesAsync)))!;

    /// <summary>
    /// Goods receipts for a product and/or a single product instance, newest first.
    /// </summary>
    public async Task<IReadOnlyList<HomeListRow>> ReceiptsOfAsync(int? productId, int? productInstanceId) => (await access.Session.CallAsync(async clients =>
    {
        // Fetches only the first page, from offset 0 with Rows entries. Each filter is sent only
        // when its id has a value, so two nulls mean no product filter, and giving both ids sends
        // both filters.
        var page = (await clients.Resolve<IPurchaseDeliveryApiServiceAsyncClient>().GetPurchaseDeliveriesPageAsync(new GetPurchaseDeliveriesPageRequest
        {
            Offset = 0, Count = Rows, PropertiesToLoad = default,
            ProductIds = productId is null ? null : Optional.ToOptional<IList<int>>([productId.Value]),
            ProductInstanceIds = productInstanceId is null ? null : Optional.ToOptional<IList<int>>([productInstanceId.Value])
        })).UnwrapValue();
        // The rows show the supplier name, delivery date, total and a state name from
        // GoodsReceiptService.StateName. Newest-first ordering is applied in memory, to the
        // fetched page only.
        return page.Entries.Select(it => new HomeListRow(it.Id, it.Identifier, it.Supplier?.FullName, null, it.DeliveryDate, null, it.TotalAmount, GoodsReceiptService.StateName(it.State))).OrderByDescending(it => it.Date).ToList();
    }, nameof(ReceiptsOfAsync)))!;
}
