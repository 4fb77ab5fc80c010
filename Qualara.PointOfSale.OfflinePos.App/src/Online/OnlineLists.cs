/*
 * Fetches the lists that the register's helper screens and detail cards show, straight from the
 * server, and also sends and resends SMS. Each list read builds one page request starting at
 * offset 0 and capped at 100 entries, or 50 for EAN requisitions and payment links. It runs that
 * request through the session's CallAsync, tagged with the method's name, unwraps the reply and
 * maps every entry to a flat row record. Many public methods differ only in the filter they set
 * and hand off to one private reader per list kind: discounts, dispatches, payment links, entity
 * SMS, mails and surveys. The only state is the RegisterAccess, which supplies the session and the
 * organizational unit id that scopes payouts, the free-text SMS search and sent SMS.
 */
using System.Globalization;
using System.Text.Json;
using Qualara.Accounting.Web.ServiceClients;
using Qualara.Actors.Web.ServiceClients;
using Qualara.Communication.Web.ServiceClients;
using Qualara.Core.Container;
using Qualara.Core.Contract.App;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Addresses;
using Qualara.Financial.Web.ServiceClients;
using Qualara.PointOfSale.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using ExhaustiveMatching;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

// The helper screens' own server reads (payouts, discounts, SMS, mails and the detail cards' lists).
// Every read runs through the register's session and fetches fresh from the server.
public sealed class OnlineLists
{
    /// <summary>
    /// Its Session carries every server call and the SMS block flag. Its OrganizationalUnitId is
    /// the only unit scope any request here uses.
    /// </summary>
    private readonly RegisterAccess _access;

    /// <summary>
    /// Keeps the access only; no server call happens until a list or SMS method runs.
    /// </summary>
    public OnlineLists(RegisterAccess access)
    {
        _access = access;
    }
    /// <summary>
    /// Reads at most 100 outgoing expenses of this register's unit, filtered by description. A
    /// blank search sends no pattern (see Pattern), so the newest 100 of the unit come back.
    /// </summary>
    public async Task<IReadOnlyList<PayoutRow>> PayoutsAsync(string search)
        => await _access.Session.CallAsync(async clients =>
        {
            var page = (await clients.Resolve<IOutgoingExpenseApiServiceAsyncClient>().GetOutgoingExpensePageAsync(new GetOutgoingExpensePageRequest
            {
                Offset = 0,
                Count = 100,
                DescriptionPattern = Pattern(search),
                OrganizationalUnitIds = new List<int> { _access.OrganizationalUnitId },
                SortInfo = new List<OutgoingExpenseSortInfo>
                {
                    new()
                    {
                        // The sort is asked of the server, so the 100-row cap keeps the newest
                        // payouts rather than whichever 100 the server picks.
                        Property = OutgoingExpenseSortProperty.CreatedAt,
                        SortDirection = SortDirection.Descending
                    }
                }
            })).UnwrapValue().Entries;
            // The creation time arrives in UTC and is shown in the machine's local zone. The
            // register name is null when the expense has no cash register.
            return page.Select(it => new PayoutRow(it.Id, it.CreatedAtUtc.ToLocalTime(),
                it.CashRegister?.DisplayName, it.OperatorName, it.Description,
                it.CustomContraAccountNumber, it.PaymentOptionDisplayName, it.Amount)).ToList();
        }, nameof(PayoutsAsync));

    // The card `SmsLogList` paints from. The search splits by shape: a string pattern matches the
    // message text, a digit pattern the phone number — the search box carries either.
    public async Task<IReadOnlyList<SmsRow>> SmsAsync(string search)
        => await _access.Session.CallAsync(async clients =>
        {
            var sms = clients.Resolve<ISmsApiServiceAsyncClient>();
            // Traced: "5512" contains a digit, so it goes out only as PhoneNumberPattern; "tak"
            // has none, so it goes out only as SmsTextPattern; null or empty sends neither, and
            // the unit's latest 100 come back.
            var page = (await sms.GetSmsLogPageAsync(new GetSmsLogPageRequest
            {
                Offset = 0,
                Count = 100,
                SmsTextPattern = search is { Length: > 0 } && !search.Any(char.IsDigit) ? Optional.ToOptional(search.Trim()) : null,
                PhoneNumberPattern = search is { Length: > 0 } && search.Any(char.IsDigit) ? Optional.ToOptional(search.Trim()) : null,
                OrganizationalUnitIds = new List<int> { _access.OrganizationalUnitId }
            })).UnwrapValue();
            // Sorting happens client-side by last modification. Entries without CreatedInfo sort
            // last and show DateTimeOffset.MinValue. The resend flag is true only when the log has
            // an ExternalId and its status is Sent, FailedToSend or NoStatus. The last flag marks
            // a log that resends another one.
            return page.Entries.OrderByDescending(it => it.CreatedInfo?.ModifiedAt)
                .Select(it => new SmsRow(it.Id, it.ExternalId,
                    it.CreatedInfo?.ModifiedAt ?? DateTimeOffset.MinValue,
                    it.FullPhoneNumber, it.Text, SmsStatus(it.SmsStatus),
                    it.ExternalId is not null
                    && it.SmsStatus is SmsStatusKind.Sent or SmsStatusKind.FailedToSend
                        or SmsStatusKind.NoStatus,
                    it.OriginalSmsMessageLogId is not null))
                .ToList();
        }, nameof(SmsAsync));

    // The customer-detail card's list — the same SMS-log read, cut to one actor, no card to page.
    public async Task<IReadOnlyList<SmsRow>> CustomerSmsAsync(int actorId)
        => await _access.Session.CallAsync(async clients =>
        {
            // Filters by ActorId alone and sets no organizational unit. Unlike SmsAsync, it always
            // passes false for the resend flag.
            var page = (await clients.Resolve<ISmsApiServiceAsyncClient>().GetSmsLogPageAsync(
                new GetSmsLogPageRequest { Offset = 0, Count = 100, ActorId = actorId })).UnwrapValue();
            return page.Entries.OrderByDescending(it => it.CreatedInfo?.ModifiedAt)
                .Select(it => new SmsRow(it.Id, it.ExternalId,
                    it.CreatedInfo?.ModifiedAt ?? DateTimeOffset.MinValue, it.FullPhoneNumber, it.Text,
                    SmsStatus(it.SmsStatus), false, it.OriginalSmsMessageLogId is not null))
                .ToList();
        }, nameof(CustomerSmsAsync));

    // The customer/supplier/item-detail discount sections — the range reads keyed to one target:
    // a customer or supplier actor id, or a product plus its category.
    public Task<IReadOnlyList<DiscountRow>> CustomerDiscountsAsync(int actorId)
        => DiscountsAsync(new GetDiscountsPageRequest { Offset = 0, Count = 100, CustomerIds = new List<int> { actorId } });

    /// <summary>
    /// Same discount reader as the customer variant, filtered by supplier id instead.
    /// </summary>
    public Task<IReadOnlyList<DiscountRow>> SupplierDiscountsAsync(int actorId)
        => DiscountsAsync(new GetDiscountsPageRequest { Offset = 0, Count = 100, SupplierIds = new List<int> { actorId } });

    /// <summary>
    /// Always sends the stock-item filter for the product. A category filter is added only when a
    /// category id is given, and both go out together as FiltersToInclude.
    /// </summary>
    public Task<IReadOnlyList<DiscountRow>> ProductDiscountsAsync(int productId, int? categoryId)
    {
        IList<IDiscountFilter> filters = new List<IDiscountFilter>
        {
            new StockItemDiscountFilter { StockItem = new DiscountStockItemFilterModel { ProductId = productId } }
        };
        // A null categoryId adds nothing, so the product filter is sent alone.
        if (categoryId is { } category)
        {
            filters.Add(new ProductCategoryDiscountFilter { ProductCategoryId = category });
        }
        return DiscountsAsync(new GetDiscountsPageRequest
        {
            Offset = 0,
            Count = 100,
            FiltersToInclude = filters.ToOptional()
        });
    }

    /// <summary>
    /// Shared reader behind the three discount lists. The caller's request is passed through
    /// unchanged, and the rows are ordered client-side by the discount's Order value, lowest first.
    /// </summary>
    private async Task<IReadOnlyList<DiscountRow>> DiscountsAsync(GetDiscountsPageRequest request)
        => await _access.Session.CallAsync(async clients =>
        {
            var discountsApi = clients.Resolve<IDiscountApiServiceAsyncClient>();
            var page = (await discountsApi.GetDiscountsPageAsync(request)).UnwrapValue();
            // Amounts are formatted for Danish culture. Traced: percent 12.5 becomes "12,5 %",
            // money 1234.5 becomes "1.234,50 kr.", and a null amount leaves the column null.
            return page.Entries.OrderBy(it => it.Order)
                .Select(it => new DiscountRow(it.Id, it.DisplayName,
                    it.Amount switch
                    {
                        null => null,
                        { Kind: AmountKind.Percent, Value: var value } => $"{value.ToString("0.##", CultureInfo.GetCultureInfo("da-DK"))} %",
                        var money => money.Value.ToString("N2", CultureInfo.GetCultureInfo("da-DK")) + " kr."
                    }, it.FromDate, it.ToDate))
                .ToList();
        }, nameof(DiscountsAsync));

    // One invoice's EAN requisition outbox — status per the mockup (`DetailInvoice`).
    public async Task<IReadOnlyList<EanRequisitionRow>> InvoiceEanRequisitionsAsync(int invoiceId)
        => await _access.Session.CallAsync(async clients =>
        {
            // Reads at most 50 requisitions for one invoice. The newest-first order by last
            // modification is applied here, after the read.
            var page = (await clients.Resolve<IInvoiceEanRequisitionApiServiceAsyncClient>().GetInvoiceEanRequisitionsPageAsync(
                new GetInvoiceEanRequisitionsPageRequest
                {
                    Offset = 0,
                    Count = 50,
                    InvoiceIds = new List<int> { invoiceId }
                })).UnwrapValue();
            // Status precedence, traced: a blank Error with SentAt and ProcessedAt both set gives
            // Sendt; only ProcessedAt set gives Behandlet; neither set gives Afventer.
            return page.Entries.OrderByDescending(it => it.CreatedInfo?.ModifiedAt)
                .Select(it =>
                {
                    // The server records a delivery error on `Error` (send-to-Logiq failed) or on
                    // the later `LogiqDeliveryStatusError` (Logiq answered, delivery failed) — a Logiq
                    // state says nothing about whether delivery failed, so the error reads first.
                    var status = !string.IsNullOrWhiteSpace(it.Error)
                        ? Texts.L("Fejl")
                        : it.SentAt is not null ? Texts.L("Sendt") : it.ProcessedAt is not null ? Texts.L("Behandlet") : Texts.L("Afventer");
                    var sentAt = it.SentAt;
                    // The delivery-state column is null while the server reports no state. A state
                    // value not listed here throws through ExhaustiveMatch rather than showing a
                    // blank. Traced for the last column: Error "x" with status error "y" shows
                    // "x"; a blank Error with status error "y" shows "y"; both blank gives null.
                    return new EanRequisitionRow(it.Id, it.CreatedInfo?.ModifiedAt, status, sentAt,
                        it.LogiqDeliveryState switch
                        {
                            LogiqDeliveryState.Received => Texts.L("Modtaget"),
                            LogiqDeliveryState.Processed => Texts.L("Behandlet"),
                            LogiqDeliveryState.Distributed => Texts.L("Leveret"),
                            LogiqDeliveryState.Failed => Texts.L("Levering fejlede"),
                            LogiqDeliveryState.StatusCheckFailed => Texts.L("Status kunne ikke hentes"),
                            null => null,
                            var state => throw ExhaustiveMatch.Failed(state)
                        },
                        // The recorded error wins; a mere poll-read failure shows only when nothing
                        // else explains the state.
                        string.IsNullOrWhiteSpace(it.Error)
                            ? string.IsNullOrWhiteSpace(it.LogiqDeliveryStatusError) ? null : it.LogiqDeliveryStatusError
                            : it.Error);
                })
                .ToList();
        }, nameof(InvoiceEanRequisitionsAsync));

    // One entity's payment links — scoped to the invoice or to the sales order.
    public Task<IReadOnlyList<PaymentLinkRow>> InvoicePaymentLinksAsync(int invoiceId)
        => PaymentLinksAsync("Financial.Invoice", invoiceId);

    /// <summary>
    /// Same reader as the invoice variant. The two lists differ only in the system-name string sent
    /// as RelatedEntityTypeSystemName.
    /// </summary>
    public Task<IReadOnlyList<PaymentLinkRow>> OrderPaymentLinksAsync(int salesOrderId)
        => PaymentLinksAsync("Financial.SalesOrder", salesOrderId);

    // One sales order's shipments, newest first.
    public async Task<IReadOnlyList<ShipmentRow>> OrderShipmentsAsync(int salesOrderId)
        => await _access.Session.CallAsync(async clients =>
        {
            // Filtered by SaleOrderId, up to 100 shipments, and ordered here by CreatedAt.
            var page = (await clients.Resolve<IShippingApiServiceAsyncClient>().GetShipmentPageAsync(
                new GetShipmentPageRequest { Offset = 0, Count = 100, SaleOrderId = salesOrderId })).UnwrapValue();
            // The weight uses up to three decimals in the current culture, followed by the unit's
            // enum name in lower case. For example, 2.5 prints as "2.5" or "2,5" followed by the
            // unit. A missing weight gives null.
            return page.Entries.OrderByDescending(it => it.CreatedAt)
                .Select(it => new ShipmentRow(it.CreatedAt, it.ShippingMethod?.DisplayName,
                    it.TotalWeight is { } weight ? $"{weight.Value:0.###} {weight.Unit.ToString().ToLowerInvariant()}" : null))
                .ToList();
        }, nameof(OrderShipmentsAsync));

    /// <summary>
    /// Filters by one related entity type and one id and reads at most 50 links, newest
    /// modification first. A blank Url becomes null, so the row carries no link.
    /// </summary>
    private async Task<IReadOnlyList<PaymentLinkRow>> PaymentLinksAsync(string relatedEntityType, int relatedEntityId)
        => await _access.Session.CallAsync(async clients =>
        {
            var page = (await clients.Resolve<IPaymentLinkApiServiceAsyncClient>().GetPaymentLinksPageAsync(
                new GetPaymentLinksPageRequest
                {
                    Offset = 0,
                    Count = 50,
                    RelatedEntitiesFilter = new PaymentLinksRelatedEntitiesFilter
                    {
                        RelatedEntityTypeSystemName = relatedEntityType,
                        RelatedEntityIds = new List<int> { relatedEntityId }
                    }
                })).UnwrapValue();
            return page.Entries.OrderByDescending(it => it.CreatedInfo?.ModifiedAt)
                .Select(it => new PaymentLinkRow(it.CreatedInfo?.ModifiedAt, it.PaymentAmount,
                    it.LinkState switch
                    {
                        PaymentLinkState.Active => Texts.L("Aktiv"),
                        PaymentLinkState.PaymentCompleted => Texts.L("Betalt"),
                        PaymentLinkState.Discarded => Texts.L("Kasseret"),
                        PaymentLinkState.PaymentBooked => Texts.L("Bogført"),
                        // A future server enum value this build has no name for — surfaced raw, not guessed.
                        var state => state.ToString()
                    }, string.IsNullOrWhiteSpace(it.Url) ? null : it.Url))
                .ToList();
        }, nameof(PaymentLinksAsync));

    // The dispatch list, keyed by customer, by product instance or by product. Discarded
    // dispatches stay off all of them.
    public Task<IReadOnlyList<DispatchRow>> CustomerDispatchesAsync(int actorId)
        => DispatchesAsync(new GetDispatchesPageRequest { Offset = 0, Count = 100, CustomerId = actorId });

    /// <summary>
    /// Same dispatch reader, filtered by a single product instance id.
    /// </summary>
    public Task<IReadOnlyList<DispatchRow>> InstanceDispatchesAsync(int productInstanceId)
        => DispatchesAsync(new GetDispatchesPageRequest { Offset = 0, Count = 100, ProductInstanceIds = new List<int> { productInstanceId } });

    // Dispatches carrying an instance of this kind.
    public Task<IReadOnlyList<DispatchRow>> ProductDispatchesAsync(int productId)
        => DispatchesAsync(new GetDispatchesPageRequest { Offset = 0, Count = 100, ProductIds = new List<int> { productId } });

    /// <summary>
    /// Discarded dispatches are dropped after the page arrives, so a page of 100 can yield fewer
    /// rows. The date that is shown and sorted on is DispatchedAt, or the last modification when
    /// DispatchedAt is null. The final flag tells whether an invoice is linked.
    /// </summary>
    private async Task<IReadOnlyList<DispatchRow>> DispatchesAsync(GetDispatchesPageRequest request)
        => await _access.Session.CallAsync(async clients =>
        {
            var page = (await clients.Resolve<IDispatchApiServiceAsyncClient>().GetDispatchesPageAsync(request)).UnwrapValue();
            // The fallback arm covers any state not named in the switch. Discarded rows never
            // reach it, because the Where above already removed them.
            return page.Entries.Where(it => it.State != DispatchState.Discarded)
                .OrderByDescending(it => it.DispatchedAt ?? it.CreatedInfo?.ModifiedAt)
                .Select(it => new DispatchRow(it.Id, it.Identifier, it.DispatchedAt ?? it.CreatedInfo?.ModifiedAt,
                    Texts.L(it.State switch
                    {
                        DispatchState.Draft => Texts.K("Kladde"),
                        DispatchState.Dispatched => Texts.K("Leveret"),
                        DispatchState.BookingInProgress => Texts.K("Bogføres"),
                        _ => "Kasseret"
                    }), it.TotalAmount, it.InvoiceId is not null))
                .ToList();
        }, nameof(DispatchesAsync));

    // One sales order's (or invoice's) SMS, through the shared message log filtered by its
    // external-entity relation.
    public Task<IReadOnlyList<SmsRow>> OrderSmsAsync(int salesOrderId)
        => EntitySmsAsync(SmsEntityRelationKind.SalesOrder, salesOrderId);

    /// <summary>
    /// Same entity-relation reader, with the Invoice relation kind.
    /// </summary>
    public Task<IReadOnlyList<SmsRow>> InvoiceSmsAsync(int invoiceId)
        => EntitySmsAsync(SmsEntityRelationKind.Invoice, invoiceId);

    /// <summary>
    /// Invoice mails are found through the email's external source: the type name "Invoice" plus
    /// the invoice id.
    /// </summary>
    public Task<IReadOnlyList<SentMailRow>> InvoiceMailsAsync(int invoiceId)
        => MailsAsync(new GetEmailsPageRequest
        {
            Offset = 0,
            Count = 100,
            ExternalEmailSource = new ExternalEmailSource { SourceType = "Invoice", SourceId = invoiceId }
        });

    /// <summary>
    /// Filters the SMS log by an entity relation, kind plus id, with no unit filter. As in the
    /// customer read, the resend flag is always false.
    /// </summary>
    private async Task<IReadOnlyList<SmsRow>> EntitySmsAsync(SmsEntityRelationKind kind, int entityId)
        => await _access.Session.CallAsync(async clients =>
        {
            var page = (await clients.Resolve<ISmsApiServiceAsyncClient>().GetSmsLogPageAsync(
                new GetSmsLogPageRequest { Offset = 0, Count = 100, EntityRelation = new SmsEntityRelation { Kind = kind, EntityId = entityId } })).UnwrapValue();
            return page.Entries.OrderByDescending(it => it.CreatedInfo?.ModifiedAt)
                .Select(it => new SmsRow(it.Id, it.ExternalId,
                    it.CreatedInfo?.ModifiedAt ?? DateTimeOffset.MinValue, it.FullPhoneNumber, it.Text,
                    SmsStatus(it.SmsStatus), false, it.OriginalSmsMessageLogId is not null))
                .ToList();
        }, nameof(EntitySmsAsync));

    // One sales order's sent emails (`GetEmailsPage`).
    public Task<IReadOnlyList<SentMailRow>> OrderMailsAsync(int salesOrderId)
        => MailsAsync(new GetEmailsPageRequest
        {
            Offset = 0,
            Count = 100,
            ExternalEmailSource = new ExternalEmailSource { SourceType = "SalesOrder", SourceId = salesOrderId }
        });

    // One quote's mail, listed on its print preview — a quote is a "SalesOrderQuote" email source.
    public Task<IReadOnlyList<SentMailRow>> QuoteMailsAsync(int quoteId)
        => MailsAsync(new GetEmailsPageRequest
        {
            Offset = 0,
            Count = 100,
            ExternalEmailSource = new ExternalEmailSource { SourceType = "SalesOrderQuote", SourceId = quoteId }
        });

    // The subscriptions / surveys sections of the customer card — own server calls.
    public async Task<IReadOnlyList<CustomerSubscriptionRow>> CustomerSubscriptionsAsync(
        int actorId, SalesSubscriptionKind kind)
        => await _access.Session.CallAsync(async clients =>
        {
            // Filters by one actor and the requested subscription kind, up to 100 entries.
            var page = (await clients.Resolve<ICustomerSubscriptionApiServiceAsyncClient>()
                .GetCustomerSubscriptionsPageAsync(new GetCustomerSubscriptionsPageRequest
                {
                    Offset = 0,
                    Count = 100,
                    ActorIds = new[] { actorId },
                    Kind = kind
                })).UnwrapValue();
            // Traced with today as the reference: a row that ended yesterday sorts after rows with
            // no end or a future end, because false orders before true. Rows inside each group
            // then order by latest Start first. A missing subscription name shows as an empty
            // string, and a blank subject shows as null.
            return page.Entries
                // Closed subscriptions carry a delete marking — the mockup listed none.
                .Where(it => it.DeleteInfo is not { At: not null })
                .Select(it => new CustomerSubscriptionRow(it.NumericIdentifier,
                    it.Subscription?.DisplayName ?? "", string.IsNullOrWhiteSpace(it.Subject) ? null : it.Subject,
                    it.StartPeriod, it.NextRunAt, it.EndAt))
                // Current ones first — past ends sort last; within each, the latest start first.
                .OrderBy(it => it.EndAt is { } end && end < DateTime.Today).ThenByDescending(it => it.Start)
                .ToList();
        }, nameof(CustomerSubscriptionsAsync));

    /// <summary>
    /// Surveys for one actor through the shared survey reader.
    /// </summary>
    public Task<IReadOnlyList<CustomerSurveyRow>> CustomerSurveysAsync(int actorId)
        => SurveysAsync(new GetSurveyPageRequest { Offset = 0, Count = 100, ActorIds = new[] { actorId } });

    // One instance's surveys — the record's surveys card.
    public Task<IReadOnlyList<CustomerSurveyRow>> InstanceSurveysAsync(int instanceId)
        => SurveysAsync(new GetSurveyPageRequest { Offset = 0, Count = 100, InstanceIds = new[] { instanceId } });

    /// <summary>
    /// Filtered by a SalesOrder subject and the order id, rather than by actor or instance.
    /// </summary>
    public Task<IReadOnlyList<CustomerSurveyRow>> OrderSurveysAsync(int salesOrderId)
        => SurveysAsync(new GetSurveyPageRequest
        {
            Offset = 0,
            Count = 100,
            Subject = new SurveySubjectCriteria
            {
                SubjectKind = SurveySubjectKind.SalesOrder,
                EntityId = salesOrderId
            }
        });

    /// <summary>
    /// The type lookup is read only when surveys came back, so an empty result costs a single call.
    /// </summary>
    private async Task<IReadOnlyList<CustomerSurveyRow>> SurveysAsync(GetSurveyPageRequest request)
        => await _access.Session.CallAsync(async clients =>
        {
            var surveys = (await clients.Resolve<ISurveyApiServiceAsyncClient>()
                .GetSurveyPageAsync(request)).UnwrapValue().Entries;
            // A survey may come without its type loaded — one lookup read resolves the kind's
            // name client-side.
            var types = surveys.Count == 0 ? new Dictionary<int, string>()
                : (await clients.Resolve<ISurveyTypeApiServiceAsyncClient>()
                    .GetSurveyTypesAsync(new GetSurveyTypesRequest())).UnwrapValue().Entities
                    .ToDictionary(it => it.Id, it => it.DisplayName);
            // The type name falls back in order: the loaded type's name, then the lookup by
            // TypeId, then an empty string. Rows sort newest first by SubmittedAt, or by last
            // modification when unsubmitted. The last column carries the subject's identifier only
            // for sales-order subjects.
            return surveys
                .Select(it => new CustomerSurveyRow(it.Id, it.Type?.DisplayName
                        ?? types.GetValueOrDefault(it.TypeId)
                        ?? "",
                    it.SubmittedAt, it.CreatedInfo?.ModifiedAt,
                    it.Subject is { SubjectKind: SurveySubjectKind.SalesOrder } ? it.Subject.EntityIdentifier : null))
                .OrderByDescending(it => it.SubmittedAt ?? it.CreatedAt)
                .ToList();
        }, nameof(SurveysAsync));

    // The customer card's "Udsendte emails" list — reads the mails sent to the selected actor.
    public Task<IReadOnlyList<SentMailRow>> CustomerMailsAsync(int actorId)
        => MailsAsync(new GetEmailsPageRequest { Offset = 0, Count = 100, RecipientActorId = actorId });

    /// <summary>
    /// Shared reader behind every mail list. Rows go newest first by last modification, with
    /// DateTimeOffset.MinValue when none is recorded. An unlisted status shows its enum name, and a
    /// blank error message becomes null.
    /// </summary>
    private async Task<IReadOnlyList<SentMailRow>> MailsAsync(GetEmailsPageRequest request)
        => await _access.Session.CallAsync(async clients =>
        {
            var page = (await clients.Resolve<IEmailApiServiceAsyncClient>().GetEmailsPageAsync(request)).UnwrapValue();
            // Recipients are joined with ", " and OfType drops those without an address. For
            // example, recipients with "a@x" and no email give "a@x". A null recipient list gives
            // an empty string.
            return page.Entries.OrderByDescending(it => it.CreatedInfo?.ModifiedAt)
                .Select(it => new SentMailRow(it.CreatedInfo?.ModifiedAt ?? DateTimeOffset.MinValue,
                    string.Join(", ", (it.Recipients ?? new List<EmailRecipient>())
                        .Select(recipient => recipient.EmailAndName?.Email).OfType<string>()),
                    it.Subject ?? "",
                    it.Status switch
                    {
                        EmailEntityStatus.Queued => Texts.L("I kø"),
                        EmailEntityStatus.Sent => Texts.L("Sendt"),
                        EmailEntityStatus.Failed => Texts.L("Fejlet"),
                        var status => status.ToString()
                    }, string.IsNullOrWhiteSpace(it.ErrorMessage) ? null : it.ErrorMessage))
                .ToList();
        }, nameof(MailsAsync));

    // The message shown while SMS is switched off.
    public static string SmsBlocked => Texts.L("SMS er slået fra for demovirksomheden — der sendes ingen beskeder herfra.");

    /// <summary>
    /// Resends one logged SMS by its external id. The caller gets no result beyond completion.
    /// </summary>
    public async Task ResendSmsAsync(int externalId)
    {
        if (_access.Session.IsSmsBlocked)
        {
            // The block check comes before any server call, so nothing is resent while SMS is
            // switched off. The caller receives the SmsBlocked text as the exception message.
            throw new InvalidOperationException(SmsBlocked);
        }
        await _access.Session.CallAsync(async clients =>
            (await clients.Resolve<ISmsApiServiceAsyncClient>().ResendSmsMessageAsync(
                new ResendSmsMessageCommand { ExternalId = externalId })).UnwrapValue(),
            nameof(ResendSmsAsync));
    }

    /// Sends one SMS through accounting; returns null on success, the user's message otherwise.
    public async Task<string?> SendSmsAsync(string phone, string message)
    {
        // Unlike the resend, a block returns the message instead of throwing, which keeps the
        // null-means-success contract.
        if (_access.Session.IsSmsBlocked)
        {
            return SmsBlocked;
        }
        // Phone and message are both trimmed before sending. The unit id comes from the register
        // access.
        var result = await _access.Session.CallAsync(async clients =>
            (await clients.Resolve<IAccountingActorApiServiceAsyncClient>().SendSmsInAccountingAsync(
                new SendSmsInAccountingCommand
                {
                    Message = message.Trim(),
                    OrganizationalUnitId = _access.OrganizationalUnitId,
                    PhoneNumber = phone.Trim()
                })).UnwrapValue(), nameof(SendSmsAsync));
        // Any result kind other than Success counts as failure. It shows the server's Error text
        // when present, otherwise the result kind's name.
        return result.ResultKind == SendSmsInAccountingResultKind.Success ? null : result.Error ?? result.ResultKind.ToString();
    }

    // The returbeviser list (Kundekreditter) — a fetch on open, the server is source.
    public async Task<IReadOnlyList<ExchangeLabelRow>> ExchangeLabelsAsync(string search)
        => await _access.Session.CallAsync(async clients =>
        {
            // Sets no unit filter. It runs one pattern search over up to 100 labels and keeps the
            // server's order.
            var page = (await clients.Resolve<IExchangeLabelApiServiceAsyncClient>().GetExchangeLabelPageAsync(
                new GetExchangeLabelPageRequest
                {
                    Offset = 0,
                    Count = 100,
                    SearchPattern = Pattern(search)
                })).UnwrapValue();
            // The kind text is Pr. produkt only for the per-sale-item kind. Any other kind, or a
            // missing label, falls to Pr. salgslinje. A missing label also gives a MinValue
            // creation date and false for the used and returned flags.
            return page.Entries.Select(it => new ExchangeLabelRow(it.Id, it.Identifier,
                it.ExchangeLabel?.Kind == ExchangeLabelKind.ExchangeLabelPerSaleItem ? Texts.K("Pr. produkt") : Texts.K("Pr. salgslinje"),
                it.Sale?.Identifier, it.ReturnSale?.Identifier,
                it.ExchangeLabel?.CreatedInfo?.ModifiedAt ?? DateTimeOffset.MinValue,
                it.ExchangeLabel?.ActivationDate, it.ExchangeLabel?.Quantity,
                it.ExchangeLabel?.IsUsed ?? false, it.ExchangeLabel?.IsReturned ?? false,
                it.IsExpired)).ToList();
        }, nameof(ExchangeLabelsAsync));

    // The customers list: one page read of actors in the customer role, each with its first
    // phone, email and address.
    public async Task<IReadOnlyList<CustomerRow>> CustomersAsync(string? search)
        => await _access.Session.CallAsync(async clients =>
        {
            // Searches only actors whose role system name is "Customer", up to 100, with a blank
            // search sending no pattern.
            var page = (await clients.Resolve<IActorApiServiceAsyncClient>().GetActorsPageAsync(
                new GetActorsPageRequest
                {
                    Offset = 0,
                    Count = 100,
                    RoleSystemName = "Customer",
                    SearchPattern = Pattern(search),
                    // Only the properties `CustomerRow`'s mapping reads.
                    PropertiesToLoad = ActorProperties.ExternalDataRecord | ActorProperties.TaxInfo
                                       | ActorProperties.Fields | ActorProperties.Phones
                                       | ActorProperties.Emails | ActorProperties.Addresses
                })).UnwrapValue();
            // Only the first phone, email and address are used. Traced address: "L1", "1000", "D"
            // gives "L1, 1000 D". Only the postal code gives "1000", and all three null gives an
            // empty string, not null.
            return page.Entries.Select(it => new CustomerRow(it.Id, it.ActorText ?? "",
                it.Phones?.FirstOrDefault()?.Phone?.Number,
                it.Emails?.FirstOrDefault()?.Email?.Address,
                it.Addresses?.FirstOrDefault() is { } address
                    ? $"{address.AddressLine1}, {address.PostalCode} {address.PostalDistrict}".Trim(' ', ',') : null)).ToList();
        }, nameof(CustomersAsync));

    // A blank search sends no pattern at all.
    private static Optional<string> Pattern(string? search)
        => string.IsNullOrWhiteSpace(search) ? null : Optional.ToOptional(search.Trim());

    /// <summary>
    /// Display text for each SMS status. Some pass through Texts.L and the rest are literal, and
    /// any value not listed shows as Ukendt.
    /// </summary>
    private static string SmsStatus(SmsStatusKind status) => status switch
    {
        SmsStatusKind.Sent => "Afsendt",
        SmsStatusKind.Retrieved => "Modtaget",
        SmsStatusKind.Refused => "Afvist",
        SmsStatusKind.MissingConsent => Texts.L("Mangler samtykke"),
        SmsStatusKind.FailedToSend => "Fejl ved afsendelse",
        SmsStatusKind.UnknownNumber => "Ukendt nummer",
        SmsStatusKind.NoStatus => Texts.L("Ingen status"),
        SmsStatusKind.SmsProviderSettingsMissing => Texts.L("Slået fra i opsætningen"),
        SmsStatusKind.NumberViolationError => Texts.L("Afsender ikke sat op"),
        SmsStatusKind.ResentMessage => "Gensendt",
        _ => "Ukendt"
    };
}
