/*
 * Counts how many of an import step's file keys exist in Sapera and sums per-row measures beside
 * the count, so a file can be compared with what its import produced. A static table holds one
 * configured reader per import action name, and For looks a reader up by that name. KeyOf and
 * KeyNormalizer turn each file row into the key form the import itself uses. One of ReadSapera,
 * ReadSaperaSql or ReadSaperaReport then returns a SaperaTotals with a count, named measures and
 * an optional note. Most readers fetch through resolved service clients in chunks or pages and
 * advance an ImportProgress as keys are processed; the financial draft reader can also query
 * Sapera's database directly.
 */
using Qualara.Accounting.Web.ServiceClients;
using Qualara.Actors.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Paging.Util;
using Qualara.Financial.Web.ServiceClients;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Actions.ProductsImportAction;
using Qualara.SyncTool.Actions.WebShopCategoriesImportAction;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Sync;
using Qualara.SyncTool.Sync.BaseClasses;
using Qualara.SyncTool.Sync.Extensions;
using Qualara.WebShop.Web.ServiceClients;
using Microsoft.Data.SqlClient;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Threading;

namespace Qualara.SyncTool.Ai;

/// <summary>
/// The Sapera count of an import step's file rows, read the way the import itself reads
/// Sapera.
/// </summary>
public sealed class ImportTotalsReader
{
    /// <summary>
    /// Keys per request in Count; each chunk also advances progress by its own size.
    /// </summary>
    const int Chunk = 200;
    /// <summary>
    /// Note attached to totals that come from the conversion check report, either alone or appended
    /// to a draft note.
    /// </summary>
    const string ReportNote = "Read from Sapera's report Konverteringskontrol.";
    /// <summary>
    /// Source type of the non stock appendices the import creates; it is used both as a request
    /// filter and to pick appendices out of a full scan.
    /// </summary>
    const string ImportedNonStock = "ImportedNonStock";
    /// <summary>
    /// Page size of the full appendix scan in NonStockLines.
    /// </summary>
    const int PageSize = 100;
    /// <summary>
    /// Above this many keys, NonStockLines scans every appendix page; at or below it, appendices
    /// are asked for by reference in chunks of 100.
    /// </summary>
    const int FullScanFromReferences = 5000;
    /// <summary>
    /// Entries per page in AllPages; the page count is the entry total divided by this, rounded up.
    /// </summary>
    const int DraftPageSize = 100;
    /// <summary>
    /// Pages fetched at once in AllPages; each round holds twice this many page indexes.
    /// </summary>
    const int DraftPagesAtOnce = 8;

    /// <summary>
    /// Import action name this reader serves. It is the key of Readers, so two readers with the
    /// same name, ignoring case, would make the static table fail to build.
    /// </summary>
    public required string Action { get; init; }

    /// <summary>The key of an import file row, where a single column does not do.</summary>
    public Func<IDataRecord, string> Key { get; init; }

    /// <summary>The column the key is read from when there is no Key.</summary>
    public string KeyColumn { get; init; } = "Identifier";

    /// <summary>
    /// Key takes precedence over KeyColumn. A reader with neither, such as the stock draft reader
    /// with KeyColumn set to null, gives null for every row.
    /// </summary>
    public string KeyOf(IDataRecord record) => Key is null
        ? KeyColumn is null ? null : record.GetStringOrNull(KeyColumn)
        : Key(record);

    /// <summary>
    /// The key as a plain number when it is one (no leading zeros), otherwise trimmed.
    /// </summary>
    public static string NumericKey(string value) =>
        int.TryParse(value.Trim(), NumberStyles.None, CultureInfo.InvariantCulture, out var number)
            ? number.ToString(CultureInfo.InvariantCulture)
            : value.Trim();

    /// <summary>
    /// Sends the keys in chunks of 200 to found, which returns how many of that chunk Sapera has,
    /// and sums the answers. Progress moves by each chunk's size after its request, so 450 keys
    /// give requests of 200, 200 and 50.
    /// </summary>
    static int Count(IReadOnlyCollection<string> keys, ImportProgress progress, Func<List<string>, int> found)
    {
        return keys.Chunk(Chunk).Sum(chunk =>
        {
            var done = found(chunk.ToList());
            progress.Done(chunk.Length);
            return done;
        });
    }

    /// <summary>
    /// The key as the step's own import normalizes it, built from the step; it takes
    /// the place of NormalizeKey.
    /// </summary>
    public Func<ModelController, StepSettings, Func<string, string>> StepKey { get; init; }

    /// <summary>
    /// StepKey wins when it is set and returns a function; otherwise the plain NormalizeKey
    /// applies. StepKey runs once per call with the step, so step settings are read when the
    /// normalizer is built, not for each key.
    /// </summary>
    public Func<string, string> KeyNormalizer(ModelController controller, StepSettings step) =>
        StepKey?.Invoke(controller, step) ?? NormalizeKey;

    /// <summary>
    /// Sapera's count and measures for the file's keys; null where there is none.
    /// </summary>
    public Func<ModelController, StepSettings, IReadOnlyCollection<string>, ImportProgress, SaperaTotals> ReadSapera { get; init; }

    /// <summary>
    /// The same counts, read by SQL straight from Sapera's database instead of over the API.
    /// </summary>
    public Func<ModelController, SaperaSqlTarget, StepSettings, IReadOnlyCollection<string>, SaperaTotals> ReadSaperaSql { get; init; }

    /// <summary>
    /// The default normalizer only trims, so case and leading zeros are kept; readers whose Sapera
    /// values come in another form replace it.
    /// </summary>
    public Func<string, string> NormalizeKey { get; init; } = key => key.Trim();

    /// <summary>
    /// The per-row measures summed beside the count.
    /// </summary>
    public IReadOnlyList<ImportMeasure> Measures { get; init; } = [];

    /// <summary>
    /// True when each key is one file row; false where many rows share a key.
    /// </summary>
    public bool KeyIsRow { get; init; } = true;

    /// <summary>
    /// The same counts from Sapera's conversion check report.
    /// </summary>
    public Func<ModelController, StepSettings, IReadOnlyCollection<string>, CancellationToken, SaperaTotals> ReadSaperaReport { get; init; }

    /// <summary>
    /// Matches report rows to the file's keys ignoring case, through keyOf (the row's Key by
    /// default). The count is the number of distinct matched keys, while each measure sums over
    /// every matched row, so a key on two report rows counts once but adds both amounts.
    /// </summary>
    static SaperaTotals FromReport(IReadOnlyList<ConversionCheckRow> rows, IReadOnlyCollection<string> keys,
        Func<ConversionCheckRow, string> keyOf = null, IReadOnlyDictionary<string, Func<ConversionCheckRow, decimal>> measures = null)
    {
        // A null row list is passed on as null totals rather than as a zero count.
        if (rows is null) return null;
        keyOf ??= it => it.Key;
        var wanted = keys.ToHashSet(StringComparer.OrdinalIgnoreCase);
        var found = rows.Where(it => wanted.Contains(keyOf(it))).ToList();
        var missing = found.Select(keyOf).Distinct(StringComparer.OrdinalIgnoreCase).Count();

        // With no measures given, the totals carry an empty measure map.
        var amounts = (measures ?? new Dictionary<string, Func<ConversionCheckRow, decimal>>())
            .ToDictionary(it => it.Key, it => found.Sum(it.Value));
        return new SaperaTotals(missing, amounts, ReportNote);
    }

    /// <summary>
    /// Keys look like 'group|number', and only the group part picks which account groups to load.
    /// Each group's accounts come back as 'group|number' strings in that same form, so InSet can
    /// match them against the keys. Example: group SALES with accounts 3000 and 3010 yields
    /// 'SALES|3000' and 'SALES|3010'.
    /// </summary>
    static IEnumerable<string> AccountGroupLinks(ModelController controller, IReadOnlyCollection<string> keys)
    {
        var wanted = keys.Select(it => it.Substring(0, it.IndexOf('|'))).ToHashSet(StringComparer.OrdinalIgnoreCase);
        var client = controller.Resolve<IAccountGroupApiServiceClient>();
        // Every group of the session's organizational unit is paged in and then filtered by system
        // name ignoring case. Each wanted group costs one more request to load its accounts, and a
        // group without an account list adds nothing.
        return Qualara.SyncTool.Common.AccountGroupPaging.FetchAll(client, controller.ActiveSessionInfo.OrganizationalUnitId)
            .Where(it => wanted.Contains(it.SystemName))
            .SelectMany(group => (client.GetAccountGroup(new GetAccountGroupRequest
            {
                Id = group.Id,
                PropertiesToLoad = AccountGroupProperties.Accounts,
            }).UnwrapGetResultValue().Accounts ?? new List<IAccount>())
                .Select(account => group.SystemName + "|" + account.Number.ToString(CultureInfo.InvariantCulture)))
            .ToList();
    }

    /// <summary>
    /// Sales orders by identifier, a hundred identifiers a request.
    /// </summary>
    static List<SalesOrder> SalesOrders(ModelController controller, IReadOnlyCollection<string> numbers, SalesOrderProperties properties, ImportProgress progress)
    {
        // Each chunk of 100 numbers is paged through to the end, and progress moves by the chunk's
        // size once that chunk is done.
        var client = controller.Resolve<ISalesOrderApiServiceClient>();
        var wanted = numbers.ToHashSet(StringComparer.OrdinalIgnoreCase);
        // The final filter keeps only orders whose identifier is among the numbers, ignoring case,
        // so nothing else the page request returns is counted.
        return numbers.Chunk(100).SelectMany(chunk =>
        {
            var orders = EntityByPageRetriever.GetByPages<GetSalesOrdersPageRequest, SalesOrder>(page => new GetSalesOrdersPageRequest
            {
                Identifiers = Optional.New<IList<string>>(chunk.ToList()),
                PropertiesToLoad = Optional.New(properties),
                Offset = page.Offset,
                Count = page.Count,
            }, request => client.GetSalesOrdersPage(request).UnwrapValue());
            progress.Done(chunk.Length);
            return orders;
        }).Where(it => wanted.Contains(it.Identifier)).ToList();
    }

    /// <summary>
    /// Purchase invoices match by supplier identifier and supplier invoice number.
    /// </summary>
    static string InvoiceKey(IDataRecord row) => row.GetStringOrNull("SupplierIdentifier") is { Length: > 0 } supplier
        && row.GetStringOrNull("SupplierInvoiceNumber") is { Length: > 0 } reference
        ? supplier.Trim() + "|" + reference.Trim() : null;

    /// <summary>
    /// Maps each distinct supplier identifier, the part of a key before the first '|', to its
    /// Sapera actor id. Identifiers are sent in requests of 100 under the Supplier role.
    /// Identifiers whose lookup does not succeed are left out, so callers treat a missing entry as
    /// not in Sapera.
    /// </summary>
    static Dictionary<string, int> SupplierIds(ModelController controller, IReadOnlyCollection<string> keys)
    {
        return keys.Select(it => it[..it.IndexOf('|')]).Distinct(StringComparer.OrdinalIgnoreCase).ToList().Chunk(100).SelectMany(chunk =>
        {
            var suppliers = controller.Resolve<IActorApiServiceClient>()
                .GetActorsByIdentifiersCompat(new GetActorsByIdentifiersRequest
                {
                    Identifiers = chunk.ToList(),
                    RoleSystemName = "Supplier",
                    PropertiesToLoad = ActorProperties.FieldSet,
                }).UnwrapValue();
            // Only successful results reach the dictionary; its keys come from each result's Key
            // and compare ignoring case.
            return suppliers.Where(it => it.ResultCode == GetResultCode.Success);
        }).ToDictionary(it => it.Key, it => it.UnwrapValue().Id, StringComparer.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Resolves the suppliers first, then sends one request per key, one key at a time, for the
    /// invoices with that supplier and reference; the first invoice returned stands for the key.
    /// Example: 'S100|INV-7' looks up supplier S100, then reference 'INV-7'.
    /// </summary>
    static Dictionary<string, PurchaseInvoice> PurchaseInvoices(ModelController controller, IReadOnlyCollection<string> keys, ImportProgress progress)
    {
        var supplierIds = SupplierIds(controller, keys);
        var client = controller.Resolve<IPurchaseInvoiceApiServiceClient>();
        var invoices = new Dictionary<string, PurchaseInvoice>(StringComparer.OrdinalIgnoreCase);
        foreach (var key in keys)
        {
            // Splits at the first '|': the supplier identifier is before it and the reference
            // after it, so a '|' inside a reference stays part of the reference.
            var split = key.IndexOf('|');
            var invoice = supplierIds.TryGetValue(key[..split], out var supplierId)
                ? client.GetPurchaseInvoicesBySupplierReference(new GetPurchaseInvoicesBySupplierReferenceRequest
                {
                    SupplierActorId = supplierId,
                    SupplierReference = key[(split + 1)..],
                }).UnwrapValue().FirstOrDefault()
                : null;
            // Keys without a known supplier or without an invoice are not stored, but each key
            // still advances progress by one.
            if (invoice is not null) invoices[key] = invoice;
            progress.Done(1);
        }
        return invoices;
    }

    /// <summary>
    /// Builds 'CODE|yyyy-MM-dd' with the code trimmed and upper-cased and the day in invariant
    /// form. For example, ' usd ' and a day give 'USD|' followed by that day's year, month and day.
    /// File rows and Sapera's rates both go through this method.
    /// </summary>
    static string RateKey(string code, DateTime day) =>
        code.Trim().ToUpperInvariant() + "|" + day.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);

    /// <summary>
    /// Exchange rates by currency and the day they start from, out of all of Sapera's
    /// rates.
    /// </summary>
    static SaperaTotals ExchangeRates(ModelController controller, IReadOnlyCollection<string> keys)
    {
        // Maps each currency id to its ISO code, falling back to the system name, so rates can be
        // keyed like the file rows.
        var currencies = controller.Resolve<ICurrencyApiServiceClient>().GetCurrencies(new GetCurrenciesRequest())
            .UnwrapValues<int, Currency>().ToDictionary(it => it.Id, it => it.IsoCode ?? it.SystemName);
        var client = controller.Resolve<IExchangeRateApiServiceClient>();
        // Every exchange rate is paged in, because the request here does not narrow by currency or
        // day.
        var loaded = EntityByPageRetriever.GetByPages<GetExchangeRatePageRequest, ExchangeRate>(
            page => new GetExchangeRatePageRequest { Offset = page.Offset, Count = page.Count },
            request => client.GetExchangeRatePage(request).UnwrapValue());
        // A rate counts when it has a currency, that currency is known, and the key built from its
        // from-date's day is among the file's keys. The match uses the key collection's own
        // comparison, so file keys must already be upper-cased, which this reader's NormalizeKey
        // does.
        var rates = loaded.Where(it => it.Currency is not null
            && currencies.TryGetValue(it.Currency.Id, out var iso)
            && keys.Contains(RateKey(iso, it.FromDate.Date))).ToList();
        // The Rate measure sums the matched rates; no note is attached.
        return new SaperaTotals(rates.Count, new Dictionary<string, decimal> { ["Rate"] = rates.Sum(it => it.Rate) }, null);
    }

    /// <summary>
    /// Supplier identifier and supplier reference, both trimmed and joined by '|'; the key is null
    /// when either one is missing or empty, so such rows have no key.
    /// </summary>
    static string OrderKey(IDataRecord row) => row.GetStringOrNull("SupplierIdentifier") is { Length: > 0 } supplier
        && row.GetStringOrNull("SupplierReference") is { Length: > 0 } reference
        ? supplier.Trim() + "|" + reference.Trim() : null;

    /// <summary>
    /// Purchase orders by supplier and supplier reference, six lookups at a time.
    /// </summary>
    static Dictionary<string, PurchaseOrder> PurchaseOrders(ModelController controller, IReadOnlyCollection<string> keys, ImportProgress progress)
    {
        // Works like PurchaseInvoices but in parallel: AdaptiveParallel is given 6 and rounds of
        // 40 keys. The supplier map is only read inside the body, and the first order returned
        // stands for the key.
        var supplierIds = SupplierIds(controller, keys);
        var client = controller.Resolve<IPurchaseOrderSupplierReferenceApiServiceClient>();
        var orders = new Dictionary<string, PurchaseOrder>(StringComparer.OrdinalIgnoreCase);
        // Guards the shared dictionary and the progress, which the parallel bodies update.
        var gate = new object();
        new AdaptiveParallel(6).ForEachInRounds(keys.ToList(), 40, key =>
        {
            var split = key.IndexOf('|');
            var order = supplierIds.TryGetValue(key[..split], out var supplierId)
                ? client.GetPurchaseOrdersBySupplierReference(new GetPurchaseOrdersBySupplierReferenceRequest
                {
                    SupplierActorId = supplierId,
                    SupplierReference = key[(split + 1)..],
                }).UnwrapValue().Entities.FirstOrDefault()
                : null;
            // The store and the progress step both happen under the lock, so each key adds one to
            // progress whether or not an order was found.
            lock (gate)
            {
                if (order is not null) orders[key] = order;
                progress.Done(1);
            }
        });
        return orders;
    }

    /// <summary>
    /// Reports progress in proportion to the work done, never going back.
    /// </summary>
    static int Report(int reported, int done, int total, int share, ImportProgress progress)
    {
        // Converts done out of total into its part of share, using 64-bit math so that share times
        // done cannot overflow int. Example: share 50 and done 3 of 8 give 150 / 8 = 18; if 12 was
        // reported before, 6 more is reported and 18 is returned. Callers call this after
        // finishing an item, so total is at least one.
        var progressed = (int)((long)share * done / total);
        // Integer division can leave the result equal to the last one; then nothing is reported.
        if (progressed > reported) progress.Done(progressed - reported);
        return Math.Max(reported, progressed);
    }

    /// <summary>
    /// The key a file row is looked up by: account (when the row has no actor), contra
    /// account and document number.
    /// </summary>
    static string AccountsKey(IDataRecord row)
    {
        // The account part is filled only when the row has a positive account number and no actor
        // identifier, so rows with an actor are grouped by contra account and document alone.
        // Example: account 1000, no actor, contra 0 and AltAppendixNo ' V7 ' give '1000||V7'; the
        // same row with an actor gives '||V7'.
        var account = row.GetIntOrNull("AccountNumber") is { } accountNumber && accountNumber > 0
                    && row.GetStringOrNull("ActorIdentifier") is not { Length: > 0 }
            ? accountNumber.ToString(CultureInfo.InvariantCulture) : "";
        // A contra account that is missing, zero or negative leaves the middle part empty.
        var contra = row.GetIntOrNull("ContraAccount") is { } contraNumber && contraNumber > 0
            ? contraNumber.ToString(CultureInfo.InvariantCulture) : "";
        var document = row.GetStringOrNull("AltAppendixNo")?.Trim() ?? "";
        // The key always has three '|'-separated parts, any of them possibly empty; DraftSelection
        // and DraftAccountsFilter rely on this when they split it.
        return $"{account}|{contra}|{document}";
    }

    /// <summary>
    /// The step's financial draft, by identifier or display name.
    /// </summary>
    static (string Name, int DraftId) Draft(ModelController controller, StepSettings step)
    {
        // DraftIdentifier is compared with both the draft's identifier and its display name,
        // ignoring case. The first match wins, and no match stops the reading with an error that
        // names the parameter.
        var name = step.GetParameterValue("DraftIdentifier");
        var draft = controller.Resolve<IDraftApiServiceClient>().GetAllDrafts(new GetAllDraftsRequest()).UnwrapValue()
            .FirstOrDefault(it => string.Equals(it.Identifier, name, StringComparison.OrdinalIgnoreCase)
                               || string.Equals(it.DisplayName, name, StringComparison.OrdinalIgnoreCase))
            ?? throw new InvalidOperationException($"No financial draft '{name}' (the step's DraftIdentifier).");
        return (name, draft.Id);
    }

    /// <summary>
    /// The file's vouchers, whether every key has one (the check keeps to them then), and
    /// whether any key has a contra account (entries with one only count then).
    /// </summary>
    static (HashSet<string> Vouchers, bool ByVoucher, bool WithContra) DraftSelection(IReadOnlyCollection<string> keys)
    {
        // Part 2 of each key is the voucher and part 1 the contra account. Example: keys
        // '1000||V7' and '1000||' give vouchers {V7, ''}. The empty voucher turns ByVoucher off,
        // and since no key has a contra account, WithContra is false.
        var vouchers = keys.Select(it => it.Split('|')[2]).ToHashSet(StringComparer.OrdinalIgnoreCase);
        // An empty key set gives ByVoucher true with no vouchers, so the voucher filter then
        // leaves no entry.
        return (vouchers, !vouchers.Contains(""), keys.Any(it => it.Split('|')[1].Length > 0));
    }

    /// <summary>
    /// Builds the note shown beside draft totals from the draft name, the scope text from
    /// DraftAccountsFilter and whether the voucher filter applied; the SQL and report readers
    /// append their own suffix.
    /// </summary>
    static string DraftNote(string name, string scope, bool byVoucher) =>
        $"Draft '{name}', {scope}{(byVoucher ? ", on the file's vouchers (AltAppendixNo)" : ", also entries from other files or by hand on the same accounts")}; " +
        "booked entries too, no VAT or system entries. Rows whose amount rounds to 0 are not imported, so Rows can be lower in Sapera. A check before booking; the booked figures are checked with Sapera's reports (reconcile_with_reports).";

    /// <summary>
    /// The filter to read the draft with: the file's contra accounts when every row has
    /// one, else its accounts when every row has one, else the whole draft.
    /// </summary>
    static (DraftFilter Filter, string Scope) DraftAccountsFilter(ModelController controller, IReadOnlyCollection<string> keys)
    {
        // Splits each key into its account, contra account and voucher parts; the distinct account
        // and contra account values decide the filter.
        var split = keys.Select(it => it.Split('|')).ToList();
        var accounts = split.Select(it => it[0]).Distinct().ToList();
        var contraAccounts = split.Select(it => it[1]).Distinct().ToList();
        // Contra accounts come first: when every key has one, the draft is read by contra account
        // even if the keys also have accounts. Example: keys '|5000|V1' and '|5000|V2' give a
        // contra filter of 5000; keys '1000||V1' and '2000||V2' give an account filter of 1000 and
        // 2000.
        var byContraAccount = contraAccounts.Count > 0 && contraAccounts.All(it => it.Length > 0);
        var byAccount = !byContraAccount && accounts.Count > 0 && accounts.All(it => it.Length > 0);
        if (!byAccount && !byContraAccount)
        {
            // When any key lacks both an account and a contra account, no filter is set and the
            // whole draft is read, as the scope text says.
            return (new(null, null), "every entry in it (the file has rows without an account or contra account)");
        }
        // AccountsKey wrote these parts from positive int values, so they parse as invariant
        // integers.
        var numbers = (byContraAccount ? contraAccounts : accounts).Select(it => int.Parse(it, CultureInfo.InvariantCulture)).ToList();
        // Accounts of the session's organizational unit are matched by number to get their ids.
        // Numbers missing from the chart are dropped without notice, as long as at least one
        // number matches.
        var resolved = controller.Resolve<IAccountApiServiceClient>().GetAllAccounts(new GetAllAccountsRequest
        {
            OrganizationalUnitId = controller.ActiveSessionInfo.OrganizationalUnitId.ToOptional(),
        }).UnwrapValue().Where(it => numbers.Contains(it.Number)).ToList();
        var ids = resolved.Select(it => it.Id).ToList();
        // If no number matches, reading stops with an error instead of falling back to the whole
        // draft.
        if (ids.Count == 0)
        {
            throw new InvalidOperationException(
                $"None of the file's {(byContraAccount ? "contra accounts" : "accounts")} ({string.Join(", ", numbers)}) is in the chart of accounts.");
        }
        return !byContraAccount
            ? (new(ids, null), "its entries on the file's accounts (" + string.Join(", ", numbers) + ")")
            : (new(null, ids), "its entries with the file's contra accounts (" + string.Join(", ", numbers) + ")");
    }

    /// <summary>
    /// Account ids or contra account ids to narrow the draft by. DraftAccountsFilter sets at most
    /// one of them, and both null means no narrowing.
    /// </summary>
    private sealed record DraftFilter(IList<int> AccountIds, IList<int> ContraAccountIds);

    /// <summary>
    /// The draft's entries under the filter, booked ones included, read page by page.
    /// </summary>
    static List<DraftEntry> DraftEntries(ModelController controller, int draftId, DraftFilter filter, ImportProgress progress)
    {
        // Includes booked entries and passes the filter's ids only when they are set. AllPages
        // passes the entry total to progress.Total and each page's size to progress.Done.
        var client = controller.Resolve<IDraftEntryApiServiceClient>();
        return AllPages((offset, count, withTotal) => client.GetDraftEntriesPage(new GetDraftEntriesPageRequest
        {
            DraftId = Optional.New(draftId),
            FinancialAccountIds = filter.AccountIds?.ToOptional(),
            ContraFinancialAccountIds = filter.ContraAccountIds?.ToOptional(),
            IncludeBooked = Optional.New(true),
            IncludeOverallEntryCount = withTotal,
            Offset = offset,
            Count = count,
        }).UnwrapValue(), progress.Done, progress.Total);
    }

    /// <summary>
    /// Sapera's paginated result in all of its entries, in order and eight pages at a
    /// time. Progress and total may be null.
    /// </summary>
    public static List<DraftEntry> AllPages(Func<int, int, bool, GetDraftEntriesPageResult> page,
        Action<int> progress = null, Action<int> total = null)
    {
        // A first request for one entry only fetches the overall count. A missing count is taken
        // as zero, which gives no pages and an empty list.
        var count = page(0, 1, true).OverallEntryCount ?? 0;
        total?.Invoke(count);
        // One slot per page, rounded up: 250 entries give (250 + 99) / 100 = 3 pages at offsets 0,
        // 100 and 200. Each parallel body writes only its own slot, and flattening the slots by
        // index keeps Sapera's order.
        var pages = new List<DraftEntry>[(count + DraftPageSize - 1) / DraftPageSize];
        var gate = new object();
        try
        {
            new AdaptiveParallel(DraftPagesAtOnce, null).ForEachInRounds(Enumerable.Range(0, pages.Length).ToList(), 2 * DraftPagesAtOnce, index =>
            {
                pages[index] = page(index * DraftPageSize, DraftPageSize, false).Entries.ToList();
                // The progress callback runs under the lock, so two pages never run it at once.
                // The slots need no lock because no two bodies share one.
                if (progress is not null) lock (gate) progress(pages[index].Count);
            });
        }
        catch (AggregateException ex) when (ex.InnerExceptions.FirstOrDefault(it => it is OperationCanceledException) is { } cancelled)
        {
            // A cancellation inside the parallel run arrives wrapped in an AggregateException. It
            // is rethrown as the OperationCanceledException itself, so callers see a plain
            // cancellation; other aggregate failures pass through unchanged.
            throw cancelled;
        }
        return pages.SelectMany(it => it).ToList();
    }

    /// <summary>
    /// Non stock lines: the appendices the file's references were imported as, then
    /// their entries in batches; a line in Sapera more than once counts once, the newest
    /// kept.
    /// </summary>
    static SaperaTotals NonStockLines(ModelController controller, IReadOnlyCollection<string> keys, ImportProgress progress)
    {
        // Works in two phases: first it builds a map from appendix id to file reference, then it
        // reads the entries of those appendices in batches of 100 ids, deduplicated by reference
        // and external line id. Progress for a file of n keys adds up to n. A big file gives half
        // of it to the appendix scan and the rest to the entries; a small file gives all of it to
        // the entries.
        var appendixClient = controller.Resolve<INonStockAppendixApiServiceClient>();
        var entryClient = controller.Resolve<INonStockEntryApiServiceClient>();
        // Maps each line key to the entry kept for it; keys compare ignoring case.
        var lines = new Dictionary<string, NonStockEntry>(StringComparer.OrdinalIgnoreCase);
        // Counts the entries dropped or replaced as duplicates of a line key already seen.
        var copies = 0;
        var gate = new object();
        var work = new AdaptiveParallel(6);
        // The appendices Sapera holds: for a big file every appendix page by page, for a
        // small one filtered by the file's own references.
        var appendices = new Dictionary<int, string>();
        // Example: 6000 keys exceed the threshold, so the appendices are scanned in pages of 100
        // and that scan gets 3000 of the progress; 100 keys are asked for by reference in one
        // chunk.
        if (keys.Count > FullScanFromReferences)
        {
            var wanted = new HashSet<string>(keys, StringComparer.OrdinalIgnoreCase);
            // The first page is fetched alone to learn the total count, and it is reused for
            // offset 0 instead of being requested again.
            var first = appendixClient.GetNonStockAppendixPage(new GetNonStockAppendixPageRequest
            {
                Offset = 0,
                Count = PageSize,
                IncludeOverallEntryCount = true,
            }).UnwrapValue();
            // Offsets of every page, rounded up: 1050 appendices give 11 offsets, from 0 to 1000.
            var offsets = Enumerable.Range(0, ((first.OverallEntryCount ?? 0) + PageSize - 1) / PageSize)
                .Select(it => it * PageSize).ToList();
            var reported = 0;
            var pagesDone = 0;
            work.ForEachInRounds(offsets, 12, offset =>
            {
                var page = offset == 0 ? first.Entries : appendixClient.GetNonStockAppendixPage(
                    new GetNonStockAppendixPageRequest { Offset = offset, Count = PageSize }).UnwrapValue().Entries;
                lock (gate)
                {
                    foreach (var it in page)
                    {
                        // Only appendices the import created, whose source identifier is one of
                        // the file's references ignoring case, are kept, mapped from appendix id
                        // to that reference.
                        if (it.SourceType == ImportedNonStock && it.SourceIdentifier is { } wrapper && wanted.Contains(wrapper))
                            appendices[it.Id] = wrapper;
                    }
                    // Scan progress follows pages done out of all pages, scaled to half the key
                    // count.
                    reported = Report(reported, ++pagesDone, offsets.Count, keys.Count / 2, progress);
                }
            });
        }
        else
        {
            // Small files ask for appendices by source, 100 references per request, each with the
            // import's source type. No further check against the file's references is made here;
            // only an appendix without a source identifier is skipped.
            work.ForEachInRounds(keys.Chunk(100).ToList(), 12, chunk =>
            {
                var entries = EntityByPageRetriever.GetByPages<GetNonStockAppendixPageRequest, NonStockAppendix>(page =>
                    new GetNonStockAppendixPageRequest
                    {
                        AppendixSources = chunk.Select(it => new InventoryAppendixSourceModel
                        {
                            SourceIdentifier = it,
                            SourceType = ImportedNonStock,
                        }).ToList().ToOptional(),
                        Offset = page.Offset,
                        Count = page.Count,
                    }, request => appendixClient.GetNonStockAppendixPage(request).UnwrapValue());
                // The lock guards the shared appendix map against other chunks running at the same
                // time.
                lock (gate)
                {
                    foreach (var it in entries)
                    {
                        if (it.SourceIdentifier is { } wrapper) appendices[it.Id] = wrapper;
                    }
                }
            });
        }
        // Appendix ids go 100 to a batch for the entry requests. When no appendix was found there
        // are no batches, and the top-up below reports all of the lines share.
        var batches = appendices.Keys.Chunk(100).ToList();
        var doneBatches = 0;
        var reportedLines = 0;
        // The lines phase gets what the scan did not: 6000 keys give 6000 - 3000 = 3000, while 100
        // keys give all 100.
        var linesShare = keys.Count - (keys.Count > FullScanFromReferences ? keys.Count / 2 : 0);
        work.ForEachInRounds(batches, 12, batch =>
        {
            var ids = batch.ToList();
            // Each batch's appendix ids go to GetByCollectionCriteria together with a builder that
            // turns ids and a page window into an entry page request.
            var entries = EntityByPageRetriever.GetByCollectionCriteria<int, GetNonStockEntryPageRequest, NonStockEntry>(ids,
                (ids, page) => new GetNonStockEntryPageRequest
                {
                    AppendixIds = ids.ToOptional(),
                    Offset = page.Offset,
                    Count = page.Count,
                },
                request => entryClient.GetNonStockEntryPage(request).UnwrapValue());
            lock (gate)
            {
                foreach (var it in entries)
                {
                    // A line is its appendix's file reference joined by '@' to the entry's
                    // external source id; two entries that share both are the same line.
                    var key = $"{appendices.GetValueOrDefault(it.Appendix.Id)}@{it.ExternalReference?.SourceId}";
                    // For a duplicate, the entry with the higher id replaces the one kept, so the
                    // newest by id counts once and every extra copy adds to copies.
                    if (!lines.TryGetValue(key, out var kept)) lines[key] = it;
                    else
                    {
                        copies++;
                        if (it.Id > kept.Id) lines[key] = it;
                    }
                }
                reportedLines = Report(reportedLines, ++doneBatches, batches.Count, linesShare, progress);
            }
        });
        // Tops progress up to the full lines share, which covers an empty batch list and any
        // shortfall from rounding.
        progress.Done(Math.Max(0, linesShare - reportedLines));
        // Quantity and SalesAmount are summed over the kept lines only; the note appears only when
        // duplicates were seen.
        return new SaperaTotals(lines.Count, new Dictionary<string, decimal>
        {
            ["Quantity"] = lines.Values.Sum(it => it.Quantity),
            ["LineAmount"] = lines.Values.Sum(it => it.SalesAmount),
        }, copies > 0 ? $"{copies} lines are in Sapera more than once (same reference and line number); each line counts once above." : null);
    }

    /// <summary>
    /// One reader per supported action, keyed by name ignoring case. The table is built once with
    /// the type's static state, and each entry sets only the members that differ from the defaults.
    /// </summary>
    static readonly Dictionary<string, ImportTotalsReader> Readers = new ImportTotalsReader[]
    {
        new()
        {
            // NumericKey turns a file key ' 007 ' into '7', which is how NumericIdentifier prints,
            // so leading zeros in the file do not hide a card.
            Action = "Gift Cards",
            NormalizeKey = NumericKey,
            // The gift card's remaining amount beside its face value.
            Measures = [ImportMeasure.Column("Amount"), ImportMeasure.Column("RemainingAmount", "Amount")],
            ReadSapera = (controller, _, keys, _) =>
            {
                // Every gift card is paged in and kept when its number is one of the keys; Amount
                // and RemainingAmount are summed over the cards kept.
                var client = controller.Resolve<IGiftCardApiServiceClient>();
                var cards = EntityByPageRetriever.GetByPages<GetGiftCardPageRequest, GiftCard>(page => new GetGiftCardPageRequest
                {
                    Offset = page.Offset,
                    Count = page.Count,
                }, request => client.GetGiftCardPage(request).UnwrapValue()).Where(it => keys.Contains(it.NumericIdentifier.ToString(CultureInfo.InvariantCulture))).ToList();
                return new SaperaTotals(cards.Count, new Dictionary<string, decimal> { ["Amount"] = cards.Sum(it => it.Amount), ["RemainingAmount"] = cards.Sum(it => it.RemainingAmount) }, null);
            },
            ReadSaperaReport = (controller, _, keys, cancellationToken) => FromReport(SaperaConversionCheck.Read(controller, "GiftCards", cancellationToken), keys, measures: new Dictionary<string, Func<ConversionCheckRow, decimal>>
            {
                ["Amount"] = it => it.Amount,
                ["RemainingAmount"] = it => it.Amount2,
            }),
        },
        new()
        {
            Action = "Refund Coupons",
            NormalizeKey = NumericKey,
            // The refund coupon's remaining amount is what is saved.
            Measures = [ImportMeasure.Column("Amount")],
            ReadSapera = (controller, _, keys, _) =>
            {
                // All refund coupons are paged in and matched by number, the same way as gift
                // cards.
                var client = controller.Resolve<IRefundCouponApiServiceClient>();
                var coupons = EntityByPageRetriever.GetByPages<GetRefundCouponPageRequest, RefundCoupon>(page => new GetRefundCouponPageRequest
                {
                    Offset = page.Offset,
                    Count = page.Count,
                }, request => client.GetRefundCouponPage(request).UnwrapValue()).Where(it => keys.Contains(it.NumericIdentifier.ToString(CultureInfo.InvariantCulture))).ToList();
                // Amount less WithdrawnAmount is each coupon's remaining amount; the report reader
                // takes that same measure from Amount2.
                return new SaperaTotals(coupons.Count, new Dictionary<string, decimal> { ["Amount"] = coupons.Sum(it => it.Amount - it.WithdrawnAmount) }, null);
            },
            ReadSaperaReport = (controller, _, keys, cancellationToken) => FromReport(SaperaConversionCheck.Read(controller, "RefundCoupons", cancellationToken), keys, measures: new Dictionary<string, Func<ConversionCheckRow, decimal>>
            {
                ["Amount"] = it => it.Amount2,
            }),
        },
        new()
        {
            Action = "Customers",
            StepKey = ActorKey,
            ReadSapera = (controller, _, keys, progress) => Actors(controller, keys, progress, "Customer"),
            ReadSaperaReport = (controller, _, keys, cancellationToken) => FromReport(SaperaConversionCheck.Read(controller, "Customers", cancellationToken), keys),
        },
        new()
        {
            Action = "Suppliers",
            StepKey = ActorKey,
            ReadSapera = (controller, _, keys, progress) => Actors(controller, keys, progress, "Supplier"),
            ReadSaperaReport = (controller, _, keys, cancellationToken) => FromReport(SaperaConversionCheck.Read(controller, "Suppliers", cancellationToken), keys),
        },
        new()
        {
            Action = "Products",
            // The import normalizes its keys by the step's own validation rule.
            StepKey = (_, step) => ProductKey(step),
            ReadSapera = (controller, _, keys, progress) => new SaperaTotals(Count(keys, progress, chunk =>
            {
                // Each chunk of up to 200 identifiers is one request, and only results with a
                // Success code count, so an identifier Sapera does not know adds nothing.
                var products = controller
                    .Resolve<IProductApiServiceClient>().GetProductsByIdentifiers(new GetProductsByIdentifiersRequest
                    {
                        Identifiers = chunk,
                    }).UnwrapValue();
                return products.Count(it => it.ResultCode == GetResultCode.Success);
            }), new Dictionary<string, decimal>(), null),
            ReadSaperaReport = (controller, _, keys, cancellationToken) => FromReport(SaperaConversionCheck.Read(controller, "Products", cancellationToken), keys),
        },
        new()
        {
            Action = "BarCodes",
            // The file row key is the bar code itself.
            KeyColumn = "Code",
            ReadSaperaReport = (controller, _, keys, cancellationToken) => FromReport(SaperaConversionCheck.Read(controller, "BarCodes", cancellationToken), keys),
        },
        // Product and supplier together are the key.
        new()
        {
            Action = "Product suppliers",
            Key = row => row.GetStringOrNull("ProductIdentifier") is { Length: > 0 } product
                && row.GetStringOrNull("SupplierIdentifier") is { Length: > 0 } supplier
                    ? ProductsUtils.FixNotValidIdentifierChars(product) + "@" + supplier.Trim() : null,
            // Sapera's own pairs, keyed the same way.
            ReadSaperaReport = (controller, _, keys, cancellationToken) => FromReport(
                SaperaConversionCheck.Read(controller, "ProductSuppliers", cancellationToken),
                keys, it => it.Key + "@" + it.Detail),
        },
        new()
        {
            Action = "Product Instances",
            ReadSapera = (controller, _, keys, progress) => new SaperaTotals(Count(keys, progress, chunk => controller
                .Resolve<IProductInstanceApiServiceClient>().GetProductInstancesByIdentifiers(
                    new GetProductInstancesByIdentifiersRequest
                {
                    Identifiers = chunk,
                }).UnwrapValue().Count(it => it.ResultCode == GetResultCode.Success)), new Dictionary<string, decimal>(), null),
        },
        new()
        {
            Action = "Stock draft entries",
            KeyColumn = null,
            // The count and its value at cost price.
            Measures = [
                ImportMeasure.Column("StockCount"),
                new("Value", row => (row.GetDecimalOrNull("StockCount") ?? 0) * (row.GetDecimalOrNull("CostPrice", 2) ?? 0)),
            ],
            // The whole draft: a file row without a key has no other lookup.
            ReadSapera = (controller, step, _, _) =>
            {
                // The step's DraftIdentifier is matched to a stock draft's display name exactly,
                // case included, unlike the financial draft lookup; no match stops the reading
                // with an error.
                var name = step.GetParameterValue("DraftIdentifier");
                var draft = controller.Resolve<IStockDraftApiServiceClient>().GetAllStockDraftsInfo(new GetAllStockDraftsInfoRequest()).UnwrapValue()
                    .FirstOrDefault(it => it.StockDraft.DisplayName == name)
                    ?? throw new InvalidOperationException($"No stock draft '{name}' (the step's DraftIdentifier).");
                // All of the draft's lines are read in one request. The file's keys are not used,
                // so the count covers every line.
                var entries = controller.Resolve<IStockDraftEntryApiServiceClient>()
                    .GetStockDraftEntries(new GetStockDraftEntriesRequest { StockDraftId = draft.StockDraft.Id }).UnwrapValue();
                // Value sums count times cost price for each line, which is also how the file-side
                // Value measure is built for each row.
                return new SaperaTotals(entries.Count, new Dictionary<string, decimal>
                {
                    ["StockCount"] = entries.Sum(it => it.Count),
                    ["Value"] = entries.Sum(it => it.Count * it.CostPrice),
                }, $"Draft '{name}': every line in it, also lines from other files or by hand.");
            },
        },
        new()
        {
            Action = "Exchange Rates",
            Key = row => row.GetStringOrNull("CurrencyCode") is { Length: > 0 } code
                && row.GetDateTimeOrNull("FromDate") is { } day ? RateKey(code, day.Date) : null,
            NormalizeKey = key => key.ToUpperInvariant(),
            // The rate beside the count.
            Measures = [ImportMeasure.Column("Rate")],
            ReadSapera = (controller, _, keys, _) => ExchangeRates(controller, keys),
        },
        new()
        {
            Action = "Purchase Order",
            Key = OrderKey,
            // Only the count: the quantities are checked on the items.
            ReadSapera = (controller, _, keys, progress) => new SaperaTotals(
                PurchaseOrders(controller, keys, progress).Count, new Dictionary<string, decimal>(), null),
        },
        new()
        {
            Action = "Purchase Order Item",
            Key = row => OrderKey(row) is { } order && row.GetStringOrNull("ItemOrder") is { Length: > 0 } line
                ? order + "@" + line.Trim() : null,
            // The quantity per line.
            Measures = [new("Quantity", row => row.GetDecimalOrNull("Quantity", 3) ?? 0)],
            ReadSapera = (controller, _, keys, progress) =>
            {
                var orders = keys.Select(it => it[..it.LastIndexOf('@')]).Distinct(StringComparer.OrdinalIgnoreCase).ToList();
                // Orders are resolved without progress, then mapped from order id back to the
                // file's order key so that item keys can be rebuilt in the file's form.
                var keyById = PurchaseOrders(controller, orders, ImportProgress.None).ToDictionary(it => it.Value.Id, it => it.Key);
                // Orders are loaded with their items, 100 ids at a time, and only successful
                // results are used. Each item becomes order key, '@', item order, and it is kept
                // when that key is one of the file's keys.
                var lines = keyById.Keys.Chunk(100).SelectMany(ids => controller
                    .Resolve<IPurchaseOrderApiServiceClient>().GetPurchaseOrdersByIds(
                        new GetPurchaseOrdersByIdsRequest { Ids = ids.ToList(), PropertiesToLoad = PurchaseOrderProperties.PurchaseOrderItems })
                    .UnwrapValue().Where(it => it.ResultCode == GetResultCode.Success).Select(it => it.UnwrapValue()))
                    .SelectMany(order => order.PurchaseOrderItems.Select(item =>
                        (Key: keyById[order.Id] + "@" + item.Order, item.Quantity)))
                    .Where(it => keys.Contains(it.Key)).ToList();
                // This reader reports all of its progress in one step at the end.
                progress.Done(keys.Count);
                return new SaperaTotals(lines.Count, new Dictionary<string, decimal> { ["Quantity"] = lines.Sum(it => it.Quantity) }, null);
            },
        },
        new()
        {
            Action = "Financial draft entries",
            // Account, contra account and voucher are the key; many rows share one.
            Key = AccountsKey,
            KeyIsRow = false,
            // The signed and the absolute amounts, rounded to cents.
            Measures = [
                new("Amount", row => Math.Round(row.GetDecimalOrNull("Amount") ?? 0, 2, MidpointRounding.AwayFromZero)),
                new("AbsoluteAmount", row => Math.Abs(Math.Round(row.GetDecimalOrNull("Amount") ?? 0, 2, MidpointRounding.AwayFromZero))),
            ],
            ReadSapera = (controller, step, keys, progress) =>
            {
                // Draft, filter and voucher selection come from the same helpers that the SQL and
                // report readers below use.
                var (name, draftId) = Draft(controller, step);
                var (filter, scope) = DraftAccountsFilter(controller, keys);
                var loaded = DraftEntries(controller, draftId, filter, progress);
                var (vouchers, byVoucher, withContra) = DraftSelection(keys);
                // VAT and system entries are dropped. Entries with a contra account stay only when
                // some file key has one. With ByVoucher, an entry counts only when its trimmed
                // voucher, or '' when it has none, is among the file's vouchers.
                var entries = loaded
                    .Where(it => !it.IsVatEntry && !it.IsSystem)
                    .Where(it => withContra || it.ContraAccount is null)
                    .Where(it => !byVoucher || vouchers.Contains(it.AlternativeAppendixNumber?.Trim() ?? ""))
                    .ToList();
                // AbsoluteAmount sums each entry's absolute amount rather than taking the absolute
                // of the total, just as the file side does for each row.
                return new SaperaTotals(entries.Count, new Dictionary<string, decimal>
                {
                    ["Amount"] = entries.Sum(it => it.Amount),
                    ["AbsoluteAmount"] = entries.Sum(it => Math.Abs(it.Amount)),
                }, DraftNote(name, scope, byVoucher));
            },
            // Straight from the database: the API pages every draft entry back over the wire.
            ReadSaperaSql = (controller, target, step, keys) =>
            {
                // Reads the same selection as the API reader with one query against the
                // DraftEntries table that target names.
                var (name, draftId) = Draft(controller, step);
                var (filter, scope) = DraftAccountsFilter(controller, keys);
                var (vouchers, byVoucher, withContra) = DraftSelection(keys);
                // Account ids are written into the SQL text as invariant integers, while the draft
                // id is passed as a parameter.
                string idList(IEnumerable<int> ids) => string.Join(",", ids.Select(it => it.ToString(CultureInfo.InvariantCulture)));
                // The same entry set, grouped by voucher so the file's vouchers can be
                // picked out after.
                var sql = $"""
                    SELECT LTRIM(RTRIM(ISNULL(e.AlternativeAppendixNumber, ''))) AS Voucher, COUNT(*) AS Entries,
                        SUM(e.Amount) AS Amount, SUM(ABS(e.Amount)) AS AbsoluteAmount
                    FROM {target.Table("Accounting", "DraftEntries")} e
                    WHERE e.DraftId = @draft AND e.IsVatEntry = 0 AND e.IsSystem = 0
                        {(filter.AccountIds is { Count: > 0 } ids ? $"AND e.Account_Id IN ({idList(ids)})" : "")}
                        {(filter.ContraAccountIds is { Count: > 0 } contraIds ? $"AND e.ContraAccount_Id IN ({idList(contraIds)})" : "")}
                        {(withContra ? "" : "AND e.ContraAccount_Id IS NULL")}
                    GROUP BY LTRIM(RTRIM(ISNULL(e.AlternativeAppendixNumber, '')))
                    """;
                // Each result row is one voucher group, and the groups are summed here, skipping
                // vouchers not in the file when ByVoucher holds. Example: groups V1 with 3 entries
                // and V2 with 2, and file vouchers {V1}, give a count of 3.
                var count = 0;
                decimal amount = 0, absolute = 0;
                // The connection is opened and closed within this block, and the command is
                // allowed 600 seconds.
                using (var connection = new SqlConnection(target.ConnectionString))
                {
                    connection.Open();
                    using var command = new SqlCommand(sql, connection) { CommandTimeout = 600 };
                    command.Parameters.AddWithValue("@draft", draftId);
                    using var reader = command.ExecuteReader();
                    while (reader.Read())
                    {
                        // Column 0 holds the trimmed voucher, matching the trimmed
                        // AlternativeAppendixNumber of the API reader; the voucher set ignores
                        // case.
                        if (byVoucher && !vouchers.Contains(reader.GetString(0))) continue;
                        count += reader.GetInt32(1);
                        amount += reader.GetDecimal(2);
                        absolute += reader.GetDecimal(3);
                    }
                }
                return new SaperaTotals(count, new Dictionary<string, decimal> { ["Amount"] = amount, ["AbsoluteAmount"] = absolute },
                    DraftNote(name, scope, byVoucher) + " Read by SQL.");
            },
            // Sapera's report over the same draft and accounts.
            ReadSaperaReport = (controller, step, keys, cancellationToken) =>
            {
                // Asks the report for the draft with the filter's ids and a flag that is true when
                // no file key has a contra account.
                var (name, draftId) = Draft(controller, step);
                var (filter, scope) = DraftAccountsFilter(controller, keys);
                var (vouchers, byVoucher, withContra) = DraftSelection(keys);
                var rows = SaperaConversionCheck.Read(controller, "FinancialDraft", cancellationToken,
                        draftId, filter.AccountIds, filter.ContraAccountIds, !withContra);
                // A null report result is passed on as null totals.
                if (rows is null) return null;
                // Report rows are keyed by voucher here. With ByVoucher only the file's vouchers
                // are kept, and each row adds its Count, its Amount, and its Amount2 as the
                // absolute amount.
                var entries = rows.Where(it => !byVoucher || vouchers.Contains(it.Key)).ToList();
                return new SaperaTotals(entries.Sum(it => it.Count), new Dictionary<string, decimal>
                {
                    ["Amount"] = entries.Sum(it => it.Amount),
                    ["AbsoluteAmount"] = entries.Sum(it => it.Amount2),
                }, DraftNote(name, scope, byVoucher) + " " + ReportNote);
            },
        },
        new()
        {
            Action = "Non stock entries",
            KeyColumn = "ExternalReference",
            KeyIsRow = false,
            // Quantity and the line amount net of discount, with prices at two decimals
            // and unrounded; many lines share one reference.
            Measures = [ImportMeasure.Column("Quantity"),
                new("LineAmount", row => (row.GetDecimalOrNull("Quantity") ?? 0) * ((row.GetDecimalOrNull("SalesPrice", 2) ?? 0) - (row.GetDecimalOrNull("DiscountPerUnit", 2) ?? 0)),
                    row => (row.GetDecimalOrNull("Quantity") ?? 0) * ((row.GetDecimalOrNull("SalesPrice") ?? 0) - (row.GetDecimalOrNull("DiscountPerUnit") ?? 0)))],
            ReadSapera = (controller, _, keys, progress) => NonStockLines(controller, keys, progress),
        },
        new()
        {
            Action = "Chart of accounts",
            KeyColumn = "AccountNumber",
            NormalizeKey = NumericKey,
            ReadSapera = (controller, _, keys, progress) => InSet(keys, progress, controller
                .Resolve<IAccountApiServiceClient>().GetAllAccounts(new GetAllAccountsRequest
                {
                    OrganizationalUnitId = controller.ActiveSessionInfo.OrganizationalUnitId.ToOptional(),
                }).UnwrapValue().Where(it => !it.IsDeleted).Select(it => it.Number.ToString(CultureInfo.InvariantCulture))),
        },
        new()
        {
            Action = "VAT Types",
            KeyColumn = "Code",
            NormalizeKey = key => key.Replace("/", "").Trim(),
            ReadSapera = (controller, _, keys, progress) => InSet(keys, progress, controller
                .Resolve<IVatTypeApiServiceClient>().GetAllVatTypes(new GetAllVatTypesRequest
                {
                    OrganizationalUnitId = Optional.New(controller.ActiveSessionInfo.OrganizationalUnitId),
                }).UnwrapValue().Select(it => it.Code)),
        },
        new()
        {
            Action = "Payment Terms",
            ReadSapera = (controller, _, keys, progress) => InSet(keys, progress, controller
                .Resolve<IPaymentTermApiServiceClient>().GetPaymentTerms(new GetPaymentTermsRequest())
                .UnwrapValue().Select(it => it.GetValueOrDefault()?.Identifier)),
        },
        new()
        {
            Action = "Debtor Categories",
            KeyColumn = "SystemName",
            ReadSapera = (controller, _, keys, progress) => InSet(keys, progress, controller
                .Resolve<IDebtorCategoryApiServiceClient>().GetDebtorCategoriesByOrganizationalUnit(
                    new GetDebtorCategoriesByOrganizationalUnitRequest
                    {
                        OrganizationalUnitId = Optional.New(controller.ActiveSessionInfo.OrganizationalUnitId),
                    }).UnwrapValue().Select(it => it.SystemName)),
        },
        new()
        {
            Action = "Creditor Categories",
            KeyColumn = "SystemName",
            ReadSapera = (controller, _, keys, progress) => InSet(keys, progress, controller
                .Resolve<ICreditorCategoryApiServiceClient>().GetCreditorCategoriesByOrganizationalUnit(
                    new GetCreditorCategoriesByOrganizationalUnitRequest
                    {
                        OrganizationalUnitId = Optional.New(controller.ActiveSessionInfo.OrganizationalUnitId),
                    }).UnwrapValue().Select(it => it.SystemName)),
        },
        new()
        {
            Action = "Product categories",
            ReadSapera = (controller, _, keys, progress) => InSet(keys, progress, controller
                .Resolve<IProductCategoryApiServiceClient>().GetProductCategories(
                    new GetProductCategoriesRequest()).UnwrapValue().Select(it => it.Identifier)),
        },
        new()
        {
            Action = "Account group mapping",
            // Group and account number are the key; rows without either are skipped.
            Key = row => row.GetStringOrNull("GroupSystemName") is { Length: > 0 } group
                    && row.GetIntOrNull("AccountNumber") is { } number && number > 0
                ? $"{group.Trim()}|{number.ToString(CultureInfo.InvariantCulture)}" : null,
            ReadSapera = (controller, _, keys, progress) => InSet(keys, progress, AccountGroupLinks(controller, keys)),
        },
        new()
        {
            Action = "WebShop Categories",
            // The import looks categories up by name qualified with their parents'.
            Key = row => row.GetStringOrNull("Name") is { } name
                ? (row.GetStringOrNull("Parent")?.Trim()) + "_" + name.Trim() : null,
            // Keys are kept as they are.
            NormalizeKey = it => it,
            ReadSapera = (controller, step, keys, progress) =>
            {
                // The web shop the step names.
                var helper = new WebShopCategoriesHelper(controller.SessionContainer, step.GetParameterValue("WebShopName"), controller.ActiveSessionInfo.OrganizationalUnitId);
                // The categories are loaded before WebShopId and WebShopCategories are read, and a
                // null WebShopId afterwards is taken to mean there is no shop by the step's name.
                helper.LoadWebShopCategories();
                if (helper.WebShopId is null) throw new InvalidOperationException(
                    $"No web shop '{step.GetParameterValue("WebShopName")}' (the step's WebShopName).");
                // Sapera categories are keyed as the trimmed parent name, '_' and the trimmed
                // name, like the file rows: a top-level 'Men' gives '_Men', and 'Shoes' under
                // 'Men' gives 'Men_Shoes'.
                return InSet(keys, progress, helper.WebShopCategories
                    .Select(it => it.Parent?.Name?.Trim() + "_" + it.Name?.Trim()));
            },
        },
        new()
        {
            Action = "Sales Order",
            // The import can force an identifier into a higher range when saving it, so
            // the Sapera identifier is looked up the same way.
            StepKey = (_, step) =>
            {
                // The setting is read once, when the normalizer is built. Numbers made only of
                // digits are moved by it, and anything else falls back to NumericKey.
                var larger = step.GetIntParameterValueOrNull("ForceIdentifierInHigherRangeThan");
                return key => DocumentNumber(key, larger);
            },
            ReadSapera = (controller, _, keys, progress) => new SaperaTotals(
                SalesOrders(controller, keys, SalesOrderProperties.Basic, progress).Count, new Dictionary<string, decimal>(), null),
        },
        new()
        {
            Action = "Sales Order Item",
            Key = row => row.GetStringOrNull("SalesOrderIdentifier") is { Length: > 0 } number &&
                row.GetIntOrNull("ItemOrder") is { } line ? number.Trim() + "@" + line.ToString(CultureInfo.InvariantCulture) : null,
            StepKey = (_, step) =>
            {
                // Only the order part before the last '@' goes through DocumentNumber, and the
                // '@line' suffix is kept as it is. Example without the setting: '0042@3' becomes
                // '42@3'.
                var larger = step.GetIntParameterValueOrNull("ForceSalesOrderIdentifierInHigherRangeThan");
                return key => DocumentNumber(key[..key.LastIndexOf('@')], larger) + key[key.LastIndexOf('@')..];
            },
            Measures = [new("Quantity", row => row.GetDecimalOrNull("Quantity") ?? 0)],
            // The orders with their items, by number.
            ReadSapera = (controller, _, keys, progress) =>
            {
                // Order numbers are the key parts before the last '@'. The orders are fetched with
                // their items, and each item becomes 'identifier@order', kept when it is one of
                // the keys.
                var numbers = keys.Select(it => it[..it.LastIndexOf('@')]).Distinct(StringComparer.OrdinalIgnoreCase).ToList();
                var lines = SalesOrders(controller, numbers, SalesOrderProperties.ForEdit, ImportProgress.None)
                    .SelectMany(order => order.SalesOrderItems.Select(item => ($"{order.Identifier}@{item.Order}", item.Quantity)))
                    .Where(it => keys.Contains(it.Item1)).ToList();
                // Progress moves by all keys at once after the lookup.
                progress.Done(keys.Count);
                return new SaperaTotals(lines.Count, new Dictionary<string, decimal> { ["Quantity"] = lines.Sum(it => it.Item2) }, null);
            },
        },
        new()
        {
            Action = "Purchase Invoice",
            Key = InvoiceKey,
            ReadSapera = (controller, _, keys, progress) => new SaperaTotals(
                PurchaseInvoices(controller, keys, progress).Count, new Dictionary<string, decimal>(), null),
        },
        new()
        {
            Action = "Purchase Invoice Item",
            Key = row => InvoiceKey(row) is { } invoice && row.GetIntOrNull("ItemOrder") is { } line
                ? invoice + "@" + line.ToString(CultureInfo.InvariantCulture) : null,
            // The quantity per line.
            Measures = [new("Quantity", row => row.GetDecimalOrNull("Quantity") ?? 0)],
            // One lookup per invoice, then the items by the invoices' ids.
            ReadSapera = (controller, _, keys, progress) =>
            {
                // Keys are 'supplier|reference@line', and the invoice part before the last '@' is
                // looked up without progress.
                var numbers = keys.Select(it => it[..it.LastIndexOf('@')]).Distinct(StringComparer.OrdinalIgnoreCase).ToList();
                var invoices = PurchaseInvoices(controller, numbers, ImportProgress.None);
                // Maps each invoice id back to the file's invoice key, so that item keys can be
                // rebuilt as 'supplier|reference@order'.
                var invoiceNumbers = invoices.ToDictionary(it => it.Value.Id, it => it.Key);
                var lines = invoiceNumbers.Keys.Chunk(100).SelectMany(ids => controller
                    .Resolve<IPurchaseInvoiceApiServiceClient>().GetPurchaseInvoicesByIds(
                        new GetPurchaseInvoicesByIdsRequest { Ids = ids.ToList(), PropertiesToLoad = PurchaseInvoiceProperties.Items })
                    .UnwrapValue().Where(it => it.ResultCode == GetResultCode.Success).Select(it => it.UnwrapValue()))
                    .SelectMany(invoice => invoice.PurchaseInvoiceItems.Select(item =>
                        (Key: invoiceNumbers[invoice.Id] + "@" + item.Order, item.Quantity)))
                    .Where(it => keys.Contains(it.Key)).ToList();
                // All of this reader's progress is reported in one step at the end.
                progress.Done(keys.Count);
                return new SaperaTotals(lines.Count, new Dictionary<string, decimal> { ["Quantity"] = lines.Sum(it => it.Quantity) }, null);
            },
        },
    }.ToDictionary(it => it.Action, StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// A null or unknown action gives null, so callers have to check the result before using a
    /// reader.
    /// </summary>
    public static ImportTotalsReader For(string action) => action is not null &&
        Readers.TryGetValue(action, out var reader) ? reader : null;

    /// <summary>
    /// The action names in the table, in the form of its keys.
    /// </summary>
    public static IReadOnlyCollection<string> SupportedActions => Readers.Keys;

    /// <summary>
    /// How many of the keys are in the given Sapera set, trimmed and ignoring case.
    /// </summary>
    static SaperaTotals InSet(IReadOnlyCollection<string> keys, ImportProgress progress, IEnumerable<string> inSapera)
    {
        // Nulls are dropped and Sapera's values are trimmed into a set that ignores case. The
        // count is how many keys are in that set, progress moves by all keys at once, and no
        // measures are returned.
        var present = inSapera.OfType<string>().Select(it => it.Trim()).ToHashSet(StringComparer.OrdinalIgnoreCase);
        progress.Done(keys.Count);
        return new SaperaTotals(keys.Count(present.Contains), new Dictionary<string, decimal>(), null);
    }

    /// <summary>
    /// Customers or suppliers in Sapera, looked up by identifier in their role.
    /// </summary>
    static SaperaTotals Actors(ModelController controller, IReadOnlyCollection<string> keys, ImportProgress progress, string role)
    {
        // Counts each chunk of up to 200 identifiers under the given role; only successful results
        // count.
        return new SaperaTotals(Count(keys, progress, chunk =>
        {
            var actors = controller.Resolve<IActorApiServiceClient>()
                .GetActorsByIdentifiersCompat(new GetActorsByIdentifiersRequest
                {
                    Identifiers = chunk,
                    RoleSystemName = role,
                    PropertiesToLoad = ActorProperties.FieldSet,
                }).UnwrapValue();
            return actors.Count(it => it.ResultCode == GetResultCode.Success);
        }), new Dictionary<string, decimal>(), null);
    }

    /// <summary>
    /// The key as the customers and suppliers import's own method normalizes it: by
    /// the step action's identifier validation, or trimmed and upper-cased without one.
    /// </summary>
    static Func<string, string> ActorKey(ModelController controller, StepSettings step)
        => controller.GetImportAction(step.ActionName) is { } action
            ? key => action.GetValidatedIdentifier(key.Trim()) : key => key.Trim().ToUpperInvariant();

    /// <summary>
    /// The key as the product import's own method normalizes it: by the step's own
    /// identifier validation rule.
    /// </summary>
    static Func<string, string> ProductKey(StepSettings step)
    {
        // The step's validation rule is applied first, each time the normalizer is built, and only
        // then are keys fixed; a null from FixNotValidIdentifierChars becomes an empty key.
        ProductsUtils.ApplyStepValidationRule(step);
        return key => ProductsUtils.FixNotValidIdentifierChars(key) ?? "";
    }

    /// <summary>
    /// The document number as the import saves it (a step setting can force numbers
    /// into a higher range).
    /// </summary>
    static string DocumentNumber(string number, int? forceLargerThan)
    {
        // A number is passed to ForceIdentifierLargerThan only when a bound is set and the trimmed
        // number parses as plain digits. Otherwise NumericKey trims it and strips leading zeros.
        // Example: '0042' with no bound gives '42', and 'SO-42' stays 'SO-42'.
        if (forceLargerThan is { } larger && int.TryParse(number.Trim(), NumberStyles.None, CultureInfo.InvariantCulture, out var value))
            return Qualara.SyncTool.Actions.BaseFinancialAction.FinancialImportHelper.ForceIdentifierLargerThan(value, larger)!.Value.ToString(CultureInfo.InvariantCulture);
        return NumericKey(number);
    }
}
