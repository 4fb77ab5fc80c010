/*
 * Builds the register's sales history. Sales made on this device are read from the outbox and
 * their stored JSON payloads; completed, reserved, lent and unfinished sales in Sapera are fetched
 * through the register session's sale API clients. Most online list queries go through PageAsync,
 * which maps each entry to a SaleSummary that carries the Sapera id. Local summaries carry no
 * Sapera id but do carry a sent flag and prepared receipt lines, so DetailAsync and ReceiptAsync
 * branch on that id to choose between the server and the local payload. Receipt barcodes are
 * classified by prefix, which decides between a local lookup that works offline and a server
 * lookup by numeric id. Server result codes become localized messages, with null meaning success.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Qualara.Core.Container;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.PointOfSale.OfflinePos.App.Sales;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Qualara.PointOfSale.Web.ServiceClients;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

// Salgshistorik: salg på denne enhed (lokalt) eller fra Sapera, med detaljer og kvittering.
public sealed class SalesHistory(Outbox outbox, RegisterAccess access, DeviceIdentity identity,
    SnapshotCatalog catalog, TimeProvider time)
{
    /// <summary>
    /// Page size for the store-wide queries; the product, instance and customer queries and the
    /// return lookup ask for 100 rows instead.
    /// </summary>
    private const int PageSize = 50;

    private readonly Outbox _outbox = outbox;
    private readonly RegisterAccess _access = access;
    private readonly DeviceIdentity _identity = identity;
    private readonly SnapshotCatalog _catalog = catalog;
    private readonly TimeProvider _time = time;

    /// <summary>
    /// Summaries are parsed from each local sale's JSON payload by Summary, so they have no Sapera
    /// id and are treated as local by DetailAsync and ReceiptAsync.
    /// </summary>
    public IReadOnlyList<SaleSummary> Local(int limit = 200)
    {
        return _outbox.RecentSales(limit).Select(Summary).ToList();
    }

    public async Task<int?> SaperaIdAsync(string number)
    {
        // Only one page is asked for: the 50 most recently created completed sales of this
        // organizational unit, completed since the start of today in local time.
        SalePagedResult page = await _access.Session.CallAsync(async clients =>
            (await clients.Resolve<ISaleApiServiceAsyncClient>().GetSalesPageAsync(new GetSalesPageRequest
            {
                Offset = 0,
                Count = PageSize,
                StatesToInclude = new List<SaleState> { SaleState.Completed },
                CompletedAt = new NullableDateRangeFilter(
                    NullableRangeFilterKind.Range,
                    new Range<DateTimeOffset?>(_time.GetLocalNow().Date, null)),
                OrganizationalUnitIds = new List<int> { _access.OrganizationalUnitId },
                SortInfo = new List<SaleSortInfo> { new() { Property = SaleSortProperty.CreatedAt, SortDirection = Qualara.Core.Contract.Api.SortDirection.Descending } },
                PropertiesToLoad = SaleProperties.Basic
            })).UnwrapValue(), nameof(SaperaIdAsync));
        // A match on either the offline identifier or the server identifier gives the server id; a
        // sale outside this single page, or completed before today, yields null.
        return page.Entries.FirstOrDefault(it => it.OfflineIdentifier == number || it.Identifier == number)?.Id;
    }

    public async Task<IReadOnlyList<SaleSummary>> OnlineAsync(SalesScope scope, int days, string? search)
    {
        // The start date is local midnight moved back days minus one: days 1 gives today only,
        // days 7 gives today and the six days before, and days 0 starts at tomorrow's midnight.
        GetSalesPageRequest request = new()
        {
            Offset = 0,
            Count = PageSize,
            StatesToInclude = new List<SaleState> { SaleState.Completed },
            CompletedAt = new NullableDateRangeFilter(
                NullableRangeFilterKind.Range,
                new Range<DateTimeOffset?>(_time.GetLocalNow().Date.AddDays(1 - days), null)),
            SortInfo = new List<SaleSortInfo> { new() { Property = SaleSortProperty.CreatedAt, SortDirection = Qualara.Core.Contract.Api.SortDirection.Descending } },
            PropertiesToLoad = SaleProperties.Basic
        };
        // ThisDevice narrows the query to the register only when the device has a cash register
        // id; without one it falls back to the whole organizational unit, as the other scope does.
        if (scope == SalesScope.ThisDevice && _identity.CashRegisterId is { } register)
        {
            request.CashRegisterIds = new List<int> { register };
        }
        else
        {
            request.OrganizationalUnitIds = new List<int> { _access.OrganizationalUnitId };
        }
        // A blank or whitespace-only search leaves SearchPattern unset, so no text filter is
        // applied.
        if (!string.IsNullOrWhiteSpace(search))
        {
            request.SearchPattern = search.Trim();
        }
        return await PageAsync(request);
    }

    // Reservationer og udlån på butikken, den senest ændrede først.
    public Task<IReadOnlyList<SaleSummary>> ReservedAsync()
    {
        // Unlike the other list queries, this one has no completion date filter and sorts by last
        // update, so recently touched reservations come first regardless of age.
        return PageAsync(new GetSalesPageRequest
        {
            Offset = 0,
            Count = PageSize,
            StatesToInclude = new List<SaleState> { SaleState.Reserved, SaleState.OnLoan },
            OrganizationalUnitIds = new List<int> { _access.OrganizationalUnitId },
            SortInfo = new List<SaleSortInfo> { new() { Property = SaleSortProperty.UpdatedAt, SortDirection = Qualara.Core.Contract.Api.SortDirection.Descending } },
            PropertiesToLoad = SaleProperties.Basic
        });
    }

    // Ufærdige salg med de kortbetalinger der stadig er i gang.
    public async Task<IReadOnlyList<UnfinishedSale>> UnfinishedAsync()
    {
        // RegularPayments is loaded here instead of Basic because the paid and remaining figures
        // below are computed from the payment rows.
        SalePagedResult page = await _access.Session.CallAsync(async clients =>
            (await clients.Resolve<ISaleApiServiceAsyncClient>().GetSalesPageAsync(new GetSalesPageRequest
            {
                Offset = 0,
                Count = PageSize,
                StatesToInclude = new List<SaleState> { SaleState.Parked, SaleState.InPayment },
                OrganizationalUnitIds = new List<int> { _access.OrganizationalUnitId },
                SortInfo = new List<SaleSortInfo> { new() { Property = SaleSortProperty.UpdatedAt, SortDirection = Qualara.Core.Contract.Api.SortDirection.Descending } },
                PropertiesToLoad = SaleProperties.RegularPayments
            })).UnwrapValue(), nameof(UnfinishedAsync));
        return page.Entries.Select(it =>
        {
            // A null payment list is treated as empty, so a sale with no payments gives remaining
            // 0, paid equal to the total, and no open payments.
            List<RegularSalePayment> regular = it.RegularPayments ?? new List<RegularSalePayment>();
            // Money still owed is the sum of InProgress regular payments plus every specific
            // payment. Payments in any other state count as paid. Example: total 500 with an
            // InProgress payment of 200 gives a paid figure of 300.
            decimal remaining = regular.Where(payment => payment.State == PaymentState.InProgress).Sum(payment => payment.Amount)
                + (it.SpecificPayments ?? new List<SpecificSalePayment>()).Sum(payment => payment.Amount);
            // The sale counts as having open payments when any regular payment is InProgress or in
            // a card transaction, or when any specific payment exists.
            int progress = regular.Count(payment => payment.State is PaymentState.InProgress) + (it.SpecificPayments?.Count ?? 0);
            // Only InProgress regular payments become entries; these ids are what
            // HandleInProgressAsync later completes or cancels.
            List<UnfinishedPayment> entries = regular.Where(payment => payment.State == PaymentState.InProgress)
                .Select(payment => new UnfinishedPayment(payment.Id, payment.DisplayName ?? "", payment.Amount)).ToList();
            // The fifth argument is the paid amount: total minus what is still outstanding.
            return new UnfinishedSale(it.Id, it.Identifier, it.CreatedInfo.ModifiedAt,
                it.TotalWithReferencedCharges, it.TotalWithReferencedCharges - remaining, progress > 0,
                it.CashRegister?.DisplayName, it.Customer?.DisplayName, entries);
        }).ToList();
    }

    // Færdiggør et salg som betalt.
    public async Task CompleteAsync(int saleId)
    {
        // The command's unwrapped value is discarded; this method only awaits completion.
        await _access.Session.CallAsync(async clients =>
            (await clients.Resolve<ISaleApiServiceAsyncClient>().CompleteSaleAsync(
                new CompleteSaleCommand { SaleId = saleId })).UnwrapValue(), nameof(CompleteAsync));
    }

    // Kasserer et ufærdigt salg; null når det lykkes, ellers en forklaring.
    public async Task<string?> DiscardAsync(int saleId)
    {
        // The result code is mapped to a user message below; any code not listed throws through
        // ExhaustiveMatch.Failed instead of being treated as success.
        DiscardSaleResultCode result = await _access.Session.CallAsync(async clients =>
            (await clients.Resolve<ISaleApiServiceAsyncClient>().DiscardSaleAsync(
                new DiscardSaleCommand { SaleId = saleId })).UnwrapValue(), nameof(DiscardAsync));
        return result switch
        {
            DiscardSaleResultCode.Success => null,
            DiscardSaleResultCode.HasCreditCardPayments => Texts.L("Salget har kortbetalinger og kan ikke kasseres."),
            DiscardSaleResultCode.IncorrectState => Texts.L("Salget er ikke ufærdigt længere."),
            DiscardSaleResultCode.NotExists => Texts.L("Salget findes ikke længere i Sapera."),
            var unknown => throw ExhaustiveMatching.ExhaustiveMatch.Failed(unknown)
        };
    }

    // Modtag/afbryd ufærdige betalinger; true når alle lykkedes.
    public async Task<bool> HandleInProgressAsync(UnfinishedSale sale, bool completed)
    {
        // The ids come from the UnfinishedSale built by UnfinishedAsync, so payments that started
        // after that list was loaded are not included.
        IList<int> ids = sale.InProgress.Select(it => it.Id).ToList();
        IList<Qualara.Core.Contract.Api.Response.Result.KeyedResult<int, HandleInProgressPaymentResultCode>> results =
            await _access.Session.CallAsync(async clients =>
            {
                IPointOfSaleFacadeApiServiceAsyncClient facade = clients.Resolve<IPointOfSaleFacadeApiServiceAsyncClient>();
                // The completed flag picks between the facade's completed and cancelled commands;
                // both take the same sale id and payment ids.
                return completed
                    ? (await facade.MarkSaleInProgressPaymentsAsCompletedAsync(new MarkSaleInProgressPaymentsAsCompletedCommand { SaleId = sale.SaperaId, PaymentIds = ids })).UnwrapValue()
                    : (await facade.MarkSaleInProgressPaymentsAsCancelledAsync(new MarkSaleInProgressPaymentsAsCancelledCommand { SaleId = sale.SaperaId, PaymentIds = ids })).UnwrapValue();
            }, nameof(HandleInProgressAsync));
        // Each keyed result must both succeed and report Success; an empty result list makes All
        // return true.
        return results.All(it => it.IsSuccess() && it.UnwrapValue() == HandleInProgressPaymentResultCode.Success);
    }

    // En reservation eller et udlån hentet fra serveren med sine varelinjer.
    public async Task<Reservation?> ReservationAsync(int saleId)
    {
        // The null check below covers a sale that was not returned.
        Sale? sale = (await _access.Session.CallAsync(async clients =>
            (await clients.Resolve<ISaleApiServiceAsyncClient>().GetSaleAsync(
                new GetSaleRequest { Id = saleId, PropertiesToLoad = SaleProperties.Items })).UnwrapValue(), nameof(ReservationAsync))).GetValueOrDefault();
        // Only reservations and loans are returned; a sale in any other state gives null, just as
        // a missing one does.
        if (sale is null || sale.State is not (SaleState.Reserved or SaleState.OnLoan))
        {
            return null;
        }
        List<string> notes = new();
        // The customer is looked up in the local snapshot only when the server gives a positive
        // customer id; otherwise the reservation has no customer.
        CustomerInfo? customer = sale.Customer?.CustomerId is > 0 and var customerId
            ? _catalog.FindCustomer(customerId) : null;
        // A server customer missing from the local catalog is kept as a note instead of failing
        // the load.
        if (sale.Customer?.CustomerId > 0 && customer is null)
        {
            notes.Add(Texts.LF("Kunden {0} er ikke i kassens kunder endnu", sale.Customer.DisplayName));
        }
        List<(CatalogProduct Product, decimal Quantity, decimal Amount, LineInstance? Instance)> lines = new();
        // Lines without inventory data or with zero quantity are skipped without a note.
        foreach (SaleItem it in (sale.Items ?? new List<SaleItem>()).Where(it => it.InventoryData is not null && it.Quantity != 0))
        {
            // An InvalidOperationException from the catalog lookup becomes a note, so one
            // unresolved product does not drop the whole reservation.
            try
            {
                CatalogProduct product = _catalog.GetProduct(it.InventoryData!.ProductId, it.InventoryData.VariantId);
                // Only the instance id and display name are known from the server line; the two
                // middle fields stay null.
                LineInstance? instance = it.InventoryData.InstanceId is { } instanceId
                    ? new LineInstance(instanceId, null, null, it.InventoryData.DisplayName) : null;
                lines.Add((product, it.Quantity, it.Amount, instance));
            }
            catch (InvalidOperationException)
            {
                notes.Add(Texts.LF("{0}: produktet er ikke i kassens produktkatalog", it.InventoryData!.DisplayName));
            }
        }
        return new Reservation(sale.Id, sale.Identifier, customer, lines, notes);
    }

    // Salg der indeholder en bestemt produktinstans.
    public Task<IReadOnlyList<SaleSummary>> ForInstanceAsync(int productInstanceId)
    {
        // No organizational unit filter is set here, so matching completed sales are not limited
        // to this store; the same holds for the product and customer queries below.
        return PageAsync(new GetSalesPageRequest
        {
            Offset = 0,
            Count = 100,
            ProductInstanceIds = new List<int> { productInstanceId },
            StatesToInclude = new List<SaleState> { SaleState.Completed },
            SortInfo = new List<SaleSortInfo> { new() { Property = SaleSortProperty.CreatedAt, SortDirection = Qualara.Core.Contract.Api.SortDirection.Descending } },
            PropertiesToLoad = SaleProperties.Basic
        });
    }

    // Salg der indeholder et bestemt produkt.
    public Task<IReadOnlyList<SaleSummary>> ForProductAsync(int productId)
    {
        return PageAsync(new GetSalesPageRequest
        {
            Offset = 0,
            Count = 100,
            ProductIds = new List<int> { productId },
            StatesToInclude = new List<SaleState> { SaleState.Completed },
            SortInfo = new List<SaleSortInfo> { new() { Property = SaleSortProperty.CreatedAt, SortDirection = Qualara.Core.Contract.Api.SortDirection.Descending } },
            PropertiesToLoad = SaleProperties.Basic
        });
    }

    // Salg til en bestemt kunde.
    public Task<IReadOnlyList<SaleSummary>> ForCustomerAsync(int customerId)
    {
        return PageAsync(new GetSalesPageRequest
        {
            Offset = 0,
            Count = 100,
            CustomerId = customerId,
            StatesToInclude = new List<SaleState> { SaleState.Completed },
            SortInfo = new List<SaleSortInfo> { new() { Property = SaleSortProperty.CreatedAt, SortDirection = Qualara.Core.Contract.Api.SortDirection.Descending } },
            PropertiesToLoad = SaleProperties.Basic
        });
    }

    /// <summary>
    /// The shared path for the online list queries: one call, one page, each entry mapped to a
    /// summary.
    /// </summary>
    private async Task<IReadOnlyList<SaleSummary>> PageAsync(GetSalesPageRequest request)
    {
        SalePagedResult page = await _access.Session.CallAsync(async clients =>
            (await clients.Resolve<ISaleApiServiceAsyncClient>().GetSalesPageAsync(request)).UnwrapValue(), nameof(PageAsync));
        // The date falls back to the last modification when the sale has no completion time, as
        // with reservations; IsSent stays null, and IsOnLoan marks loans for the list.
        return page.Entries.Select(it => new SaleSummary(it.Identifier, it.CompletedAt ?? it.CreatedInfo.ModifiedAt,
            it.TotalWithReferencedCharges, it.OperatorName, it.Customer?.DisplayName, it.CashRegister?.DisplayName, null, it.Id)
        { IsOnLoan = it.State == SaleState.OnLoan }).ToList();
    }

    // Kvitteringer kendes på stregkoden: "?S" for salg i Sapera, ellers et salg oprettet offline.
    public const string SaperaSalePrefix = "?S";

    public static bool IsReceiptBarcode(string code)
    {
        // Matching is case-insensitive, so "?s123" is treated like "?S123".
        return code.StartsWith(SaperaSalePrefix, StringComparison.OrdinalIgnoreCase) || IsOfflineReceipt(code);
    }

    // Et salg oprettet offline: "?X", eller "?O" efterfulgt af et tal over 1.900.000.000.
    private static bool IsOfflineReceipt(string code)
    {
        // For "?O", the rest of the code must parse as a long, so a non-numeric suffix does not
        // count as offline; "?X" needs nothing after it.
        return code.StartsWith("?X", StringComparison.OrdinalIgnoreCase)
            || code.StartsWith("?O", StringComparison.OrdinalIgnoreCase) && long.TryParse(code[2..], out long id) && id > 1_900_000_000L;
    }

    // Finder salget bag en kvitteringsstregkode; salg oprettet offline findes lokalt, også uden net.
    public async Task<SaleSummary?> FindByReceiptBarcodeAsync(string code)
    {
        // The code must be at least two characters long, since the prefix is cut off by range
        // before any check.
        string number = code[2..].Trim();
        // Offline receipts are resolved from the last 1000 local sales by number, without any
        // server call, so this works without a network connection.
        if (IsOfflineReceipt(code))
        {
            return Local(1000).FirstOrDefault(it => it.Number == number);
        }
        // NumberStyles.None accepts digits only, so signs, separators or letters give null, as
        // does being logged out.
        if (!int.TryParse(number, System.Globalization.NumberStyles.None, System.Globalization.CultureInfo.InvariantCulture, out int numeric) || !_access.IsLoggedIn)
        {
            return null;
        }
        // This call returns a GetResult, and a failed get yields null rather than an exception.
        GetResult<Sale> gotten = await _access.Session.CallAsync(async clients =>
            (await clients.Resolve<ISaleApiServiceAsyncClient>()
                .GetSaleByNumericIdentifierAsync(new GetSaleByNumericIdentifierRequest { NumericIdentifier = numeric })).UnwrapValue(),
            nameof(FindByReceiptBarcodeAsync));
        if (!gotten.IsSuccess())
        {
            return null;
        }
        var found = gotten.UnwrapValue();
        // Built the same way as in PageAsync, except that IsOnLoan is not set.
        return new SaleSummary(found.Identifier, found.CompletedAt ?? found.CreatedInfo.ModifiedAt,
            found.TotalWithReferencedCharges, found.OperatorName, found.Customer?.DisplayName, found.CashRegister?.DisplayName, null, found.Id);
    }

    /// <summary>
    /// Server sales get their lines, returned quantities and payments from two calls; local sales
    /// are read from their payload.
    /// </summary>
    public async Task<SaleDetail> DetailAsync(SaleSummary sale)
    {
        if (sale.SaperaId is not {} id)
        {
            return LocalDetail(sale);
        }
        // A failed get throws when unwrapped, unlike in FindByReceiptBarcodeAsync.
        Sale loaded = (await _access.Session.CallAsync(async clients =>
            (await clients.Resolve<ISaleApiServiceAsyncClient>().GetSaleAsync(
                new GetSaleRequest { Id = id, PropertiesToLoad = SaleProperties.Items | SaleProperties.RegularPayments })).UnwrapValue(), nameof(DetailAsync))).UnwrapValue();
        // Only completed returns are counted, and only the first 100 return rows for this sale are
        // read.
        SaleReturnItemPageResult returns = await _access.Session.CallAsync(async clients =>
            (await clients.Resolve<ISaleApiServiceAsyncClient>().GetSaleReturnItemsPageAsync(
                new GetSaleReturnItemsPageRequest { Offset = 0, Count = 100, OriginalSaleIds = new List<int> { id }, SaleStates = new List<SaleState> { SaleState.Completed } })).UnwrapValue(), nameof(DetailAsync));
        // Returned quantities are summed per original sale item id; for example, two returns of 1
        // and 2 against item 17 give 17 → 3.
        var returned = returns.Entries.Where(it => it.OriginalSaleItem is not null && it.SaleReturnItem is not null)
            .GroupBy(it => it.OriginalSaleItem!.Id).ToDictionary(it => it.Key, it => it.Sum(row => row.SaleReturnItem!.Quantity));
        // Unit price is the line amount minus its share of the global discount, divided by
        // quantity and rounded to two places; amount 100, discount part 10 and quantity 3 give
        // 30.00, while 100 over 3 gives 33.33.
        List<SaleDetailLine> lines = loaded.Items!.Where(it => it.InventoryData is not null && it.Quantity > 0)
            .Select(it => new SaleDetailLine(it.InventoryData!.ProductId, it.InventoryData.VariantId,
                it.InventoryData.DisplayName, it.Quantity, returned.GetValueOrDefault(it.Id),
                Math.Round((it.Amount - it.GlobalDiscountPartAmount) / it.Quantity, 2),
                it.Id, IsKnown(it.InventoryData.ProductId, it.InventoryData.VariantId))).ToList();
        // The payment names and amounts are passed through unchanged.
        List<(string DisplayName, decimal Amount)> payments = loaded.RegularPayments!
            .Select(it => (it.DisplayName, it.Amount)).ToList();
        return new SaleDetail(sale, lines, payments);
    }

    // Et salg på denne enhed læses fra sit lokale indhold; returneringer findes blandt de lokale salg.
    private SaleDetail LocalDetail(SaleSummary sale)
    {
        // The sale is found by comparing its number with each parsed local summary; a sale outside
        // the last 1000 throws with a localized message.
        var local = _outbox.RecentSales(1000).FirstOrDefault(it => Summary(it).Number == sale.Number)
            ?? throw new InvalidOperationException(Texts.LF("Salget {0} er ikke på denne enhed", sale.Number));
        using JsonDocument document = JsonDocument.Parse(local.Payload);
        JsonElement root = document.RootElement;
        // Returned quantities are keyed by product and variant, not by line, so two lines of the
        // same product each show the combined returned quantity.
        Dictionary<(int ProductId, int? VariantId), decimal> returned = new();
        // Every recent local sale is scanned, because returns are stored as lines of later sales
        // that point back to this one.
        foreach (LocalSale now in _outbox.RecentSales(1000))
        {
            using JsonDocument os = JsonDocument.Parse(now.Payload);
            if (!os.RootElement.TryGetProperty("lines", out JsonElement lines))
            {
                continue;
            }
            foreach (JsonElement line in lines.EnumerateArray())
            {
                // A line counts as a return of this sale only when returnOf is an object whose
                // SaleNumber equals this sale's number; GetProperty throws if SaleNumber is
                // missing.
                if (line.TryGetProperty("returnOf", out JsonElement origin) && origin.ValueKind == JsonValueKind.Object
                    && origin.GetProperty("SaleNumber").GetString() == sale.Number)
                {
                    (int ProductId, int? VariantId) key = (line.GetProperty("productId").GetInt32(), VariantOf(line));
                    // Quantities add up across sales; for example, returns of 1 and 2 of the same
                    // product give 3.
                    returned[key] = returned.GetValueOrDefault(key) + line.GetProperty("quantity").GetDecimal();
                }
            }
        }
        List<SaleDetailLine> items = new();
        if (root.TryGetProperty("lines", out JsonElement saleLines))
        {
            foreach (JsonElement line in saleLines.EnumerateArray())
            {
                // Return lines in this sale are left out of its own items, as are gift card lines
                // below.
                if (line.GetProperty("isReturn").GetBoolean())
                {
                    continue;
                }
                if (line.TryGetProperty("giftCard", out JsonElement gift) && gift.ValueKind == JsonValueKind.Object)
                {
                    continue;
                }
                int productId = line.GetProperty("productId").GetInt32();
                int? variantId = VariantOf(line);
                decimal quantity = line.GetProperty("quantity").GetDecimal();
                // A missing globalDiscountPart counts as 0, so the amount is the full line amount.
                decimal amount = line.GetProperty("amount").GetDecimal()
                    - (line.TryGetProperty("globalDiscountPart", out JsonElement discount) ? discount.GetDecimal() : 0m);
                bool known = IsKnown(productId, variantId);
                // Products missing from the catalog get a placeholder name, and a zero quantity
                // gives a unit price of 0 instead of dividing by zero; local lines have no sale
                // item id.
                items.Add(new SaleDetailLine(productId, variantId,
                    known ? Name(productId, variantId) : $"Produkt {productId}", quantity,
                    returned.GetValueOrDefault((productId, variantId)), quantity == 0 ? 0m : Math.Round(amount / quantity, 2), null, known));
            }
        }
        List<(string DisplayName, decimal Amount)> payments = new();
        if (root.TryGetProperty("payments", out JsonElement pays))
        {
            foreach (JsonElement p in pays.EnumerateArray())
            {
                payments.Add((p.GetProperty("DisplayName").GetString() ?? "", p.GetProperty("Amount").GetDecimal()));
            }
        }
        return new SaleDetail(sale, items, payments);
    }

    /// <summary>
    /// A missing variantId, or one that is not a JSON number such as null, means no variant.
    /// </summary>
    private static int? VariantOf(JsonElement line)
    {
        return line.TryGetProperty("variantId", out JsonElement element) && element.ValueKind == JsonValueKind.Number
            ? element.GetInt32() : null;
    }

    // Er produktet i kassens katalog?
    private bool IsKnown(int productId, int? variantId)
    {
        // Known means the catalog lookup does not raise InvalidOperationException; any other
        // exception propagates.
        try
        {
            _catalog.GetProduct(productId, variantId);
            return true;
        }
        catch (InvalidOperationException)
        {
            return false;
        }
    }

    private string Name(int productId, int? variantId)
    {
        CatalogProduct product = _catalog.GetProduct(productId, variantId);
        // With a variant the name is "product · variant"; without one it is the product name
        // alone.
        return product.VariantName is null ? product.Name : $"{product.Name} · {product.VariantName}";
    }

    // Sender kvitteringen til den angivne mail eller kundens; null når det lykkedes.
    public async Task<string?> SendReceiptAsync(int saperaSaleId, string? email)
    {
        // A blank or whitespace-only address sends a null recipient, and a given address is
        // trimmed first.
        SendSaleReceiptEmailCommandResult result = await _access.Session.CallAsync(async clients =>
            (await clients.Resolve<ISaleApiServiceAsyncClient>().SendSaleReceiptEmailAsync(new SendSaleReceiptEmailCommand
            {
                SaleId = saperaSaleId,
                RecipientEmail = string.IsNullOrWhiteSpace(email) ? null : email.Trim()
            })).UnwrapValue(), nameof(SendReceiptAsync));
        // Each known result code maps to a message; an unlisted code throws instead of being
        // treated as success.
        return result.ResultCode switch
        {
            SendSaleReceiptEmailResultCode.Success => null,
            SendSaleReceiptEmailResultCode.SenderEmailNotDefined => Texts.L("Butikken har ingen afsender-mail i Sapera."),
            SendSaleReceiptEmailResultCode.RecipientEmailNotDefined => Texts.L("Skriv en mailadresse - kunden har ingen i Sapera."),
            SendSaleReceiptEmailResultCode.ReceiptNotFound => Texts.L("Sapera har ingen kvittering for salget."),
            var unknown => throw ExhaustiveMatching.ExhaustiveMatch.Failed(unknown)
        };
    }

    // Udlånsseddel til et udlånssalg (SaleState.Lent), teksten linje for linje.
    public async Task<IReadOnlyList<string>> LendOutSheetAsync(int saleId)
    {
        // The sheet is generated for the sale at this register's organizational unit level and
        // returned as one text.
        string receipt = await _access.Session.CallAsync(async clients =>
            (await clients.Resolve<ISaleReceiptApiServiceAsyncClient>().GetGeneratedSaleLendOutSheetAsync(
                new GetGeneratedSaleLendOutSheetRequest
                {
                    SaleId = saleId,
                    LevelId = new Qualara.ApplicationBuilder.Web.ServiceClients.LevelId
                    {
                        Id = _access.OrganizationalUnitId,
                        TypeSystemName = "OrganizationalUnit"
                    }
                })).UnwrapValue().Receipt, nameof(LendOutSheetAsync));
        // Carriage returns are dropped before splitting on line feeds, so both CRLF and LF text
        // give the same lines; blank text gives no lines.
        return string.IsNullOrWhiteSpace(receipt) ? Array.Empty<string>() : receipt.Replace("\r", "").Split('\n');
    }

    public async Task<IReadOnlyList<string>> ReceiptAsync(SaleSummary sale)
    {
        // Local summaries already carry their receipt lines; a summary with neither receipt lines
        // nor a Sapera id gives an empty list.
        if (sale.Receipt is not null || sale.SaperaId is not {} id)
        {
            return sale.Receipt ?? Array.Empty<string>();
        }
        Sale loaded = (await _access.Session.CallAsync(async clients =>
            (await clients.Resolve<ISaleApiServiceAsyncClient>().GetSaleAsync(
                new GetSaleRequest { Id = id, PropertiesToLoad = SaleProperties.Items | SaleProperties.ReturnItems | SaleProperties.RegularPayments | SaleProperties.Receipt })).UnwrapValue(), nameof(ReceiptAsync))).UnwrapValue();
        // The server's generated receipt text is preferred when it is non-empty.
        if (loaded.Receipt?.Text is { Length: > 0 } text)
        {
            return text.Replace("\r", "").Split('\n');
        }
        // Otherwise a simple receipt is assembled from items, returns with negated amounts, total
        // and payments; the <c>, <b> and {line} markers are kept in the text for whatever renders
        // it, and a quantity of 2 prints as "2" while 1.5 prints as "1.5".
        List<string> lines =
        [
            $"<c><b>Salg {loaded.Identifier}</b>",
            $"<c>{loaded.CompletedAt?.LocalDateTime:dd-MM-yyyy HH:mm}",
            "{line}",
            .. loaded.Items!.Select(it => $"{it.Quantity:0.##} x {it.InventoryData?.DisplayName}  {it.Amount:N2}"),
            .. loaded.ReturnItems!.Select(it => $"Retur {it.Quantity:0.##} x {it.InventoryData?.DisplayName}  {-it.Amount:N2}"),
            "{line}",
            $"<b>Total  {loaded.TotalWithReferencedCharges:N2}",
            .. loaded.RegularPayments!.Select(it => $"{it.DisplayName}  {it.Amount:N2}")
        ];
        return lines;
    }

    /// <summary>
    /// Builds a local summary from the stored payload; the completion time and sent flag come from
    /// the outbox record, not from the JSON.
    /// </summary>
    private static SaleSummary Summary(LocalSale sale)
    {
        using JsonDocument document = JsonDocument.Parse(sale.Payload);
        JsonElement root = document.RootElement;
        List<string> receipt = new();
        // Receipt lines are taken only when present as an array; null entries become empty
        // strings.
        if (root.TryGetProperty("receiptLines", out JsonElement lines) && lines.ValueKind == JsonValueKind.Array)
        {
            receipt.AddRange(lines.EnumerateArray().Select(it => it.GetString() ?? ""));
        }
        // A missing number becomes an empty string and a missing total becomes 0, so a malformed
        // payload still gives a summary.
        return new SaleSummary(Text("number") ?? "", sale.CompletedAt,
            Number("total"), Text("userName"), null, null, sale.IsSent, null, receipt);

        // Gives null when the property is absent or is not a JSON string.
        string? Text(string name)
        {
            return root.TryGetProperty(name, out JsonElement element) && element.ValueKind == JsonValueKind.String ? element.GetString() : null;
        }
        // Gives 0 when the property is absent or is not a JSON number.
        decimal Number(string name)
        {
            return root.TryGetProperty(name, out JsonElement element) && element.ValueKind == JsonValueKind.Number ? element.GetDecimal() : 0m;
        }
    }
}
