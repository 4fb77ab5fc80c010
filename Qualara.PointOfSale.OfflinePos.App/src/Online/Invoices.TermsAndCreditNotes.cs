/*
 * Reads currencies, payment terms and credit-note settings through the register's online session,
 * and turns credit notes and line edits into lists of model updates for the invoice service. Each
 * public method wraps its service calls in registerAccess.Session.CallAsync with a label naming
 * the method, and resolves clients from the container that call supplies. CreateCreditNoteAsync
 * copies a loaded invoice into a new reserved invoice with negated quantities. SaveLineAsync and
 * SetLineActionCodeAsync each build one ChangeInvoiceItemModelUpdate and hand it to
 * UpdateLinesAsync. Blank normalises note text so that only real note changes are sent.
 */
using Qualara.Accounting.Web.ServiceClients;
using Qualara.Actors.Web.ServiceClients;
using Qualara.ApplicationBuilder.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Container;
using Qualara.Financial.Web.ServiceClients;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.Orders;
using Qualara.PointOfSale.OfflinePos.Store.Localization;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>Create invoices for given actors and save drafts through Sapera API.</summary>
public sealed partial class Invoices {
  /// <summary>Returns currencies available for creation.</summary>
  public async Task<IReadOnlyList<InvoiceCurrency>> CurrenciesAsync() =>
    await registerAccess.Session.CallAsync(async clients => {
      // An empty request object asks for currencies without any filter.
      var set = await clients.Resolve<ICurrencyApiServiceAsyncClient>().GetCurrenciesAsync(new());
      // A blank display name falls back to the ISO code. Descending order on IsDefault puts the
      // default currency first, because true sorts after false. The remaining currencies are
      // ordered by ISO code using ordinal comparison.
      return set.UnwrapValues().Select(it => new InvoiceCurrency(it.Id, it.IsoCode, string.IsNullOrWhiteSpace(it.DisplayName) ? it.IsoCode : it.DisplayName, it.IsDefault)).OrderByDescending(it => it.IsDefault).ThenBy(it => it.IsoCode, StringComparer.Ordinal).ToList();
    }, "CurrenciesAsync");
  //Today's exchange rate for the selected currency. The default currency gives the rate 100.
  static async Task<decimal?> RateTodayAsync(IAppContainer clients, int currencyId) {
    // Only the requested currency is fetched, to learn whether it is the default. An unknown id
    // gives an empty set, so FirstOrDefault yields null and the code falls through to the rate
    // lookup.
    var set = await clients.Resolve<ICurrencyApiServiceAsyncClient>().GetCurrenciesAsync(new() { Ids = new List<int> { currencyId }.ToOptional<IList<int>>() });
    if (set.UnwrapValues().FirstOrDefault()?.IsDefault == true) return PageSize;
    // The rate is requested for the current local time. The outer response is unwrapped first, and
    // the inner result is then checked with IsSuccess before its value is read.
    var rate = (await clients.Resolve<ICurrencyConvertApiServiceAsyncClient>().GetExchangeRateForDateAsync(new() { Date = DateTimeOffset.Now, ForeignCurrencyId = currencyId })).UnwrapValue();
    // A failed inner result gives null instead of an exception, so callers must handle a missing
    // rate.
    return rate.IsSuccess() ? rate.UnwrapValue().Rate : null;
  }
  /// <summary>Returns payment terms available for invoice creation.</summary>
  public async Task<IReadOnlyList<InvoicePaymentTerm>> PaymentTermsAsync() =>
    await registerAccess.Session.CallAsync(async clients => {
      var set = await clients.Resolve<IPaymentTermApiServiceAsyncClient>().GetPaymentTermsAsync(new());
      // Names fall back to the identifier when blank. The list is sorted by that shown name with
      // current-culture comparison, so the order follows the active locale.
      return set.UnwrapValues().Select(it => new InvoicePaymentTerm(it.Identifier, string.IsNullOrWhiteSpace(it.DisplayName) ? it.Identifier : it.DisplayName, it.PaymentDueDays, it.IsRunningMonth)).OrderBy(it => it.Name, StringComparer.CurrentCulture).ToList();
    }, "PaymentTermsAsync");
  /// <summary>Calculates the current invoice due date from the selected payment term.</summary>
  public async Task<DateTimeOffset> DueDateAsync(int organizationalUnitId, InvoicePaymentTerm term, DateTimeOffset invoiceDate) =>
    await registerAccess.Session.CallAsync(async clients => (await clients.Resolve<IInvoiceApiServiceAsyncClient>().GetDefaultInvoicePaymentDueDateAsync(new() {
      OrganizationalUnitId = organizationalUnitId,
      InvoiceDate = invoiceDate,
      PaymentTerm = new PaymentTermInfo {
        Identifier = term.Identifier,
        PaymentDueDays = term.Days,
        IsRunningMonth = term.IsRunningMonth
      }.ToOptional()
    })).UnwrapValue(), "DueDateAsync");

  /// <summary>
  /// Turns null, empty or whitespace-only text into null and trims everything else, so "  note "
  /// becomes "note". SaveLineAsync compares notes through it, which makes whitespace-only input
  /// count as no note.
  /// </summary>
  static string? Blank(string? text) => string.IsNullOrWhiteSpace(text) ? null : text.Trim();
  /// <summary>Returns effective POS settings for issuing a credit note from an invoice.</summary>
  public async Task<CreditNoteOptions> CreditNoteOptionsAsync() =>
    await registerAccess.Session.CallAsync<CreditNoteOptions>(async clients => {
      // Only the two invoice-category settings are read, at the level of the register's
      // organisational unit.
      var settings = (await clients.Resolve<ISettingsApiServiceAsyncClient>().GetSettingValuesOnlyAsync(new() {
        CategorySystemName = "InvoiceCategory",
        SettingSystemNames = new List<string> { "InvoiceCreditNoteAppendixBehaviour", "CreditNoteInvoiceDateBehaviorSetting" },
        LevelId = new() { Id = registerAccess.OrganizationalUnitId, TypeSystemName = "OrganizationalUnit" }
      })).UnwrapValue();
      // A missing setting falls back to AlwaysNew for the appendix and UseCurrentDate for the date. Any value
      // other than Ask or AlwaysOriginal leaves both appendix flags false.
      var appendix = (CreditNoteAppendixBehaviourKind)(settings.FirstOrDefault(it => it.SystemName == "InvoiceCreditNoteAppendixBehaviour")?.IntValue ?? (int)CreditNoteAppendixBehaviourKind.AlwaysNew);
      // The stored integer is cast without a range check. A value that is not UseCurrentDate,
      // including one with no matching member, sets the third flag to true.
      var date = (CreditNoteInvoiceDateBehaviorKind)(settings.FirstOrDefault(it => it.SystemName == "CreditNoteInvoiceDateBehaviorSetting")?.IntValue ?? (int)CreditNoteInvoiceDateBehaviorKind.UseCurrentDate);
      // The third flag is true for every date behaviour except UseCurrentDate.
      return new(appendix == CreditNoteAppendixBehaviourKind.Ask, appendix == CreditNoteAppendixBehaviourKind.AlwaysOriginal, date != CreditNoteInvoiceDateBehaviorKind.UseCurrentDate);
    }, "CreditNoteOptionsAsync");
  /// <summary>Creates a draft credit note from an existing invoice.</summary>
  public async Task<int> CreateCreditNoteAsync(int invoiceId, bool useOriginalAppendix = false, DateTimeOffset? invoiceDate = null) {
    // The invoice is loaded together with its items. If no invoice comes back, a localised
    // exception is thrown before any update is built.
    var invoice = await registerAccess.Session.CallAsync(async clients => (await clients.Resolve<IInvoiceApiServiceAsyncClient>().GetInvoiceAsync(new() { Id = invoiceId, PropertiesToLoad = InvoiceProperties.InvoiceItems.ToOptional() }))
      .UnwrapValue().GetValueOrDefault(), "CreateCreditNoteAsync") ?? throw new InvalidOperationException(Texts.L("Fakturaen findes ikke længere i Sapera"));
    // Updates are collected in this order: items first, then customer data, then header changes,
    // then currency.
    var updates = new List<IModelUpdateContract<InvoiceModificationContext>>();
    // Each original item becomes a new item with its quantity negated, so 3 becomes -3 and -1
    // becomes 1. OriginalInvoiceItemId links it back to its source, and the price is flagged as
    // manually changed. A null item list gives no item updates, and ordering by Order keeps the
    // original line sequence.
    updates.AddRange((invoice.InvoiceItems ?? []).OrderBy(it => it.Order).Select(it => new CreateInvoiceItemModelUpdate {
      Order = it.Order,
      InventoryItemData = it.InventoryItemData,
      FinancialData = it.FinancialData,
      Price = it.Price,
      Quantity = -it.Quantity,
      ManualDiscountAmount = it.ManualDiscountAmount,
      OriginalInvoiceItemId = it.Id.ToOptional(),
      IsPriceChangedManually = true.ToOptional(),
      IsFinancialDataChangedManually = it.IsFinancialDataChangedManually.ToOptional(),
      IsExemptVat = it.IsExemptVat.ToOptional(),
      ContraAccountSettings = it.ContraAccountSettings?.ToOptional(),
      Location = it.Location?.ToOptional(),
      IsLocationChangedManually = it.IsLocationChangedManually.ToOptional(),
      PublicNoteSource = new Optional<string?> { Value = it.PublicNoteSource },
      InternalNoteSource = new Optional<string?> { Value = it.InternalNoteSource }
    }));
    // Customer data is copied only when the invoice has a customer. The address is set only if its
    // first line is non-empty, while email and phone are taken from the invoice, not the customer.
    if (invoice.Customer is { } customer)
      updates.Add(new SetInvoiceCustomerDataModelUpdate {
        CustomerDescriptor = new Optional<SalesActorDescriptor> {
          Value = new SalesActorDescriptor {
            ActorId = customer.ActorId,
            FullName = customer.FullName,
            Identification = customer.Identification,
            OrganizationIdentifier = customer.OrganizationIdentifier
          }
        },
        FirstName = new Optional<string?> { Value = customer.FirstName },
        LastName = new Optional<string?> { Value = customer.LastName },
        OrganizationName = new Optional<string?> { Value = customer.OrganizationName },
        OrganizationIdentifier = new Optional<string?> { Value = customer.OrganizationIdentifier },
        Ean = new Optional<string?> { Value = customer.Ean },
        Address = invoice.Address is { AddressLine1.Length: > 0 } at ? new() { Value = at } : null,
        Email = new Optional<string?> { Value = invoice.Email },
        Phone = new Optional<string?> { Value = invoice.PhoneNumber }
      });
    // Notes prefer the source fields and fall back to the rendered note. The invoiceDate argument
    // replaces the original date when given. A missing payment term is sent as null.
    updates.Add(new ChangeInvoiceModelUpdate {
      PublicNoteSource = new Optional<string?> { Value = invoice.PublicNoteSource ?? invoice.PublicNote },
      InternalNoteSource = new Optional<string?> { Value = invoice.InternalNoteSource ?? invoice.InternalNote },
      CustomerReferenceNumber = new Optional<string?> { Value = invoice.CustomerReferenceNumber },
      InvoiceDate = new() { Value = invoiceDate ?? invoice.InvoiceDate },
      Subject = new Optional<string?> { Value = invoice.Subject },
      RequisitionNumber = new Optional<string?> { Value = invoice.RequisitionNumber },
      IsExemptVat = invoice.IsExemptVat.ToOptional(),
      OrganizationalUnitId = invoice.OrganizationalUnitId.ToOptional(),
      PaymentTerm = invoice.PaymentTerm is { } term ? term.ToOptional() : null
    });
    // The currency update is added only when the original invoice has a currency.
    if (invoice.Currency is { } currency) updates.Add(new ChangeInvoiceCurrencyModelUpdate { Currency = currency });
    // Every call sends a new GUID as UniqueId, and OriginalInvoiceId ties the new invoice to the
    // one it credits.
    var result = await registerAccess.Session.CallAsync(async clients => (await clients.Resolve<IInvoiceApiServiceAsyncClient>().CreateInvoiceAndReserveAsync(new() {
      OriginalInvoiceId = new() { Value = invoice.Id },
      OrganizationalUnitId = invoice.OrganizationalUnitId.ToOptional(),
      UniqueId = Guid.NewGuid().ToOptional(),
      UseOriginalAppendix = useOriginalAppendix.ToOptional(),
      ModelUpdates = updates
    })).UnwrapValue(), "CreateCreditNoteAsync");
    // Any code other than Success, or a Success result without an invoice, throws an exception
    // that includes the result code.
    if (result is not { Code: CreateInvoiceResultCode.Success, Invoice: { } credit }) throw new InvalidOperationException(Texts.LF("Sapera oprettede ikke kreditnotaen: {0}", result.Code));
    return credit.InvoiceId;
  }
  /// <summary>Saves edits on a draft invoice.</summary>
  public async Task SaveLineAsync(int invoiceId, InvoiceLine before, decimal quantity, decimal price, decimal discount, string? publicNote = null, string? internalNote = null, OrderLineLocation? location = null) {
    // Only fields that differ from the line's previous values are set on the change.
    var change = new ChangeInvoiceItemModelUpdate { ItemId = before.Id };
    var changed = false;
    // For example, changing quantity from 2 to 5 while price and discount stay the same sends only
    // Quantity.
    if (quantity != before.Quantity) { change.Quantity = quantity.ToOptional(); changed = true; }
    // A new price also sets the manual-price flag.
    if (price != before.Price) { change.Price = price.ToOptional(); change.IsPriceChangedManually = true.ToOptional(); changed = true; }
    if (discount != before.Discount) { change.ManualDiscountAmount = discount.ToOptional(); changed = true; }
    // Both sides are compared after Blank, so entering "  " against a null note counts as
    // unchanged.
    if (Blank(publicNote) != before.PublicNote) { change.PublicNoteSource = new Optional<string?> { Value = Blank(publicNote) }; changed = true; }
    if (Blank(internalNote) != before.InternalNote) { change.InternalNoteSource = new Optional<string?> { Value = Blank(internalNote) }; changed = true; }
    // A null location keeps the current one, and a location with the same id as before is ignored.
    if (location is { } newLocation && newLocation.Id != before.LocationId) { change.Location = new StockLocation { LocationId = newLocation.Id, OrganizationalUnitId = newLocation.OrganizationalUnitId, DisplayName = newLocation.Name }.ToOptional(); change.IsLocationChangedManually = true.ToOptional(); changed = true; }
    // No service call is made when nothing differs.
    if (changed) await UpdateLinesAsync(invoiceId, change);
  }
  /// <summary>Applies selected action code or clears the code and inherited invoice account.</summary>
  public async Task SetLineActionCodeAsync(int invoiceId, InvoiceLine line, ActionCodeInfo? code, int organizationalUnitId, bool invoiceExemptVat, int? costInstanceId = null, decimal? partSaleCost = null) {
    var change = new ChangeInvoiceItemModelUpdate { ItemId = line.Id };
    // Clearing the code sends empty contra account settings and resets VAT exemption to the
    // invoice-level value.
    if (code is null) { change.ContraAccountSettings = new SaleContraAccountSettings().ToOptional(); change.IsExemptVat = invoiceExemptVat.ToOptional(); } else {
      // The instance id depends on the account mode. It is the chosen costInstanceId for the two
      // selected-instance modes, the line's own instance for the manufacturer-account and
      // related-instance modes, and null for every other mode. A line without a product sends 0 as
      // its product id.
      var result = await registerAccess.Session.CallAsync(async clients => (await clients.Resolve<IInvoiceApiServiceAsyncClient>().GetContraAccountSettingsAsync(new() { ActionCodeId = code.Id, ProductId = line.ProductId ?? 0, ProductInstanceId = code.AccountMode is ActionCodeAccountMode.CostSelectedInstance or ActionCodeAccountMode.PartSaleSelectedInstance ? costInstanceId : code.AccountMode is ActionCodeAccountMode.UseInstanceManufacturerAccount or ActionCodeAccountMode.CostRelatedInstance ? line.InstanceId : null, OrganizationalUnitId = organizationalUnitId })).UnwrapValue(), "SetLineActionCodeAsync");
      // An unsuccessful lookup throws an exception that names the code, the line and the result
      // code, and the line is left unchanged.
      if (!result.IsSuccess) throw new InvalidOperationException(Texts.LF("Forkoden {0} kan ikke bruges på {1}: {2}", code.Name, line.Name, result.Code));
      change.ContraAccountSettings = result.ContraAccountSettings.ToOptional();
      // The line becomes VAT-exempt if either the code or the invoice is exempt.
      change.IsExemptVat = (code.ExemptVat || invoiceExemptVat).ToOptional();
      // A part-sale cost is applied only when the line carries inventory data. That inventory
      // object is modified in place on the line before it is sent.
      if (partSaleCost is decimal cost && line.Inventory is { } inventory) { inventory.CostPrice = cost; inventory.IsCostPriceChangedManually = true; change.InventoryItemData = inventory.ToOptional(); }
    }
    // Both branches finish with a single update call carrying the one change.
    await UpdateLinesAsync(invoiceId, change);
  }
}
