/*
 * Presents the register's sales orders, both as a list and as single orders, and carries out the
 * order actions that go to the server: invoicing, dispatch, completion, click-and-collect, online
 * payments, mail, attachments and serial numbers. Every remote call goes through
 * access.Session.CallAsync. The list, the order detail and the order captions are also written to
 * access.Cache, so the list and detail methods can fall back to the cached copy when an
 * OfflineException is thrown. Captions, stores and the user's accessible units are also kept in
 * fields on the instance, so one SalesOrders object should be reused across calls. A dispatch is
 * two server steps: the dispatch is created, then applied.
 */
using System.Globalization;
using System.Net;
using System.Text.RegularExpressions;
using Qualara.ApplicationBuilder.Web.ServiceClients;
using Qualara.Communication.Web.ServiceClients;
using Qualara.Accounting.Web.ServiceClients;
using Qualara.Actors.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.EavFields.Entities;
using Qualara.Financial.Web.ServiceClients;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.Media.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.Orders;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.Store;
using ExhaustiveMatching;
using Localization = Qualara.PointOfSale.OfflinePos.Store.Localization.Texts;
using Qualara.Security.Web.ServiceClients;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>Salgsordrerne bag registerets ordreliste – listen offline (det er en liste,
/// ikke en offline-workflow).</summary>
public sealed class SalesOrders
{
  public const string ListName = "SaleOrderList";
  /// <summary>
  /// Set by CaptionsAsync or FetchCaptionsAsync and never cleared, so once set every later
  /// CaptionsAsync call returns it at once.
  /// </summary>
  private OrderCaptions? _captions;

  /// <summary>Hvor mange der højst hentes. Der hentes op til <see cref="MaxListed"/> i sider
  /// af <see cref="PageSize"/>.</summary>
  public const int MaxListed = 300;
  /// <summary>
  /// Also the chunk size in SummariesAsync. With MaxListed at 300, ListAsync makes at most three
  /// page requests, at offsets 0, 100 and 200.
  /// </summary>
  private const int PageSize = 100;

  /// <summary>De butikker brugeren har adgang til (<c>GetAccessibleOrganizationalUnits</c>)
  /// – cachet som <c>(bruger, butikker)</c> til logind skifter.</summary>
  private (int UserId, IReadOnlySet<int> Ous)? _accessible;
  /// <summary>
  /// Supplies the server session, the local cache, the current organizational unit and the
  /// signed-in user id that every method here relies on.
  /// </summary>
  private readonly RegisterAccess access;
  /// <summary>
  /// Filled by the first StoresAsync call and then reused for the lifetime of this instance.
  /// </summary>
  private IReadOnlyList<(int Id, string Name)>? _stores;

  public SalesOrders(RegisterAccess access)
  {
    this.access = access;
  }

  /// <summary>De states en ordre kan stå i, fælles for alle ordrer, til server-filteret.</summary>
  public static IReadOnlyList<StateOption> States =>
  [
    .. StateNames.Select(it => new StateOption((int)it.Key, Localization.L(it.Value)))
  ];

  /// <summary>Hvad en salgsordre kaldes i denne database.</summary>
  public async Task<OrderCaptions> CaptionsAsync()
  {
    // The in-memory copy wins. After that comes the persisted setting, and only then a server
    // call.
    if (_captions is { } current) return current;

    // Cachet som én tekst, så det også virker offline.
    var cached = access.Cache.GetSetting("salesorder_captions")?.Split('|');
    // The setting is stored as "Singular|Plural", so a valid value splits into exactly two parts.
    // Anything else, including a caption that itself contains '|', falls through to a blocking
    // fetch.
    if (cached?.Length == 2)
    {
      _captions = new OrderCaptions(cached[0], cached[1]);
      // The cached words are returned right away. The fetch is not awaited, so it refreshes
      // _captions and the stored setting for later calls.
      _ = FetchCaptionsAsync(); // i baggrunden
      return _captions;
    }

    // Det virkelige LocalizableCaption-endpoint; en fejl (den findes ikke offline)
    // falder til standardordene.
    await FetchCaptionsAsync();
    // FetchCaptionsAsync only sets _captions on success or in its catch, so this fallback covers
    // the case where neither happened.
    return _captions ?? OrderCaptions.Default;
  }

  private async Task FetchCaptionsAsync()
  {
    try
    {
      // Each nullable entry from the caption list is unwrapped. Entries that come back empty are
      // dropped by the OfType filter on the next line.
      var captions = (await access.Session.CallAsync(async clients =>
        (await clients.Resolve<ILocalizableCaptionApiServiceAsyncClient>()
          .GetLocalizableCaptionsAsync(new GetLocalizableCaptionsRequest())).UnwrapValue()))
        .Select(it => it.GetValueOrDefault());
      // Only the sales-order entity kind is used. If it is missing, caption is null and both words
      // fall back to the defaults below.
      var caption = captions.OfType<LocalizableCaption>().FirstOrDefault(it => it.EntityKind == LocalizableCaptionEntityKind.SalesOrder);
      // Capital returns null for blank text, so a blank server caption also falls back to the
      // default word.
      _captions = new OrderCaptions(
        Capital(caption?.SingularCaption) ?? "Salgsordre",
        Capital(caption?.PluralCaption) ?? "Salgsordrer");
      // Persisted in the same "Singular|Plural" form that CaptionsAsync splits, which lets later
      // sessions show the captions without a connection.
      access.Cache.SetSetting("salesorder_captions", _captions.Singular + "|" + _captions.Plural);
    }
    catch (MisaviaCallException)
    {
      // Only the call exception is caught here, and ??= keeps captions that were already loaded
      // from cache. Any other exception propagates to the caller.
      _captions ??= OrderCaptions.Default; // aldrig cachét før, og ingen forbindelse
    }
  }

  /// <summary>Ordrerne. Cachen ligger pr. stateliste (og pr. søgning), så listen også kan
  /// vises offline.</summary>
  public async Task<IReadOnlyList<SalesOrderListItem>> ListAsync(
    string? search, IReadOnlyList<int> states,
    SalesOrderListFilter? filter = null)
  {
    filter ??= SalesOrderListFilter.None;
    // The cache key is the comma-joined state ids, plus "|" and the filter key when a filter is
    // set. For example, states 1 and 2 without a filter give "1,2".
    var key = filter.IsNone
      ? string.Join(",", states)
      : string.Join(",", states) + "|" + filter.Key;
    try
    {
      var all = new List<SalesOrderListItem>();
      // Pages are fetched in order until a short page comes back or MaxListed is reached. For
      // example, 250 matching orders give pages of 100, 100 and 50, and the loop stops after the
      // third.
      for (var offset = 0; offset < MaxListed; offset += PageSize)
      {
        var page = await PageAsync(search, states, filter, offset);
        all.AddRange(page.Select(Summary));
        // A page with exactly PageSize entries costs one more request, which returns fewer entries
        // and ends the loop. For example, exactly 100 orders take two calls.
        if (page.Count < PageSize) break;
      }

      // Med søgning cachés resultatet til netop den søgning – den ene cache-nøgle ville
      // blive ved med at overskrive lokalvisnings-listen.
      access.Cache.Put("salesorders", string.IsNullOrWhiteSpace(search) ? key : SearchKey(key, search), all.ToOrderJson());
      // A search result goes under its own key from SearchKey, for example "1,2|q:foo" for the
      // search " Foo ". An empty or blank search overwrites the plain list for these states.
      return all;
    }
    catch (OfflineException) when (Cached(search, states, filter) is { } cached)
    {
      // Reached only on an OfflineException, and only when Cached finds something. With no cached
      // data, the exception goes on to the caller, as do all other exceptions.
      return cached;
    }
  }

  /// <summary>
  /// Callers pass only searches that are not blank, which is why the null-forgiving operator is
  /// used. Trimming and lowercasing make " Foo" and "foo" share one entry.
  /// </summary>
  private static string SearchKey(string key, string? search)
  {
    return key + "|q:" + search!.Trim().ToLowerInvariant();
  }

  /// <summary>Det der er cachét: den virkelige stateliste og (ved søgning) den søgning der
  /// skete sidst.</summary>
  public IReadOnlyList<SalesOrderListItem>? Cached(string? search, IReadOnlyList<int> states,
    SalesOrderListFilter? filter = null)
  {
    filter ??= SalesOrderListFilter.None;
    var key = filter.IsNone
      ? string.Join(",", states)
      : string.Join(",", states) + "|" + filter.Key;
    // Trimmed here so that a blank search counts as no search.
    var text = search?.Trim() ?? "";

    var unfiltered = access.Cache.Get("salesorders", key);
    // The cache entry for the search itself is looked up only when there is search text.
    var searched = text.Length == 0 ? null : access.Cache.Get("salesorders", SearchKey(key, text));
    // Null means nothing has been cached for these states and this filter. An empty list means
    // there was a cache, but nothing in it matched.
    if (unfiltered is null && searched is null) return null;

    // The cached plain list is searched locally, case-insensitively, over the identifier, subject,
    // customer name and product instance, joined with spaces. With no search text, every cached
    // entry matches.
    var matching = ListOf(unfiltered).Where(it => text.Length == 0
      || $"{it.Identifier} {it.Subject} {it.CustomerName} {it.ProductInstance}".Contains(text, StringComparison.CurrentCultureIgnoreCase));
    // The server's result for this exact search comes first. Local matches are appended after it,
    // and DistinctBy keeps the first entry for each order id, so an order found both ways is
    // listed once.
    return ListOf(searched).Concat(matching).DistinctBy(it => it.Id).ToList();

    static List<SalesOrderListItem> ListOf(CachedPayload? payload) =>
      payload is null ? [] : payload.Payload.FromOrderJson<List<SalesOrderListItem>>();
  }

  /// <summary>
  /// Returns the identifier of the newest invoice (highest id) on the order that is booked or has
  /// payment in progress and still has an amount remaining. Returns null when no invoice qualifies.
  /// </summary>
  public async Task<string?> PayableInvoiceAsync(int salesOrderId)
  {
    return await access.Session.CallAsync(async clients =>
    {
      var invoices = (await clients.Resolve<IInvoiceApiServiceAsyncClient>().GetInvoicesBySalesOrderAsync(new GetInvoicesBySalesOrderRequest { SalesOrderId = salesOrderId })).UnwrapValue();
      return invoices
             .Where(it => it.State is InvoiceState.Booked or InvoiceState.PaymentInProgress && it.RemainingAmount > 0)
             .OrderByDescending(it => it.Id)
             .Select(it => it.Identifier)
             .FirstOrDefault();
    });
  }

  /// <summary>Spørgsmålet før en faktureret ordre afsluttes – kun når ordren er påbegyndt eller
  /// udført, er faktureret, og enten ikke bruger lager eller er leveret; ellers <c>null</c>.</summary>
  public async Task<OrderCompletionQuestion?> CompletionQuestionAsync(int salesOrderId, int? invoiceId)
  {
    // Null is returned unless the order is in progress or work done and fully invoiced, and either
    // uses no stock or is fully dispatched. A missing order also gives null.
    return await access.Session.CallAsync(async clients =>
    {
      var order = (await clients.Resolve<ISalesOrderApiServiceAsyncClient>().GetSalesOrderAsync(new GetSalesOrderRequest { Id = salesOrderId })).UnwrapValue().GetValueOrDefault();
      var needsQuestion = order is { State: SalesOrderState.InProgress or SalesOrderState.WorkDone, InvoiceState: SalesOrderInvoiceState.FullyInvoiced } &&
                          (!order.IsStockUsed || order.DispatchState == SalesOrderDispatchState.FullyDispatched);
      if (!needsQuestion) return null;

      // The invoice is looked up only when an id is given. Its identifier may therefore be null
      // inside the returned question.
      var invoice = invoiceId is { } id
        ? (await clients.Resolve<IInvoiceApiServiceAsyncClient>().GetInvoiceAsync(new GetInvoiceRequest { Id = id })).UnwrapValue().GetValueOrDefault()
        : null;
      return new OrderCompletionQuestion(invoice?.Identifier);
    });
  }

  /// <summary>Om en faktura kan laves på ordren, og om den kan leveres, efter ordrens
  /// indstillinger i Sapera.</summary>
  public async Task<OrderInvoicing> InvoicingAsync(int salesOrderId)
  {
    // The checks run in order and stop at the first that blocks: order state and invoice state,
    // the invoicing setting, forced bulk invoicing for the customer, and line states. Only then
    // are the simple flow and dispatch decided.
    return await access.Session.CallAsync(async clients =>
    {
      var order = (await clients.Resolve<ISalesOrderApiServiceAsyncClient>().GetSalesOrderAsync(
        new GetSalesOrderRequest { Id = salesOrderId,
          PropertiesToLoad = Optional.ToOptional(SalesOrderProperties.SalesOrderItems) })).UnwrapValue().GetValueOrDefault();
      // Only orders in progress or work done, and not yet fully invoiced, can be invoiced here. A
      // missing order gives None too.
      if (order is null || order.State is not (SalesOrderState.InProgress or SalesOrderState.WorkDone)
                       || order.InvoiceState is not (SalesOrderInvoiceState.None or SalesOrderInvoiceState.PartlyInvoiced))
        return OrderInvoicing.None;

      // Both settings are read at the current organizational unit's level in a single call.
      var settings = (await clients.Resolve<ISettingsApiServiceAsyncClient>()
        .GetSettingValuesOnlyAsync(new GetSettingValuesOnlyRequest
        {
          CategorySystemName = "SalesOrderCategory",
          SettingSystemNames = ["SalesOrderSimpleInvoiceFlow", "SupportInvoicing"],
          LevelId = new LevelId
          {
            Id = access.OrganizationalUnitId,
            TypeSystemName = "OrganizationalUnit"
          }
        })).UnwrapValue();

      // A missing simple-flow setting counts as false.
      var simpleFlow = settings.FirstOrDefault(it => it.SystemName == "SalesOrderSimpleInvoiceFlow")?.BoolValue ?? false;

      // Only an explicit false blocks invoicing. A missing SupportInvoicing setting leaves it
      // allowed.
      if (settings.FirstOrDefault(it => it.SystemName == "SupportInvoicing")?.BoolValue == false)
        return OrderInvoicing.None;

      int? customerId = order.Customer?.ActorId;
      if (customerId is { } actorId)
      {
        var debtor = (await clients.Resolve<IDebtorCategoryApiServiceAsyncClient>()
          .GetActorDebtorPreferencesAsync(new GetActorDebtorPreferencesRequest
          {
            ActorId = actorId,
            OrganizationalUnitId = Optional.ToOptional(access.OrganizationalUnitId)
          })).UnwrapValue().GetValueOrDefault();
        // A customer whose debtor preferences force bulk invoicing cannot be invoiced one order at
        // a time.
        if (debtor?.ShouldForceBulkInvoicing == true) return OrderInvoicing.None;
      }

      // En linje hvis tilstand spærrer for fakturering, spærrer hele ordren.
      var lines = order.SalesOrderItems ?? [];
      // The item-state list is fetched only when some line carries a state id. Blocking ids are
      // those whose state has ShouldBlockInvoicing set.
      if (lines.Any(it => it.StateId is not null))
      {
        var states = (await clients.Resolve<ISalesOrderItemStateApiServiceAsyncClient>()
          .GetSalesOrderItemStatesAsync(new GetSalesOrderItemStatesRequest())).UnwrapValue();
        var blocking = states.Select(it => it.GetValueOrDefault())
          .Where(it => it is { ShouldBlockInvoicing: true }).Select(it => it!.Id).ToHashSet();
        if (lines.Any(it => it.StateId is { } id && blocking.Contains(id)))
          return new OrderInvoicing(false, false,
            Localization.L("En linjes tilstand spærrer for fakturering."));
      }

      // In the simple flow, dispatch is never offered. The second argument is true only when the
      // order has lines.
      if (simpleFlow) return new OrderInvoicing(false, lines.Count > 0, null);

      // Levering kræver, at afdelingen bruger lager og understøtter leveringer, og at der
      // er noget tilbage at levere.
      var canDispatch = false;
      // A fully dispatched order keeps canDispatch false without reading any settings.
      if (order.DispatchState is SalesOrderDispatchState.None or SalesOrderDispatchState.PartlyDispatched)
      {
        var level = new LevelId
        {
          Id = access.OrganizationalUnitId,
          TypeSystemName = "OrganizationalUnit"
        };
        // A missing stock setting counts as false, so no stock means no dispatch.
        var useStock = (await clients.Resolve<ISettingsApiServiceAsyncClient>()
          .GetSettingValuesOnlyAsync(new GetSettingValuesOnlyRequest
          {
            CategorySystemName = "inventory.stock",
            SettingSystemNames = ["inventory.use.stock"],
            LevelId = level
          })).UnwrapValue().FirstOrDefault()?.BoolValue ?? false;
        // A missing dispatch setting counts as true, unlike the stock setting above.
        var supportsDispatches = (await clients.Resolve<ISettingsApiServiceAsyncClient>()
          .GetSettingValuesOnlyAsync(new GetSettingValuesOnlyRequest
          {
            CategorySystemName = "FinancialRoot",
            SettingSystemNames = ["SupportDispatchesSetting"],
            LevelId = level
          })).UnwrapValue().FirstOrDefault()?.BoolValue ?? true;
        // At least one line must have a positive remainder from DispatchRemaining. That is only
        // lines with inventory data and no part-sale stock account, for example quantity 5, 2
        // dispatched and 1 allocated on invoices leaves 2. The remainder is floored at 0.
        canDispatch = useStock && supportsDispatches && lines.Any(it => DispatchRemaining(it) > 0);
      }
      // Reached in the normal flow with dispatch decided. The first argument is true here, unlike
      // every earlier return.
      return new OrderInvoicing(true, false, null) { CanDispatch = canDispatch };
    });
  }

  /// <summary>Hvad der endnu kan leveres på en vare. En vare uden lager leveres ikke – den er
  /// betjent når ordren er faktureret.</summary>
  private static decimal DispatchRemaining(SalesOrderItem item) =>
    item.ContraAccountSettings?.PartSaleStockAccountNumber is null && item.InventoryItemData is not null
      ? Math.Max(0m, item.Quantity - (item.DispatchedQuantity + item.AllocatedOnInvoiceQuantity))
      : 0;

  /// <summary>Hvad der endnu kan leveres, pr. vare.</summary>
  public async Task<IReadOnlyList<DispatchLine>> DispatchLinesAsync(int salesOrderId)
  {
    // Throws when the order no longer exists. Only lines with something left to dispatch are
    // returned, in line order, each flagged when its item needs a serial number that has not been
    // chosen.
    return await access.Session.CallAsync(async clients =>
      (((await clients.Resolve<ISalesOrderApiServiceAsyncClient>().GetSalesOrderAsync(new GetSalesOrderRequest { Id = salesOrderId, PropertiesToLoad = Optional.ToOptional(SalesOrderProperties.SalesOrderItems) })).UnwrapValue().GetValueOrDefault()
        ?? throw new InvalidOperationException(Localization.L("Ordren findes ikke længere i Sapera"))).SalesOrderItems ?? []).Where(it => DispatchRemaining(it) > 0).OrderBy(it => it.Order)
        .Select(it => new DispatchLine(it.Id, it.InventoryItemData!.DisplayName ?? "", DispatchRemaining(it),
          it.InventoryItemData!.IsProductInstanceRequired && it.InventoryItemData.InstanceId is null)).ToList());
  }

  /// <summary>Laver og sender én levering. Ordren hentes frisk lige her, for linjerne og
  /// møntsorten skal passe til den vare der leveres – af den cachede liste ville beløbet fra
  /// en gammel ordre blive sendt med.</summary>
  public async Task DispatchAsync(int salesOrderId, IReadOnlyDictionary<int, decimal> quantities)
  {
    // The command is built from a fresh copy of the order, so prices, discounts and currency match
    // the server's current lines.
    var command = await access.Session.CallAsync(async clients =>
    {
      var order = (await clients.Resolve<ISalesOrderApiServiceAsyncClient>().GetSalesOrderAsync(new GetSalesOrderRequest { Id = salesOrderId, PropertiesToLoad = Optional.ToOptional(SalesOrderProperties.SalesOrderItems) })).UnwrapValue().GetValueOrDefault()
                  ?? throw new InvalidOperationException(Localization.L("Ordren findes ikke længere i Sapera"));
      // Only lines with a positive requested quantity and inventory data take part. Ids in
      // quantities that are not on the order are ignored.
      var lines = (order.SalesOrderItems ?? []).Where(it => quantities.GetValueOrDefault(it.Id) > 0 && it.InventoryItemData is not null)
        .OrderBy(it => it.Order).ToList();
      // An empty selection, or a selection of zero quantities, stops before anything is sent.
      if (lines.Count == 0) throw new InvalidOperationException(Localization.L("Vælg det, der skal leveres."));
      // Any chosen line that needs a serial number and has none stops the whole dispatch. The
      // error names the first such line.
      if (lines.FirstOrDefault(it => it.InventoryItemData!.IsProductInstanceRequired && it.InventoryItemData.InstanceId is null) is { } missing)
        throw new InvalidOperationException(Localization.LF("Vælg serienummervaren på {0}, før den leveres.", missing.InventoryItemData!.DisplayName));

      var updates = new List<IModelUpdateContract<Dispatch>>();
      // The currency is set only when the order has one.
      if (order.Currency is { } currency) updates.Add(new ChangeDispatchCurrencyModelUpdate { Currency = currency });
      // quantities[it.Id] cannot miss here, because the filter above kept only ids present with a
      // positive value.
      foreach (var it in lines)
      {
        // Aldrig flere end der kan leveres.
        var quantity = Math.Min(quantities[it.Id], DispatchRemaining(it));
        // Rabatten splittes i samme forhold som antallet.
        updates.Add(new CreateDispatchItemModelUpdate
        {
          Price = it.Price,
          Quantity = quantity,
          ManualDiscountAmount = it.Quantity == 0 ? 0 :
            Math.Round(it.ManualDiscountAmount * quantity / it.Quantity, 2),
          FinancialData = it.FinancialData,
          InventoryItemData = it.InventoryItemData,
          SalesOrderItemReference = new SalesOrderItemStrictReference
          {
            SalesOrderId = order.Id,
            SalesOrderIdentifier = order.Identifier,
            SalesOrderItemId = it.Id
          },
          IsExemptVat = Optional.ToOptional(it.IsExemptVat),
          Location = it.Location is { } location ? Optional.ToOptional(location) : null,
          RelatedItem = it.RelatedItem is { } related ? Optional.ToOptional(related) : null,
          IsProductInstancePurchase = it.IsProductInstancePurchase ? Optional.ToOptional(true) : null,
          SuggestedNetPrice = it.SuggestedNetPrice is { } net ? Optional.ToOptional(net) : null,
          Uuid = Optional.ToOptional(Guid.NewGuid())
        });
      }
      // Each customer part is sent only when present. The actor needs a customer actor id, the
      // address needs a first line, and email and phone must not be blank.
      updates.Add(new SetDispatchCustomerDataModelUpdate
      {
        Actor = order.Customer?.ActorId is { } actorId
          ? new Optional<SalesActorDescriptor> { Value = new SalesActorDescriptor { ActorId = actorId, FullName = order.Customer!.FullName ?? "", Identification = order.Customer.Identification ?? "", OrganizationIdentifier = order.Customer.OrganizationIdentifier ?? "" } }
          : null,
        Address = string.IsNullOrEmpty(order.Address?.AddressLine1) ? null : new Optional<AddressDescriptor> { Value = order.Address },
        Email = string.IsNullOrWhiteSpace(order.Email) ? null : new Optional<string> { Value = order.Email },
        Phone = string.IsNullOrWhiteSpace(order.PhoneNumber) ? null : new Optional<string> { Value = order.PhoneNumber }
      });
      // The dispatch belongs to the order's own organizational unit, not the register's unit.
      updates.Add(new ChangeDispatchModelUpdate() { OrganizationalUnitId = Optional.ToOptional(order.OrganizationalUnitId) });
      return new CreateDispatchCommand
      {
        OrganizationalUnitId = Optional.ToOptional(order.OrganizationalUnitId),
        UniqueId = Optional.ToOptional(Guid.NewGuid()),
        ModelUpdates = updates
      };
    });
    // Creating the dispatch is a separate call from building it. A non-success code stops before
    // applying.
    var result = await access.Session.CallAsync(async clients =>
      (await clients.Resolve<IDispatchApiServiceAsyncClient>().CreateDispatchAsync(command)).UnwrapValue());
    if (result.Code != CreateDispatchResultCode.Success)
      throw new InvalidOperationException(Localization.LF("Sapera lavede ikke leveringen: {0}", result.Code));

    // If applying fails, the dispatch already exists on the server as a draft, which is what the
    // error message says.
    var apply = await access.Session.CallAsync(async clients =>
      (await clients.Resolve<IDispatchApiServiceAsyncClient>().ApplyDispatchAsync(new ApplyDispatchCommand { DispatchId = result.Id })).UnwrapValue());
    if (apply.Code != ApplyDispatchResultCode.Success)
      throw new InvalidOperationException(Localization.LF("Leveringen er gemt som kladde, men Sapera leverede den ikke: {0}", apply.Code));
  }

  /// <summary>Which of the order's tabs hold something: tasks, worklogs, SMS, sent mails, child orders, surveys,
  /// shipments and payment links.</summary>
  public async Task<OrderTabsWithData> TabsWithDataAsync(int salesOrderId)
  {
    return await access.Session.CallAsync(async clients =>
    {
      // The seven financial kinds are checked in one call. Only kinds reported with data go into
      // the set.
      var financial = (await clients.Resolve<IFinancialDataExistenceApiServiceAsyncClient>().CheckFinancialRelatedDataExistenceAsync(new()
      {
        RelatedEntityId = salesOrderId,
        RelatedEntitiesToCheck = new[]
        {
          FinancialDataExistenceKind.SalesOrderTask, FinancialDataExistenceKind.SalesOrderTaskWorklog, FinancialDataExistenceKind.SalesOrderSms,
          FinancialDataExistenceKind.ChildSalesOrder, FinancialDataExistenceKind.SalesOrderSurveys, FinancialDataExistenceKind.Shipments,
          FinancialDataExistenceKind.SalesOrderPaymentLink,
        }.ToOptional()
      })).UnwrapValue().Where(it => it.HasData.GetValueOrDefault()).Select(it => it.RelatedEntityKind).ToHashSet();
      // Sent mails are checked by a separate communication service. Any kind reported with data
      // makes this true.
      var mails = (await clients.Resolve<ICommunicationDataExistenceApiServiceAsyncClient>().CheckCommunicationDataExistenceAsync(new()
      {
        RelatedEntityId = salesOrderId,
        RelatedEntitiesToCheck = new[] { CommunicationDataExistenceKind.SourceSentEmails }.ToOptional()
      })).UnwrapValue().Any(it => it.HasData.GetValueOrDefault());
      // The eight flags are passed in the order the summary lists them, with sent mails in fourth
      // place.
      return new OrderTabsWithData(financial.Contains(FinancialDataExistenceKind.SalesOrderTask),
        financial.Contains(FinancialDataExistenceKind.SalesOrderTaskWorklog), financial.Contains(FinancialDataExistenceKind.SalesOrderSms),
        mails, financial.Contains(FinancialDataExistenceKind.ChildSalesOrder), financial.Contains(FinancialDataExistenceKind.SalesOrderSurveys),
        financial.Contains(FinancialDataExistenceKind.Shipments), financial.Contains(FinancialDataExistenceKind.SalesOrderPaymentLink));
    });
  }

  /// <summary>Om ordren har abonnementer og lejer.</summary>
  public async Task<(bool Subscriptions, bool Rentals)> SubscriptionsAndRentalsExistAsync(int salesOrderId)
  {
    // The two existence checks run one after the other through the same client.
    return await access.Session.CallAsync(async clients =>
    {
      var orders = clients.Resolve<ISalesOrderApiServiceAsyncClient>();
      var subscriptions = (await orders.CheckSalesOrderCustomerSubscriptionsExistenceAsync(new CheckSalesOrderCustomerSubscriptionsExistenceRequest { SalesOrderId = salesOrderId })).UnwrapValue().Exist;
      var rentals = (await orders.CheckSalesOrderInstanceRentalsExistenceAsync(new CheckSalesOrderInstanceRentalsExistenceRequest { SalesOrderId = salesOrderId })).UnwrapValue().Exist;
      return (subscriptions, rentals);
    });
  }

  /// <summary>
  /// Lists the order's customer subscriptions, newest start first. The flag in each row is true
  /// when the entry has an external invoice id.
  /// </summary>
  public async Task<IReadOnlyList<OrderSubscriptionRow>> SubscriptionsAsync(int salesOrderId)
  {
    return await access.Session.CallAsync(async clients =>
      ((await clients.Resolve<ISalesOrderApiServiceAsyncClient>().GetSalesOrderCustomerSubscriptionsAsync(
        new GetSalesOrderCustomerSubscriptionsRequest { SalesOrderId = salesOrderId })).UnwrapValue()).Entities
        .OrderByDescending(it => it.From)
        .Select(it => new OrderSubscriptionRow(it.CustomerSubscription?.Subscription?.DisplayName,
          it.CustomerSubscription?.NumericIdentifier, it.From, it.To,
          it.BillwerkInvoiceId is not null, it.AccountingAppendixNumber)).ToList());
  }

  /// <summary>Lejerne af produktinstanser på ordren.</summary>
  public async Task<IReadOnlyList<OrderRentalRow>> RentalsAsync(int salesOrderId)
  {
    // Rows are ordered with the latest rental start first.
    return await access.Session.CallAsync(async clients =>
      ((await clients.Resolve<ISalesOrderApiServiceAsyncClient>().GetSalesOrderInstanceRentalsAsync(
        new GetSalesOrderInstanceRentalsRequest { SalesOrderId = salesOrderId })).UnwrapValue()).Entities
        .OrderByDescending(it => it.RentedFrom)
        .Select(it => new OrderRentalRow(it.ProductInstanceId, it.RentedFrom, it.RentedTo,
          it.BusyFrom, it.BusyTo, it.CustomerSubscription?.Subscription?.DisplayName,
          it.CustomerSubscription?.NumericIdentifier)).ToList());
  }

  /// <summary>Ordrerne under en ordre.</summary>
  public async Task<IReadOnlyList<ChildOrder>> ChildrenAsync(int salesOrderId)
  {
    return await access.Session.CallAsync(async clients =>
    {
      var orders = (await clients.Resolve<ISalesOrderApiServiceAsyncClient>().GetSalesOrdersByParentAsync(new GetSalesOrdersByParentRequest { SalesOrderId = salesOrderId })).UnwrapValue();
      // The state name comes from States. It falls back to the enum name for a state that is not
      // in StateNames.
      return orders.Select(it => new ChildOrder(it.Id, it.Identifier, it.Subject, States
        .FirstOrDefault(state => state.State == (int)it.State)?.Name ?? it.State.ToString(), it.TotalAmount)).ToList();
    });
  }

  /// <summary>Fakturerer ordren i Sapera.</summary>
  public async Task<int> InvoiceAsync(int salesOrderId)
  {
    // The operator is sent only when a user is signed in.
    var result = await access.Session.CallAsync(async clients =>
      (await clients.Resolve<ISalesOrderApiServiceAsyncClient>().CreateInvoiceBasedOnSalesOrderAsync(
        new CreateInvoiceBasedOnSalesOrderCommand
        {
          SalesOrderId = salesOrderId,
          Operator = access.UserId is { } user ? Optional.ToOptional(new OperatorDescriptor { UserId = user }) : null
        })).UnwrapValue());
    // An error object with a success code is treated as no error.
    if (result.CreateInvoiceError is { } error && error.Code != CreateInvoiceResultCode.Success)
      throw new InvalidOperationException(InvoiceErrorText(error.Code));
    // The id is taken from the result as returned. It is not checked against anything else here.
    return result.Id;
  }

  /// <summary>
  /// Completes the order on the server and returns the invoice id from a successful completion,
  /// which may be null. Any other result code throws.
  /// </summary>
  public async Task<int?> CompleteAsync(int salesOrderId)
  {
    var result = await access.Session.CallAsync(async clients =>
      (await clients.Resolve<ISalesOrderApiServiceAsyncClient>().CompleteSalesOrderAsync(
        new CompleteSalesOrderCommand
        {
          SalesOrderId = salesOrderId,
          Operator = access.UserId is { } user ? Optional.ToOptional(new OperatorDescriptor { UserId = user }) : null
        })).UnwrapValue());
    // Only the success code returns. Every other code leads to the exception below.
    if (result.Code == CompleteSalesOrderFlowResultCode.Success) return result.InvoiceId;
    // The reason is chosen in order: a failed invoice code's text, then a non-empty error message,
    // and finally the result code's name.
    var why = result.CreateInvoiceError is { } error && error.Code != CreateInvoiceResultCode.Success
      ? InvoiceErrorText(error.Code)
      : result.Error?.Message is { Length: > 0 } message ? message : result.Code.ToString();
    throw new InvalidOperationException(Localization.LF("Sapera afsluttede ikke ordren ({0}): {1}", CompleteText(result.Code), why));
  }

  /// <summary>
  /// Unknown invoice codes, including any not listed, get the general invoice-failure text. The
  /// chosen text is passed through L.
  /// </summary>
  private static string InvoiceErrorText(CreateInvoiceResultCode code) => Localization.L(code switch
  {
    CreateInvoiceResultCode.FailedToAllocateOnStock =>
      Localization.K("Varerne kunne ikke trækkes på lageret."),
    CreateInvoiceResultCode.FoundDuplicates =>
      Localization.K("Sapera fandt en faktura, der ligner (en dublet)."),
    _ => Localization.K("Sapera lavede ikke fakturaen.")
  });

  /// <summary>
  /// The phase text is inserted into the completion error. Both dispatch failures share one text,
  /// and unlisted codes get the general completion word.
  /// </summary>
  private static string CompleteText(CompleteSalesOrderFlowResultCode code) => Localization.L(code switch
  {
    CompleteSalesOrderFlowResultCode.FailedToDispatch or CompleteSalesOrderFlowResultCode.FailedToApplyDispatch => Localization.K("levering"),
    CompleteSalesOrderFlowResultCode.FailedToInvoice => Localization.K("fakturering"),
    CompleteSalesOrderFlowResultCode.FailedToBookInvoice => Localization.K("bogføring"),
    CompleteSalesOrderFlowResultCode.AlreadyInvoiced => Localization.K("allerede faktureret"),
    _ => Localization.K("afslutning")
  });

  /// <summary>Faresignaler på ordren: kreditgrænsen er nået, noticen på kunden, ordren har et
  /// maksbeløb der er overskredet, der ikke kunne reserveres lager, eller der er en åben
  /// reklamation. Aldrig et stopord – ordren kan gemmes alligevel.</summary>
  public async Task<IReadOnlyList<string>> WarningsAsync(int salesOrderId)
  {
    return await access.Session.CallAsync(async clients =>
    {
      var warnings = new List<string>();
      var order = (await clients.Resolve<ISalesOrderApiServiceAsyncClient>().GetSalesOrderAsync(
        new GetSalesOrderRequest { Id = salesOrderId })).UnwrapValue().GetValueOrDefault();
      // A missing order gives an empty list rather than an error.
      if (order is null) return warnings;

      // The credit and notice checks need a customer actor. Orders without one skip both checks.
      if (order.Customer?.ActorId is { } customer)
      {
        // Ordrens eget beløb lægges til kundens saldo.
        var limit = (await clients.Resolve<IDebtorCategoryApiServiceAsyncClient>()
          .GetActorDebtorPreferencesAsync(new GetActorDebtorPreferencesRequest
          {
            ActorId = customer,
            OrganizationalUnitId = Core.Contract.Api.Optional.ToOptional(access.OrganizationalUnitId)
          })).UnwrapValue().GetValueOrDefault();
        // The customer's balance is fetched only when a credit limit is set.
        if (limit?.CreditLimit is { } creditLimit)
        {
          var amounts = (await clients.Resolve<IActorFinancialSummaryApiServiceAsyncClient>()
            .GetActorAmountAsync(new GetActorAmountRequest { ActorId = customer })).UnwrapValue();
          // Booked plus draft amounts plus this order's total are compared with the limit. For
          // example, 800 + 100 + 200 = 1100 exceeds a limit of 1000 and adds a warning.
          if (amounts.BookedAmount + amounts.DraftEntriesAmount + order.TotalAmount > creditLimit)
            warnings.Add(Localization.LF("Kreditgrænsen er nået: {0:N2}", creditLimit));
        }
        // The customer's notice is an EAV field read by its system name. A blank value adds
        // nothing.
        var notice = (await clients.Resolve<IActorApiServiceAsyncClient>().GetActorEavFieldValueAsync(
          new GetActorEavFieldValueRequest { ActorId = customer, EavFieldSystemName = "NoticeField" })).UnwrapValue().GetValueOrDefault()?.EavFieldValue?.StringValue;
        if (!string.IsNullOrWhiteSpace(notice))
          warnings.Add(notice.Trim());
      }

      // A warning is added only when the order's total is strictly above its maximum.
      if (order.MaxTotal is { } max && max < order.TotalAmount)
        warnings.Add(Localization.LF("Ordrens maksbeløb ({0:N2}) er overskredet.", max));
      if (!string.IsNullOrWhiteSpace(order.StockReservationError))
        warnings.Add(Localization.LF("Lagerreservationen fejlede: {0}", order.StockReservationError));
      if (order.ClaimState == SalesOrderClaimState.Open)
        warnings.Add(Localization.L("Salgsordren har en åben reklamation."));
      return warnings;
    });
  }

  /// <summary>Mailens startsæt fra Sapera: modtagere, emne og brødtekst.</summary>
  public async Task<InvoiceEmail> EmailAsync(int salesOrderId)
  {
    var form = await access.Session.CallAsync(async clients =>
      (await clients.Resolve<ISalesOrderApiServiceAsyncClient>().GetSalesOrderReportEmailFormAsync(
        new GetSalesOrderReportEmailFormRequest { SourceEntityId = salesOrderId })).UnwrapValue());
    // Blank addresses are dropped, and the rest are joined with ", ". SendEmailAsync can split
    // this form back into addresses.
    var to = (form.To ?? []).Select(it => it.Email).Where(it => !string.IsNullOrWhiteSpace(it));
    return new InvoiceEmail(string.Join(", ", to), form.Subject ?? "", form.Body ?? "");
  }

  /// <summary>Mailer ordren fra skabelonen med det løse emne og den løse brødtekst –
  /// <c>SendSalesOrderReportByEmail</c>.</summary>
  public async Task SendEmailAsync(int salesOrderId, InvoiceEmail email, int? reportId)
  {
    // Splits on commas or semicolons, trims, and drops empty entries. Each address is also used as
    // its display name.
    var to = email.To.Split([',', ';'], StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
      .Select(it => new EmailAndName(it, it)).ToList();
    // The check happens before any server call.
    if (to.Count == 0) throw new InvalidOperationException(Localization.L("Angiv en modtager."));
    var result = await access.Session.CallAsync(async clients =>
      (await clients.Resolve<ISalesOrderApiServiceAsyncClient>().SendSalesOrderReportByEmailAsync(
        new SendSalesOrderReportByEmailCommand
        {
          EntityId = salesOrderId, ReportId = reportId is { } report ? Optional.ToOptional(report) : null,
          To = to, Subject = email.Subject, Body = email.Body
        })).UnwrapValue());
    // The server reports failure as error text rather than a code. Any non-blank text becomes the
    // exception message.
    if (!string.IsNullOrWhiteSpace(result.Error))
      throw new InvalidOperationException(result.Error);
  }

  /// <summary>Vedhæfter et billede til ordren – <c>CreateMediaItem</c> og så
  /// <c>CreateSalesOrderAttachment</c>.</summary>
  public async Task AttachAsync(int salesOrderId, string fileName, byte[] content)
  {
    // The stream is disposed when the method ends, which is after both calls have been awaited.
    await using var stream = new MemoryStream(content);
    await access.Session.CallAsync(async clients =>
    {
      // The media item is created and uploaded first. Its returned id links the attachment in the
      // next call. The content is always declared as image/jpeg, whatever the file name says.
      var media = (await clients.Resolve<IMediaItemApiServiceAsyncClient>().CreateMediaItemAndUploadAsync(
        new CreateMediaItemAndUploadCommand
        {
          FileName = fileName, MediaItemName = Path.GetFileNameWithoutExtension(fileName),
          MediaType = "image/jpeg", FileRepresentation = stream
        })).UnwrapValue();
      // The title and the media item name are both the file name without its extension.
      return (await clients.Resolve<ISalesOrderAttachmentApiServiceAsyncClient>().CreateSalesOrderAttachmentAsync(
        new CreateSalesOrderAttachmentCommand
        {
          OwnerId = salesOrderId, MediaItemId = media,
          FileName = fileName, Title = Path.GetFileNameWithoutExtension(fileName),
          MimeType = Optional.ToOptional<string?>("image/jpeg")
        })).UnwrapValue();
    });
  }

  /// <summary>En side af ordrerne – sidinddelt på <c>GetSalesOrders</c>, for Saperas eget loft.</summary>
  private async Task<IList<SalesOrder>> PageAsync(
    string? search, IReadOnlyList<int> states, SalesOrderListFilter filter, int offset)
  {
    // Each filter field is sent only when set. An empty states list sends no state filter at all.
    // ToCollectHere limits the list to orders collected at this unit and not yet collected. Date
    // filters use whole days through Start and End.
    return (await access.Session.CallAsync(async clients =>
      (await clients.Resolve<ISalesOrderApiServiceAsyncClient>().GetSalesOrdersPageAsync(
        new GetSalesOrdersPageRequest
        {
          Offset = offset,
          Count = PageSize,
          SearchPattern = string.IsNullOrWhiteSpace(search) ? null : Optional.ToOptional(search.Trim()),
          CustomerActorId = filter.CustomerId is { } customer ? Optional.ToOptional(customer) : null,
          InvoiceId = filter.InvoiceId is { } invoice ? Optional.ToOptional(invoice) : null,
          ProductIds = filter.ProductId is { } product ? Optional.ToOptional<IList<int>>([product]) : null,
          CollectAtOrganizationalUnitId = filter.ToCollectHere ? Optional.ToOptional<IList<int>>([access.OrganizationalUnitId]) : null,
          IsCollected = filter.ToCollectHere ? Optional.ToOptional(BoolFilterOptions.No) : null,
          SalesOrderStates = states.Count == 0 ? null : Optional.ToOptional<IList<SalesOrderState>>(states.Select(it => (SalesOrderState)it).ToList()),
          SalesOrderTypeIds = filter.TypeIds is { Count: > 0 } typeIds ? Optional.ToOptional<IList<int>>(new List<int>(typeIds)) : null,
          AssigneeUserId = filter.AssigneeUserId is { } assignee ? Optional.ToOptional(assignee) : null,
          OperatorUserId = filter.OperatorUserId is { } @operator ? Optional.ToOptional(@operator) : null,
          CreatedAt = filter.CreatedFrom is null && filter.CreatedTo is null ? null
            : Optional.ToOptional(new Range<DateTimeOffset?>(Start(filter.CreatedFrom), End(filter.CreatedTo))),
          PromisedCompletionDate = filter.PromisedFrom is null && filter.PromisedTo is null ? null
            : Optional.ToOptional(new NullableDateRangeFilter(NullableRangeFilterKind.Range,
              Optional.ToOptional(new Range<DateTimeOffset?>(Start(filter.PromisedFrom), End(filter.PromisedTo))))),
          Total = filter.TotalFrom is null && filter.TotalTo is null ? null
            : Optional.ToOptional(new Range<decimal?>(filter.TotalFrom, filter.TotalTo)),
          CustomerIdentificationPattern = filter.CustomerIdentification is { } identification ? Optional.ToOptional(identification) : null,
          EmailPattern = filter.Email is { } email ? Optional.ToOptional(email) : null,
          RequisitionNumberPattern = filter.RequisitionNumber is { } requisition ? Optional.ToOptional(requisition) : null,
          ProductInstancePattern = filter.ProductInstance is { } instance ? Optional.ToOptional(instance) : null
        })).UnwrapValue().Entries));
  }

  /// <summary>En dag fra og med dagens første tick, til og med dagens sidste.</summary>
  private static DateTimeOffset? Start(DateTime? day) => day is { } value ? new DateTimeOffset(value.Date) : null;
  /// <summary>
  /// Paired with Start. A day runs from its midnight to one tick before the next midnight. The
  /// offset comes from the DateTime's kind, so unspecified and local values get the local offset.
  /// </summary>
  private static DateTimeOffset? End(DateTime? day) => day is { } value ? new DateTimeOffset(value.Date.AddDays(1).AddTicks(-1)) : null;

  /// <summary>Genhenter summaryen på specifikke ordrer.</summary>
  public async Task<IReadOnlyDictionary<int, SalesOrderListItem>> SummariesAsync(
    IReadOnlyCollection<int> ids)
  {
    return await access.Session.CallAsync(async clients =>
    {
      var found = new Dictionary<int, SalesOrderListItem>();
      // Ids are requested in chunks of PageSize. Ids the server does not return, or returns empty,
      // are simply absent from the result.
      foreach (var chunk in ids.Chunk(PageSize))
      {
        var orders = (await clients.Resolve<ISalesOrderApiServiceAsyncClient>()
          .GetSalesOrdersByIdsAsync(new GetSalesOrdersByIdsRequest
          {
            Ids = chunk.ToList(),
            PropertiesToLoad = SalesOrderProperties.Basic
          })).UnwrapValue();
        // A duplicate id overwrites the same entry, so each order appears once.
        foreach (var order in orders.Select(it => it.GetValueOrDefault()).OfType<SalesOrder>()) found[order.Id] = Summary(order);
      }
      // The cast gives the lambda the read-only dictionary type that CallAsync must return.
      return (IReadOnlyDictionary<int, SalesOrderListItem>)found;
    });
  }

  public async Task<SalesOrderDetail?> GetAsync(int id)
  {
    try
    {
      // A successful fetch refreshes the cached copy under the invariant-culture id. A null
      // result, meaning the order no longer exists, leaves the old cache entry alone.
      var detail = await FetchAsync(id);
      if (detail is not null)
        access.Cache.Put("salesorder", id.ToString(CultureInfo.InvariantCulture), detail.ToOrderJson());
      return detail;
    }
    catch (OfflineException) when (access.Cache.Get("salesorder", id.ToString(CultureInfo.InvariantCulture)) is { } cached)
    {
      // Reached only on an OfflineException with a cached copy. Without a cached copy, the
      // exception propagates.
      return cached.Payload.FromOrderJson<SalesOrderDetail>();
    }
  }

  private async Task<SalesOrderDetail?> FetchAsync(int id)
  {
    // Loads basic data, lines and EAV field values in one call. A missing order returns null with
    // no further calls.
    var order = await access.Session.CallAsync(async clients =>
      (await clients.Resolve<ISalesOrderApiServiceAsyncClient>().GetSalesOrderAsync(new GetSalesOrderRequest { Id = id, PropertiesToLoad = Optional.ToOptional(SalesOrderProperties.Basic | SalesOrderProperties.SalesOrderItems | SalesOrderProperties.EavFieldValues | SalesOrderProperties.SalesOrderItems) }))
        .UnwrapValue().GetValueOrDefault());
    if (order is null) return null;

    // True only when the order is to be collected at this unit, belongs to another unit, and the
    // user has no access to that unit. The access lookup runs only when the first three conditions
    // hold.
    var accessible = order.CollectAtOrganizationalUnitId is { } collectAt
      && collectAt == access.OrganizationalUnitId
      && order.OrganizationalUnitId != access.OrganizationalUnitId
      && !(await AccessibleUnitsAsync()).Contains(order.OrganizationalUnitId);

    // The quote identifier costs an extra call, made only for orders created from a quote.
    var quoteIdentifier = order.SalesOrderQuoteId is { } quoteId
      ? await access.Session.CallAsync(async clients =>
          (await clients.Resolve<ISalesOrderQuoteApiServiceAsyncClient>().GetSalesOrderQuoteAsync(new GetSalesOrderQuoteRequest { Id = quoteId })).UnwrapValue().GetValueOrDefault()?.Identifier)
      : null;

    // Maps EAV field ids to display names from the order type. When a type lists the same field
    // twice, the first one wins.
    var fieldNames = (order.Type?.Fields ?? []).Where(it => it.EavField is not null)
      .GroupBy(it => it.EavField!.Id).ToDictionary(it => it.Key, it => it.First().EavField!.DisplayName);
    // A field's name comes from the value itself, then from the type's field list, then "Felt"
    // followed by the id. Values whose text is blank are dropped.
    var fields = (order.EavFieldValues ?? []).Select(it => (Name: it.Field?.DisplayName ?? fieldNames.GetValueOrDefault(it.FieldId) ?? $"Felt {it.FieldId}", Value: FieldText(it)))
      .Where(it => !string.IsNullOrWhiteSpace(it.Value)).ToList();

    // Lines are in line order. The last line argument is true once any quantity has been invoiced
    // or dispatched.
    var detail = new SalesOrderDetail(
      Summary(order), order.PhoneNumber, order.Email, order.SalesOrderTask?.Description, order.SalesOrderTask?.StartDate, order.SalesOrderTask?.EndDate,
      order.PublicNote, order.InternalNote, fields,
      [.. (order.SalesOrderItems ?? []).OrderBy(it => it.Order).Select(it => new SalesOrderLineView(
        it.Id, it.InventoryItemData?.DisplayName ?? "", it.InventoryItemData?.ProductIdentifier, it.Quantity, it.Price, it.Amount,
        it.InvoicedQuantity != 0 || it.DispatchedQuantity != 0))],
      order.Type?.DefaultReportId)
    {
      // Collecting a payment needs it to be booked. Transferring one also needs a positive
      // authorized amount.
      HasEPayment = order.EPayPayment is not null,
      CanCollectPayment = order.EPayPayment is { State: SalesOrderEPayPaymentStateKind.Booked },
      CanTransferPayment = order.EPayPayment is { State: SalesOrderEPayPaymentStateKind.Booked, AuthorizedAmount: > 0 },
      QuoteId = order.SalesOrderQuoteId,
      QuoteIdentifier = quoteIdentifier,
      IsCollectedHere = accessible,
      IsCollected = order.IsCollected,
      SupportsCollect = order.Type?.SupportsClickAndCollect ?? false,
      CollectAtUnitId = order.CollectAtOrganizationalUnitId,
      CollectAtName = order.CollectAtOrganizationalUnitId is { } at
        ? (await StoresAsync()).FirstOrDefault(store => store.Id == at).Name ?? $"#{at}"
        : null,
      // Varer på ordren som skal have et serienummer, men som endnu ikke har fået et.
      MissingSerials = [.. (order.SalesOrderItems ?? []).OrderBy(it => it.Order)
        .Where(it => it.InventoryItemData is { IsProductInstanceRequired: true, InstanceId: null })
        .Select(it => new MissingSerial(it.Id, it.InventoryItemData!.DisplayName ?? "", it.InventoryItemData.ProductId, it.InventoryItemData.VariantId))]
    };
    return detail;
  }

  /// <summary>Afdelingerne, pr. organisationsenhed – <c>GetOrganizationalUnits</c> (ikke de
  /// adgangsfiltrerede; "Hent ordre" må også se enheder man ikke arbejder i).</summary>
  public async Task<IReadOnlyList<(int Id, string Name)>> StoresAsync()
  {
    // The list is fetched only on the first call and kept in _stores after that. Archived units
    // and the unit with id -1 are left out, and the rest are sorted by name, ignoring case, in the
    // current culture.
    return _stores ??= await access.Session.CallAsync<IReadOnlyList<(int Id, string Name)>>(async clients =>
      [.. (await clients.Resolve<IOrganizationalUnitApiServiceAsyncClient>().GetOrganizationalUnitsAsync(new GetOrganizationalUnitsRequest())).UnwrapValue()
        .Where(it => !it.IsArchived && it.Id != -1).OrderBy(it => it.DisplayName, StringComparer.CurrentCultureIgnoreCase)
        .Select(it => (it.Id, it.DisplayName))]);
  }

  /// <summary>Sætter, hvilken butik ordren afhentes i.</summary>
  public async Task SetCollectAtAsync(int salesOrderId, int? organizationalUnitId)
    => await access.Session.CallAsync(async clients => (await clients.Resolve<ISalesOrderApiServiceAsyncClient>().UpdateSalesOrderAsync(
      new UpdateSalesOrderCommand
      {
        EntityId = salesOrderId,
        ModelUpdates = [
          new ChangeSalesOrderModelUpdate
          {
            // Passing null sends a null value for the collect-at unit rather than leaving the
            // field out.
            CollectAtOrganizationalUnitId = new() { Value = organizationalUnitId }
          }
        ]
      })).UnwrapValue());

  private async Task<IReadOnlySet<int>> AccessibleUnitsAsync()
  {
    // Without a signed-in user, the set is empty and nothing is cached.
    if (access.UserId is not { } userId) return new HashSet<int>();
    // The cache holds one user. A different user id causes a refetch that replaces it.
    if (_accessible is { } cached && cached.UserId == userId) return cached.Ous;

    var units = await access.Session.CallAsync(async clients =>
      (await clients.Resolve<IOrganizationalUnitApiServiceAsyncClient>().GetAccessibleOrganizationalUnitsAsync(
        new GetAccessibleOrganizationalUnitsRequest { PermissionTypeSystemName = "OrganizationalUnit.Access" })).UnwrapValue());
    // Only the unit ids are kept, from units the user has the OrganizationalUnit.Access permission
    // for.
    var ids = units.Select(it => it.Id).ToHashSet();
    _accessible = (userId, ids);
    return ids;
  }

  /// <summary>Afhenter ordren i denne butik. <c>null</c> når det gik godt, ellers grunden.</summary>
  public async Task<string?> CollectAsync(int id)
  {
    var result = await access.Session.CallAsync(async clients =>
      (await clients.Resolve<ICollectSalesOrderApiServiceAsyncClient>().CollectSalesOrderAsync(
        new CollectSalesOrderCommand { SalesOrderId = id })).UnwrapValue());
    // Returns null on success, otherwise a message for the user. The missing-stock message names
    // at most five items. An unlisted code throws through ExhaustiveMatch.
    return result.Code switch
    {
      CollectSalesOrderResultCode.Success => null,
      CollectSalesOrderResultCode.AlreadyCollected => Localization.L("Ordren er allerede afhentet."),
      CollectSalesOrderResultCode.StockTransferCreationFailedDueToMissingSetup => Localization.LF(
        "Lageroverførslen kunne ikke laves: butikkernes lageropsætning mangler en overførselskladde ({0}).",
        string.Join(", ", result.OrganizationalUnitIdsWithMissingSetupForStockTransfer ?? [])),
      CollectSalesOrderResultCode.StockTransferCreationFailedDueToMissingStock => Localization.LF(
        "Lageroverførslen kunne ikke laves: der mangler lager af {0}.",
        string.Join(", ", (result.StockItemsWithMissingStock ?? []).Take(5).Select(it => it.DisplayValue))),
      CollectSalesOrderResultCode.WrongOrganizationalUnitToCollectFrom => Localization.L("Ordren afhentes ikke i denne butik."),
      CollectSalesOrderResultCode.MissingTransferDraftSetup => Localization.L("Butikkens lageropsætning har ingen overførselskladde til click & collect."),
      _ => throw ExhaustiveMatch.Failed(result.Code)
    };
  }

  /// <summary>Sætter de valgte serienumre på ordrens varer, pr. linje.</summary>
  public async Task SetSerialsAsync(int id, IReadOnlyDictionary<int, (int InstanceId, string Name)> chosen)
  {
    // An empty choice makes no server call.
    if (chosen.Count == 0) return;
    await access.Session.CallAsync(async clients =>
    {
      var api = clients.Resolve<ISalesOrderApiServiceAsyncClient>();
      // The order is read fresh so that each line's full inventory data can be sent back with only
      // the instance and name changed.
      var order = (await api.GetSalesOrderAsync(new GetSalesOrderRequest { Id = id, PropertiesToLoad = Optional.ToOptional(SalesOrderProperties.SalesOrderItems) })).UnwrapValue().GetValueOrDefault()
                  ?? throw new InvalidOperationException(Localization.L("Ordren findes ikke længere i Sapera."));
      var updates = new List<IModelUpdateContract<SalesOrder>>();
      // Only lines with inventory data and a chosen serial are updated. Chosen ids that are not on
      // the order are ignored.
      foreach (var item in (order.SalesOrderItems ?? []).Where(it => it.InventoryItemData is not null && chosen.ContainsKey(it.Id)))
      {
        var (instanceId, name) = chosen[item.Id];
        // The fetched item data is changed in place and then sent whole in the update.
        item.InventoryItemData!.InstanceId = instanceId;
        item.InventoryItemData.DisplayName = name;
        updates.Add(new ChangeSalesOrderItemModelUpdate
        {
          ItemId = item.Id,
          InventoryItemData = Optional.ToOptional(item.InventoryItemData),
          DisplayName = Optional.ToOptional(name)
        });
      }
      (await api.UpdateSalesOrderAsync(new UpdateSalesOrderCommand { EntityId = id, ModelUpdates = updates })).EnsureSuccess();
      // The returned value only satisfies CallAsync. The method itself returns nothing.
      return true;
    });
  }

  public async Task<string?> RejectCollectionAsync(int id)
  {
    var result = await access.Session.CallAsync(async clients =>
      (await clients.Resolve<ICollectSalesOrderApiServiceAsyncClient>().RejectSalesOrderCollectionAsync(
        new RejectSalesOrderCollectionCommand { SalesOrderId = id })).UnwrapValue());
    // Null on success, a message for each known failure, and a throw for any unlisted code.
    return result.Code switch
    {
      RejectSalesOrderCollectionResultCode.Success => null,
      RejectSalesOrderCollectionResultCode.NoTransferToReject => Localization.L("Der er ingen overførsel at afvise."),
      RejectSalesOrderCollectionResultCode.NotCollected => Localization.L("Ordren er ikke afhentet."),
      _ => throw ExhaustiveMatch.Failed(result.Code)
    };
  }

  /// <summary>Overfører ordrens onlinebetaling til fakturaen.</summary>
  public async Task<string?> TransferPaymentAsync(int id, int invoiceId)
  {
    var result = await access.Session.CallAsync(async clients =>
      (await clients.Resolve<IInvoiceApiServiceAsyncClient>().TransferSalesOrderPaymentToInvoiceAsync(
        new TransferSalesOrderPaymentToInvoiceCommand { SalesOrderId = id, InvoiceId = invoiceId })).UnwrapValue());
    // Each known result maps to a message for the user. Null means success, and an unlisted kind
    // throws.
    return result.ResultKind switch
    {
      TransferSalesOrderPaymentToInvoiceResultKind.Success => null,
      TransferSalesOrderPaymentToInvoiceResultKind.InvoiceNotFound => Localization.L("Fakturaen findes ikke længere i Sapera"),
      TransferSalesOrderPaymentToInvoiceResultKind.InvoicePaymentExists => Localization.L("Fakturaen er allerede betalt."),
      TransferSalesOrderPaymentToInvoiceResultKind.SalesOrderNotFound => Localization.L("Ordren findes ikke længere i Sapera."),
      TransferSalesOrderPaymentToInvoiceResultKind.SalesOrderPaymentNotFound => Localization.L("Der er ingen onlinebetaling på ordren."),
      TransferSalesOrderPaymentToInvoiceResultKind.SalesOrderPaymentInvalidState => Localization.L("Betalingen kan ikke overføres i sin nuværende tilstand."),
      _ => throw ExhaustiveMatch.Failed(result.ResultKind)
    };
  }

  /// <summary>Henter ordrens godkendte onlinebetaling.</summary>
  public async Task<string?> CollectPaymentAsync(int id)
  {
    var result = await access.Session.CallAsync(async clients =>
      (await clients.Resolve<ISalesOrderApiServiceAsyncClient>().CaptureSalesOrderPaymentAsync(
        new CaptureSalesOrderPaymentCommand { SalesOrderId = id })).UnwrapValue());
    // Every known capture result has its own message. Null means success, and an unlisted kind
    // throws.
    return result.ResultKind switch
    {
      CaptureSalesOrderPaymentResultKind.Success => null,
      CaptureSalesOrderPaymentResultKind.SalesOrderNotExists => Localization.L("Ordren findes ikke længere i Sapera."),
      CaptureSalesOrderPaymentResultKind.SalesOrderPaymentNotExists => Localization.L("Der er ingen onlinebetaling på ordren."),
      CaptureSalesOrderPaymentResultKind.SalesOrderPaymentInvalidState => Localization.L("Betalingen kan ikke hentes, før ordren er faktureret."),
      CaptureSalesOrderPaymentResultKind.InvoiceNotExists => Localization.L("Fakturaen findes ikke længere i Sapera"),
      CaptureSalesOrderPaymentResultKind.InvoicePaymentNotExists => Localization.L("Der er ingen onlinebetaling på fakturaen."),
      CaptureSalesOrderPaymentResultKind.InvoiceIsNotBooked => Localization.L("Fakturaen er ikke bogført."),
      CaptureSalesOrderPaymentResultKind.EPayPaymentAlreadyCaptured => Localization.L("Betalingen er allerede hentet."),
      CaptureSalesOrderPaymentResultKind.EPayPaymentFailed => Localization.L("Betalingen kunne ikke hentes."),
      CaptureSalesOrderPaymentResultKind.EPaySettingsAreInvalid => Localization.L("Opsætningen af onlinebetaling er ikke korrekt i Sapera."),
      _ => throw ExhaustiveMatch.Failed(result.ResultKind)
    };
  }

  /// <summary>Sender kunden et betalingslink på beløbet.</summary>
  public async Task<string?> SendPaymentLinkAsync(int id, decimal amount)
  {
    var result = await access.Session.CallAsync(async clients =>
      (await clients.Resolve<IPaymentLinkApiServiceAsyncClient>().GenerateSalesOrderPaymentLinkAsync(
        new GenerateSalesOrderPaymentLinkCommand { SalesOrderId = id, PaymentAmount = amount, SendLinkToCustomer = true })).UnwrapValue());
    // The server is asked to send the link to the customer as well as create it. Null means
    // success.
    return result.ResultKind switch
    {
      GenerateSalesOrderPaymentLinkResultKind.Success => null,
      GenerateSalesOrderPaymentLinkResultKind.ActorMissingCommunicationInfo => Localization.L("Kunden har ikke gyldig e-mail eller telefon, eller samtykke."),
      GenerateSalesOrderPaymentLinkResultKind.SaleOrderInvalidState => Localization.L("Ordren skal være påbegyndt, før der kan sendes betalingslink."),
      GenerateSalesOrderPaymentLinkResultKind.PaymentAlreadyCompleted => Localization.L("Ordren er allerede betalt."),
      _ => throw ExhaustiveMatch.Failed(result.ResultKind)
    };
  }

  public async Task<string?> SetReadyAsync(int id)
  {
    var result = await access.Session.CallAsync(async clients =>
      (await clients.Resolve<ISalesOrderApiServiceAsyncClient>().SetSalesOrderReadyAsync(
        new SetSalesOrderReadyCommand { SalesOrderId = id })).UnwrapValue());
    // Any non-success code is returned as a message containing the code's name.
    return result.Code == SetSalesOrderReadyResultCode.Success ? null : Localization.LF("Sapera satte den ikke klar: {0}", result.Code);
  }

  /// <summary>Markerer arbejdet som udført; er SMS spærret, sendes ingen besked.</summary>
  public async Task MarkWorkDoneAsync(int id)
  {
    // When SMS is blocked for the session, the done message is skipped. Otherwise no message
    // update is sent.
    await access.Session.CallAsync(async clients =>
    {
      (await clients.Resolve<ISalesOrderApiServiceAsyncClient>().MarkSalesOrderWorkDoneAsync(new MarkSalesOrderWorkDoneCommand
      {
        SalesOrderId = id,
        OnDoneMessageUpdate = access.Session.IsSmsBlocked
          ? Optional.ToOptional(new SalesOrderOnDoneMessageUpdate { Skip = Optional.ToOptional(true) })
          : null
      })).EnsureSuccess();
      return true;
    });
  }

  /// <summary>
  /// Mirrors the branches of MarkReadyForBulkInvoicingAsync: an order in progress, or a work-done
  /// order not yet marked for bulk invoicing.
  /// </summary>
  public static bool CanMarkReadyForBulkInvoicing(SalesOrderListItem order) =>
    order.State == SalesOrderState.InProgress
    || (order.State == SalesOrderState.WorkDone && !order.SupportsBulkInvoicing);

  /// <summary>Gør ordren klar til samlefakturering – en påbegyndt ordre markeres samtidig
  /// som udført.</summary>
  public async Task MarkReadyForBulkInvoicingAsync(SalesOrderListItem order)
  {
    await access.Session.CallAsync(async clients =>
    {
      var api = clients.Resolve<ISalesOrderApiServiceAsyncClient>();
      // An order in progress is marked work done with the bulk flag in one call, honoring the SMS
      // block. Any other order only gets the bulk flag.
      if (order.State == SalesOrderState.InProgress)
      {
        (await api.MarkSalesOrderWorkDoneAsync(new MarkSalesOrderWorkDoneCommand
        {
          SalesOrderId = order.Id,
          SupportBulkInvoicing = Optional.ToOptional(true),
          OnDoneMessageUpdate = access.Session.IsSmsBlocked
            ? Optional.ToOptional(new SalesOrderOnDoneMessageUpdate { Skip = Optional.ToOptional(true) })
            : null
        })).EnsureSuccess();
      }
      else
      {
        (await api.MarkSalesOrderSupportBulkInvoicingAsync(new MarkSalesOrderSupportBulkInvoicingCommand { SalesOrderId = order.Id })).EnsureSuccess();
      }
      return true;
    });
  }

  /// <summary>
  /// Builds the list entry from a full order. It is used for pages, for SummariesAsync and for the
  /// detail's summary.
  /// </summary>
  private static SalesOrderListItem Summary(SalesOrder order) =>
    new SalesOrderListItem(order.Id, order.Identifier, order.State,
      Localization.L(StateNames.GetValueOrDefault(order.State, order.State.ToString())),
      order.Subject, order.Type?.DisplayName, order.Customer?.FullName, order.ProductInstance?.DisplayValue,
      order.TotalAmount, order.PromisedCompletionDate, order.CreatedInfo?.ModifiedAt ?? DateTimeOffset.MinValue,
      order.Type?.Id, order.SalesOrderTask?.AssigneeUserId)
    {
      // A missing modified time becomes DateTimeOffset.MinValue. The task state is kept only when
      // the order has tasks. An operator id is kept only when positive. A blank address becomes an
      // empty string after trimming spaces and commas.
      CustomerReference = order.CustomerReferenceNumber,
      CustomerIdentification = order.Customer?.Identification,
      CustomerActorId = order.Customer?.ActorId,
      ProductInstanceId = order.ProductInstance?.ProductInstanceId,
      ClaimState = order.ClaimState,
      Email = order.Email,
      TasksStateKind = order.Tasks?.Count > 0 ? order.TasksStateKind : null,
      InvoiceState = order.InvoiceState,
      DispatchState = order.DispatchState,
      OperatorUserId = order.Operator?.UserId is int operatorId && operatorId > 0 ? operatorId : null,
      Note = PlainText(order.PublicNote),
      TotalExVat = order.TotalAmountWithoutVat,
      RequisitionNumber = order.RequisitionNumber,
      DeliveredAt = order.DeliveredAt,
      SupportsBulkInvoicing = order.SupportBulkInvoicing,
      Address = order.Address is { } address
        ? $"{address.AddressLine1}, {address.PostalCode} {address.PostalDistrict}".Trim(' ', ',')
        : null
    };

  /// <summary>Teksten uden HTML-tags; <c>null</c> når der ikke er noget tilbage.</summary>
  private static string? PlainText(string? html)
  {
    // Null, empty or whitespace input gives null at once.
    if (string.IsNullOrWhiteSpace(html)) return null;
    // Each tag becomes a space before entities are decoded. For example, "<p>A&amp;B</p>" becomes
    // " A&B " and then "A&B".
    var text = WebUtility.HtmlDecode(Regex.Replace(html, "<[^>]+>", " ")).Trim();
    // Text that was only tags or whitespace also gives null.
    return text is { Length: > 0 } ? text : null;
  }

  /// <summary>
  /// The first set typed value wins, in the order boolean, integer, decimal, date. Decimals use
  /// Danish formatting with up to two decimals, so 12.5 becomes "12,5". Dates use dd-MM-yyyy.
  /// Otherwise the string value is used, then the memo as plain text, then an empty string.
  /// </summary>
  private static string FieldText(EavFieldValue value) => value switch
  {
    { BooleanValue: { } flag } => flag ? "Ja" : "Nej",
    { IntValue: { } number } => number.ToString(CultureInfo.InvariantCulture),
    { DecimalValue: { } amount } => amount.ToString("0.##", CultureInfo.GetCultureInfo("da-DK")),
    { DateValue: { } date } => date.ToString("dd-MM-yyyy", CultureInfo.InvariantCulture),
    _ => value.StringValue ?? PlainText(value.MemoValue) ?? ""
  };

  /// <summary>
  /// Only the first character is upper-cased, using the Danish culture. A one-character caption
  /// becomes just that character upper-cased.
  /// </summary>
  private static string? Capital(string? text) =>
    string.IsNullOrWhiteSpace(text)
      ? null
      : char.ToUpper(text[0], CultureInfo.GetCultureInfo("da-DK")) + text[1..];

  /// <summary>
  /// Feeds both States and Summary. A state missing from this table is shown by its enum name.
  /// </summary>
  private static readonly Dictionary<SalesOrderState, string> StateNames = new()
  {
    [SalesOrderState.Draft] = Localization.K("Kladde"),
    [SalesOrderState.InProgress] = Localization.K("Påbegyndt"),
    [SalesOrderState.WorkDone] = Localization.K("Arbejde udført"),
    [SalesOrderState.Converting] = Localization.K("Overfører"),
    [SalesOrderState.Converted] = Localization.K("Overført"),
    [SalesOrderState.Completed] = Localization.K("Faktureret"),
    [SalesOrderState.Discarded] = Localization.K("Annulleret"),
    [SalesOrderState.Aborted] = Localization.K("Afbrudt")
  };

  /// <summary>
  /// The draft, in-progress and work-done state ids, in the int form that ListAsync and Cached take
  /// for their states argument.
  /// </summary>
  public static readonly IReadOnlyList<int> OpenStates =
    [(int)SalesOrderState.Draft, (int)SalesOrderState.InProgress, (int)SalesOrderState.WorkDone];
}
