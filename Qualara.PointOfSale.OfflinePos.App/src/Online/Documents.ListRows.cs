/*
 * Builds the rows for the home lists of sales quotes, purchase invoices and purchase orders. Each
 * list method resolves a typed service client from the container, fills a page request from the
 * filter, the search text and any optional ids, maps each entry to a HomeListRow and sorts the
 * rows locally. Each request asks only for the first Rows entries, so local sorting and filtering
 * act on that one page. Static helpers turn states into localized labels, convert a total into a
 * foreign currency, strip HTML to text, and build stock and VAT data for purchase invoice lines,
 * caching account lookups for each instance.
 */
using System.Net;
using System.Text.Json;
using Qualara.PointOfSale.OfflinePos.Shared;
using System.Text.RegularExpressions;
using Qualara.Core.Container;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

public sealed partial class Documents
{
 /// <summary>
 /// An id filter is sent only when its argument has a value; a null id leaves the request field
 /// null, so that criterion does not narrow the result. A blank or whitespace-only search sends no
 /// pattern; any other search is trimmed first.
 /// </summary>
 private async Task<IReadOnlyList<HomeListRow>> QuotesAsync(IAppContainer clients, DocumentFilter filter, string search, int? customerId = null, int? productInstanceId = null, int? productId = null)
 {
  var sales = clients.Resolve<Qualara.Financial.Web.ServiceClients.ISalesOrderQuoteApiServiceAsyncClient>();
  var request = new Qualara.Financial.Web.ServiceClients.GetSalesOrderQuotesPageRequest
  {
   Offset = 0,
   Count = Rows,
   PropertiesToLoad = Qualara.Core.Contract.Api.Optional.ToOptional(Qualara.Financial.Web.ServiceClients.SalesOrderQuoteProperties.Basic
       | Qualara.Financial.Web.ServiceClients.SalesOrderQuoteProperties.OriginalQuote),
   CustomerActorId = customerId == null ? null : Qualara.Core.Contract.Api.Optional.ToOptional(customerId.Value),
   ProductInstanceIds = productInstanceId == null ? null : Qualara.Core.Contract.Api.Optional.ToOptional<IList<int>>(new List<int> { productInstanceId.Value }),
   ProductIds = productId == null ? null : Qualara.Core.Contract.Api.Optional.ToOptional<IList<int>>(new List<int> { productId.Value }),
   SearchPattern = string.IsNullOrWhiteSpace(search) ? null : Qualara.Core.Contract.Api.Optional.ToOptional(search.Trim())
  };
  // Open asks only for Draft quotes. Done asks for the three closed outcomes. Any other filter
  // value sends no state list, so quotes in every state can come back.
  switch (filter)
  {
   case DocumentFilter.Open:
    request.SalesOrderQuoteStates = Qualara.Core.Contract.Api.Optional.ToOptional<IList<Qualara.Financial.Web.ServiceClients.SalesOrderQuoteState>>(new List<Qualara.Financial.Web.ServiceClients.SalesOrderQuoteState> { Qualara.Financial.Web.ServiceClients.SalesOrderQuoteState.Draft });
    break;
   case DocumentFilter.Done:
    request.SalesOrderQuoteStates = Qualara.Core.Contract.Api.Optional.ToOptional<IList<Qualara.Financial.Web.ServiceClients.SalesOrderQuoteState>>(new List<Qualara.Financial.Web.ServiceClients.SalesOrderQuoteState>
    {
     Qualara.Financial.Web.ServiceClients.SalesOrderQuoteState.Accepted, Qualara.Financial.Web.ServiceClients.SalesOrderQuoteState.Discarded,
     Qualara.Financial.Web.ServiceClients.SalesOrderQuoteState.OtherRevisionAccepted
    });
    break;
   default:
    request.SalesOrderQuoteStates = null;
    break;
  }
  var response = await sales.GetSalesOrderQuotesPageAsync(request);
  // The page entries are mapped through QuoteRow and then sorted newest first by Date. In a
  // descending sort, rows with a null Date end up last.
  var rows = response.UnwrapValue().Entries.Select(QuoteRow).ToList();
  return rows.OrderByDescending(it => it.Date).ToList();
 }

 /// <summary>
 /// For Open, the server is asked for Booked or PaymentInProgress invoices with at least 0.01
 /// remaining and no upper bound. For Done, the server is asked to leave out Draft, Incoming and
 /// Discarded invoices. Any other filter sends none of these three criteria.
 /// </summary>
 private async Task<IReadOnlyList<HomeListRow>> PurchaseInvoicesAsync(IAppContainer clients, DocumentFilter filter, string search, int? productInstanceId = null)
 {
  var purchases = clients.Resolve<Qualara.Financial.Web.ServiceClients.IPurchaseInvoiceApiServiceAsyncClient>();
  var request = new Qualara.Financial.Web.ServiceClients.GetPurchaseInvoicesPageRequest
  {
   Offset = 0,
   Count = Rows,
   PropertiesToLoad = Qualara.Financial.Web.ServiceClients.PurchaseInvoiceProperties.Basic,
   ProductInstanceIds = productInstanceId == null ? null : Qualara.Core.Contract.Api.Optional.ToOptional<IList<int>>(new List<int> { productInstanceId.Value }),
   SearchPattern = string.IsNullOrWhiteSpace(search) ? null : Qualara.Core.Contract.Api.Optional.ToOptional(search.Trim()),
   States = filter == DocumentFilter.Open ? Qualara.Core.Contract.Api.Optional.ToOptional<IList<Qualara.Financial.Web.ServiceClients.PurchaseInvoiceState>>(new List<Qualara.Financial.Web.ServiceClients.PurchaseInvoiceState> { Qualara.Financial.Web.ServiceClients.PurchaseInvoiceState.Booked, Qualara.Financial.Web.ServiceClients.PurchaseInvoiceState.PaymentInProgress }) : null,
   RemainingFilter = filter == DocumentFilter.Open ? Qualara.Core.Contract.Api.Optional.ToOptional(new Qualara.Core.Contract.Api.Range<decimal?>(0.01m, null)) : null,
   ExcludeStates = filter == DocumentFilter.Done ? Qualara.Core.Contract.Api.Optional.ToOptional<IList<Qualara.Financial.Web.ServiceClients.PurchaseInvoiceState>>(new List<Qualara.Financial.Web.ServiceClients.PurchaseInvoiceState> { Qualara.Financial.Web.ServiceClients.PurchaseInvoiceState.Draft, Qualara.Financial.Web.ServiceClients.PurchaseInvoiceState.Incoming, Qualara.Financial.Web.ServiceClients.PurchaseInvoiceState.Discarded }) : null,
  };
  var response = await purchases.GetPurchaseInvoicesPageAsync(request);
  // For Done, only rows with an Amount of zero are kept. This runs after paging, so a page of Rows
  // entries can yield fewer rows, or none.
  var rows = response.UnwrapValue().Entries.Select(it => PurchaseRow(it.PurchaseInvoice)).Where(it => filter != DocumentFilter.Done || it.Amount == 0).ToList();
  // When the filter is not Open, every primary key is null and the first ordering has no effect,
  // so Date descending decides. For Open, the earliest Due comes first and rows with no Due sort
  // before all dated ones.
  return rows.OrderBy(it => filter == DocumentFilter.Open ? it.Due : null).ThenByDescending(it => it.Date).ToList();
 }

 private async Task<IReadOnlyList<HomeListRow>> PurchaseOrdersAsync(IAppContainer clients, DocumentFilter filter, string search, int? productInstanceId = null)
 {
  var orders = clients.Resolve<Qualara.Financial.Web.ServiceClients.IPurchaseOrderApiServiceAsyncClient>();
  var request = new Qualara.Financial.Web.ServiceClients.GetPurchaseOrdersPageRequest
  {
   Offset = 0,
   Count = Rows,
   PropertiesToLoad = Qualara.Financial.Web.ServiceClients.PurchaseOrderProperties.Basic,
   ProductInstanceIds = productInstanceId == null ? null : Qualara.Core.Contract.Api.Optional.ToOptional<IList<int>>(new List<int> { productInstanceId.Value }),
   SearchPattern = string.IsNullOrWhiteSpace(search) ? null : Qualara.Core.Contract.Api.Optional.ToOptional(search.Trim())
  };
  // Open covers Draft, PendingApproval and Ordered, and Done covers Completed and Discarded. Any
  // other filter sends no state list.
  switch (filter)
  {
   case DocumentFilter.Open:
    request.PurchaseOrderStates = Qualara.Core.Contract.Api.Optional.ToOptional<IList<Qualara.Financial.Web.ServiceClients.PurchaseOrderState>>(new List<Qualara.Financial.Web.ServiceClients.PurchaseOrderState> { Qualara.Financial.Web.ServiceClients.PurchaseOrderState.Draft, Qualara.Financial.Web.ServiceClients.PurchaseOrderState.PendingApproval, Qualara.Financial.Web.ServiceClients.PurchaseOrderState.Ordered });
    break;
   case DocumentFilter.Done:
    request.PurchaseOrderStates = Qualara.Core.Contract.Api.Optional.ToOptional<IList<Qualara.Financial.Web.ServiceClients.PurchaseOrderState>>(new List<Qualara.Financial.Web.ServiceClients.PurchaseOrderState> { Qualara.Financial.Web.ServiceClients.PurchaseOrderState.Completed, Qualara.Financial.Web.ServiceClients.PurchaseOrderState.Discarded });
    break;
   default:
    request.PurchaseOrderStates = null;
    break;
  }
  var result = await orders.GetPurchaseOrdersPageAsync(request);
  // Rows are ordered newest first by Date, and this list gets no client-side filtering.
  return result.UnwrapValue().Entries.Select(PurchaseOrderRow).OrderByDescending(it => it.Date).ToList();
 }

 /// <summary>
 /// The supplier reference is shown when present, with the subject as the fallback. The state text
 /// comes from the order overload, so it can include delivery progress.
 /// </summary>
 private static HomeListRow PurchaseOrderRow(Qualara.Financial.Web.ServiceClients.PurchaseOrder it) =>
  new(it.Id, it.Identifier, it.Supplier?.FullName, it.SupplierReference ?? it.Subject, it.CreatedInfo?.ModifiedAt, it.OrderedDate, it.TotalAmount, PurchaseOrderStateName(it));

 /// <summary>
 /// The label is extended only for an Ordered order whose delivery state is not None.
 /// FullyDelivered adds one delivery text, and every other non-None state adds the partial-delivery
 /// text. For example, an Ordered, FullyDelivered order gives the Ordered label, " · ", then the
 /// full-delivery text.
 /// </summary>
 public static string PurchaseOrderStateName(Qualara.Financial.Web.ServiceClients.PurchaseOrder order)
 {
  if (order.State == Qualara.Financial.Web.ServiceClients.PurchaseOrderState.Ordered && order.DeliveryState != Qualara.Financial.Web.ServiceClients.PurchaseOrderDeliveryState.None)
   return PurchaseOrderStateName(order.State) + " · " + Store.Localization.Texts.L(order.DeliveryState == Qualara.Financial.Web.ServiceClients.PurchaseOrderDeliveryState.FullyDelivered ? "leveret" : "delvist leveret");
  return PurchaseOrderStateName(order.State);
 }

 /// <summary>
 /// A state that is not listed falls back to its enum name, which is still passed through L.
 /// </summary>
 public static string PurchaseOrderStateName(Qualara.Financial.Web.ServiceClients.PurchaseOrderState state) => Store.Localization.Texts.L(state switch
 {
  Qualara.Financial.Web.ServiceClients.PurchaseOrderState.Draft => "Kladde",
  Qualara.Financial.Web.ServiceClients.PurchaseOrderState.PendingApproval => "Afventer godkendelse",
  Qualara.Financial.Web.ServiceClients.PurchaseOrderState.Ordered => "Bestilt",
  Qualara.Financial.Web.ServiceClients.PurchaseOrderState.Completed => "Afsluttet",
  Qualara.Financial.Web.ServiceClients.PurchaseOrderState.Discarded => "Kasseret",
  _ => state.ToString()
 });

 /// <summary>
 /// Returns null when there is no currency id, no rate, or a rate of 0 or 100; 0 would divide by
 /// zero. The rate is applied per 100 units. For example, a total of 1000 at a rate of 750 gives
 /// 1000 × 100 / 750 = 133.333, rounded to 133.33 and shown as "133,33" after the ISO code.
 /// </summary>
 private static async Task<string?> CurrencyTotalAsync(IAppContainer clients, Qualara.Financial.Web.ServiceClients.CurrencyInfo? currency, decimal total)
 {
  if (currency?.CurrencyId == null || currency.Rate == null || currency.Rate is 0 or 100) return null;
  var id = currency.CurrencyId.Value;
  // The full currency list is fetched on every call. A default currency, or no match for the id,
  // yields no code, and the method then returns null.
  var isoCode = (
   await clients.Resolve<Qualara.Accounting.Web.ServiceClients.ICurrencyApiServiceAsyncClient>().GetCurrenciesAsync(new Qualara.Accounting.Web.ServiceClients.GetCurrenciesRequest()))
   .UnwrapValues().FirstOrDefault(it => it.Id == id && !it.IsDefault)?.IsoCode;
  // The amount uses "N2" with the da-DK culture, so it shows a comma as the decimal separator and
  // dots between thousands groups.
  return isoCode == null
   ? null
   : isoCode + " " + Math.Round(total * 100m / currency.Rate.Value, 2).ToString("N2", System.Globalization.CultureInfo.GetCultureInfo("da-DK"));
 }

 /// <summary>
 /// Quotes have no due value, so null is passed in that position. A blank reference or product
 /// instance becomes null, and the operator user id is kept only when it is present and greater
 /// than zero.
 /// </summary>
 private static HomeListRow QuoteRow(Qualara.Financial.Web.ServiceClients.SalesOrderQuote it) => new(it.Id, it.Identifier, it.Customer?.FullName, it.Subject, it.CreatedInfo?.ModifiedAt, null, it.TotalAmount, QuoteStateName(it.State))
 {
  Original = it.OriginalQuote?.Identifier,
  TypeName = it.Type?.DisplayName,
  Reference = string.IsNullOrWhiteSpace(it.CustomerReferenceNumber) ? null : it.CustomerReferenceNumber,
  Instance = string.IsNullOrWhiteSpace(it.ProductInstance?.DisplayValue) ? null : it.ProductInstance!.DisplayValue,
  OrganizationalUnitId = it.OrganizationalUnitId,
  OperatorUserId = it.Operator?.UserId is > 0 and { } api ? api : null
 };

 /// <summary>
 /// Invoice rows carry the invoice date, the payment date and the remaining amount rather than a
 /// total. The Done filter above tests that amount.
 /// </summary>
 private static HomeListRow PurchaseRow(Qualara.Financial.Web.ServiceClients.PurchaseInvoice it) => new(it.Id, it.Identifier, it.Supplier?.FullName, it.SupplierReference ?? it.Subject, it.InvoiceDate, it.PaymentDate, it.RemainingAmount, PurchaseStateName(it.State));

 /// <summary>
 /// The state is nullable; null and any unlisted state take the fallback arm. Each listed label is
 /// wrapped in K before the whole result goes through L.
 /// </summary>
 public static string QuoteStateName(Qualara.Financial.Web.ServiceClients.SalesOrderQuoteState? state) => Store.Localization.Texts.L(state switch
 {
  Qualara.Financial.Web.ServiceClients.SalesOrderQuoteState.Draft => Store.Localization.Texts.K("Åben"),
  Qualara.Financial.Web.ServiceClients.SalesOrderQuoteState.Accepted => Store.Localization.Texts.K("Accepteret"),
  Qualara.Financial.Web.ServiceClients.SalesOrderQuoteState.Discarded => Store.Localization.Texts.K("Kasseret"),
  Qualara.Financial.Web.ServiceClients.SalesOrderQuoteState.OtherRevisionAccepted => Store.Localization.Texts.K("Anden revision accepteret"),
  _ => state.ToString(),
 });

 /// <summary>
 /// Every listed invoice state maps to a keyed label. Any other value falls back to its enum name.
 /// </summary>
 public static string PurchaseStateName(Qualara.Financial.Web.ServiceClients.PurchaseInvoiceState state) => Store.Localization.Texts.L(state switch
 {
  Qualara.Financial.Web.ServiceClients.PurchaseInvoiceState.Draft => Store.Localization.Texts.K("Kladde"),
  Qualara.Financial.Web.ServiceClients.PurchaseInvoiceState.Processed => Store.Localization.Texts.K("Behandlet"),
  Qualara.Financial.Web.ServiceClients.PurchaseInvoiceState.BookingInProgress => Store.Localization.Texts.K("Bogføres"),
  Qualara.Financial.Web.ServiceClients.PurchaseInvoiceState.Booked => Store.Localization.Texts.K("Bogført"),
  Qualara.Financial.Web.ServiceClients.PurchaseInvoiceState.PaymentInProgress => Store.Localization.Texts.K("Betaling i gang"),
  Qualara.Financial.Web.ServiceClients.PurchaseInvoiceState.Paid => Store.Localization.Texts.K("Betalt"),
  Qualara.Financial.Web.ServiceClients.PurchaseInvoiceState.Incoming => Store.Localization.Texts.K("Indgående"),
  Qualara.Financial.Web.ServiceClients.PurchaseInvoiceState.Discarded => Store.Localization.Texts.K("Kasseret"),
  _ => state.ToString(),
 });

 /// <summary>
 /// Each tag is replaced by a space so that words on either side stay apart. Entities are decoded
 /// only after tags are removed, so encoded angle brackets are not stripped as tags. For example,
 /// "&lt;p&gt;A&amp;amp;B&lt;/p&gt;" becomes "A&amp;B". A result that is empty after trimming gives
 /// null.
 /// </summary>
 private static string? PlainText(string? html) => string.IsNullOrWhiteSpace(html) ? null : WebUtility.HtmlDecode(Regex.Replace(html, "<[^>]+>", " ")).Trim() is { Length: > 0 } text ? text : null;

 /// <summary>
 /// Web defaults mean camelCase property names and case-insensitive property matching.
 /// </summary>
 private static readonly JsonSerializerOptions Json = new(JsonSerializerDefaults.Web);

 /// <summary>
 /// Gives null when the type or its rate is null. A blank display name falls back to the VAT code.
 /// </summary>
 internal static VatOption? VatOptionOf(Qualara.Accounting.Web.ServiceClients.VatType? type) => type?.Rate is { } rate ? new VatOption(type.Id, string.IsNullOrWhiteSpace(type.DisplayName) ? type.Code : type.DisplayName, rate) : null;

 /// <summary>
 /// Blank input gives null; any other input is returned trimmed.
 /// </summary>
 internal static string? TrimOrNull(string? text) => string.IsNullOrWhiteSpace(text) ? null : text.Trim();

 /// <summary>
 /// Builds the financial data for purchase invoice lines in one organizational unit. Products are
 /// looked up in the given map, and accounts are fetched by the product's addition stock account
 /// number. Set Vat before calling ForAsync if a supplier default should apply.
 /// </summary>
 private sealed class InvoiceLineAccounts(IAppContainer clients, int unit, IReadOnlyDictionary<int, Qualara.Inventory.Web.ServiceClients.ProductInfo> products)
 {
  /// <summary>
  /// The cache is keyed by account number, so lines that share an account make one request. A
  /// lookup that returns no account is stored as null and is not fetched again.
  /// </summary>
  private readonly Dictionary<int, Qualara.Accounting.Web.ServiceClients.FinancialAccount> _accounts = new();
  public SupplierVat? Vat { get; set; }
  /// <summary>
  /// False when no supplier VAT has been set.
  /// </summary>
  public bool IsExempt => Vat?.IsExempt ?? false;
  public async Task<Qualara.Financial.Web.ServiceClients.PurchaseInvoiceItemFinancialData> ForAsync(int productId)
  {
   // A product id that is missing from the map stops the line with an exception instead of
   // producing partial data.
   var product = products.GetValueOrDefault(productId)
    ?? throw new InvalidOperationException(Store.Localization.Texts.L("Produktet findes ikke i Sapera."));
   if (!_accounts.TryGetValue(product.AdditionStockAccountNumber, out var account))
    _accounts[product.AdditionStockAccountNumber] = account = (await clients.Resolve<Qualara.Accounting.Web.ServiceClients.IFinancialAccountApiServiceAsyncClient>().GetFinancialAccountByNumberAsync(new Qualara.Accounting.Web.ServiceClients.GetFinancialAccountByNumberRequest { Number = product.AdditionStockAccountNumber, OrganizationalUnitId = Qualara.Core.Contract.Api.Optional.ToOptional(unit) })).UnwrapValue().GetValueOrDefault();
   // StockAccountNumber is given the addition stock account. The supplier's default VAT rate wins
   // over the account's VAT type rate, even when that rate is 0, because ?? skips only null.
   // VatTypeId always comes from the account, and CustomVatTypeId comes from the supplier default.
   return new() { StockAccountNumber = product.AdditionStockAccountNumber, AdditionStockAccountNumber = product.AdditionStockAccountNumber, SubtractionStockAccountNumber = product.SubtractionStockAccountNumber, CostOfSalesAccountNumber = product.CostOfSalesAccountNumber, UsedAdditionStockAccountNumber = product.UsedAdditionStockAccountNumber, UsedSubtractionStockAccountNumber = product.UsedSubtractionStockAccountNumber, UsedCostOfSalesAccountNumber = product.UsedCostOfSalesAccountNumber,
     VatRate = Vat?.Default?.Rate ?? account?.VatType?.Rate,
     VatTypeId = account?.VatType?.Id, CustomVatTypeId = Vat?.Default?.Id };
  }
 }

 /// <summary>
 /// Reads the single purchase order setting named here, scoped to the organizational unit held by
 /// access.
 /// </summary>
 private async Task<List<Qualara.ApplicationBuilder.Web.ServiceClients.SettingValueOnly>> PurchaseOrderSettingsAsync(IAppContainer clients) => (await clients.Resolve<Qualara.ApplicationBuilder.Web.ServiceClients.ISettingsApiServiceAsyncClient>().GetSettingValuesOnlyAsync(new Qualara.ApplicationBuilder.Web.ServiceClients.GetSettingValuesOnlyRequest { CategorySystemName = "PurchaseOrderCategory", SettingSystemNames = ["PurchaseOrderUpdateProductOnOrderChangesSetting"], LevelId = new Qualara.ApplicationBuilder.Web.ServiceClients.LevelId { Id = access.OrganizationalUnitId, TypeSystemName = "OrganizationalUnit" } })).UnwrapValue();

 /// <summary>
 /// Same result as TrimOrNull, but the parameter is declared non-nullable.
 /// </summary>
 internal static string? TrimmedText(string text) => string.IsNullOrWhiteSpace(text) ? null : text.Trim();
}
