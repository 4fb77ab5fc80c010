/*
 * Manages this store's paperless stock transfers through a remote service: listing and creating
 * drafts, paging through a draft's unprocessed entries, adding entries, changing their count or
 * price, deleting drafts and entries, committing selected entries as a transfer, and listing sent
 * transfers. Every remote step runs inside access.Session.CallAsync, which resolves service
 * clients and is given the method name. New and repriced entries get their cost from PricesAsync,
 * which tries this store first and then the destination store. Price then turns those prices into
 * a sales price for the chosen price kind. SentAsync calls DraftsAsync first to learn which drafts
 * count as this store's own.
 */
using Qualara.Core.Container;
using Qualara.Inventory.Web.ServiceClients;
using ExhaustiveMatching;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.PointOfSale.OfflinePos.Store.Localization;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

// Papirløse overførsler: kladder og deres varelinjer gemmes hos Sapera.
public sealed class StockTransfers(RegisterAccess access)
{
    /// <summary>
    /// Serves as the page size when paging entries and as the size of the single page that
    /// SentAsync requests, so SentAsync only looks at the 100 newest operations.
    /// </summary>
    private const int PageSize = 100;

    /// <summary>
    /// A new array is built on every read, so Texts.L runs again each time. The order of the tuples
    /// is the order in which the price kinds are listed.
    /// </summary>
    public static IReadOnlyList<(StockTransferEntrySalesPriceKind Kind, string Name)> PriceKinds => new[]
    {
        (StockTransferEntrySalesPriceKind.SalesPrice, Texts.L("Salgspris (fra min store)")),
        (StockTransferEntrySalesPriceKind.SalesPriceMinus25Percents, Texts.L("Salgspris −25 %")),
        (StockTransferEntrySalesPriceKind.DefaultCostPrice, Texts.L("Standardkostpris")),
        (StockTransferEntrySalesPriceKind.CostPrice, Texts.L("Kostpris")),
        (StockTransferEntrySalesPriceKind.CostPricePlus10Percents, Texts.L("Kostpris +10 %")),
        (StockTransferEntrySalesPriceKind.CostPriceMinus10Percents, Texts.L("Kostpris −10 %")),
        (StockTransferEntrySalesPriceKind.CostPriceMinus70Percents, Texts.L("Kostpris −70 %")),
        (StockTransferEntrySalesPriceKind.CostPriceMinus90Percents, Texts.L("Kostpris −90 %"))
    };

    /// <summary>
    /// FirstOrDefault on value tuples yields a default tuple with a null Name when the kind is not
    /// listed, so the enum's own name is used instead.
    /// </summary>
    public static string PriceKindName(StockTransferEntrySalesPriceKind kind)
        => PriceKinds.FirstOrDefault(it => it.Kind == kind).Name ?? $"{kind}";

    // ---- kladder ----

    public async Task<IReadOnlyList<TransferDraft>> DraftsAsync() => await access.Session.CallAsync(async clients =>
    {
        // Fetches all drafts in one unpaged request.
        var response = (await clients.Resolve<IStockTransferDraftApiServiceAsyncClient>()
                .GetAllStockTransferDraftsAsync(new GetAllStockTransferDraftsRequest()))
            .UnwrapValue();

        // Keeps drafts that have no source unit or whose source is this register's unit. They are
        // sorted by name using the current culture and ignoring case.
        return response
            .Where(it => it.Draft.SourceOrganizationalUnitId == null
                         || it.Draft.SourceOrganizationalUnitId == access.OrganizationalUnitId)
            .Select(it => new TransferDraft(it.Draft.Id, it.Draft.DisplayName, it.Draft.DestinationOrganizationalUnitId,
                it.Draft.SalesPriceKind, it.DraftEntriesCount))
            .OrderBy(it => it.Name, StringComparer.CurrentCultureIgnoreCase)
            .ToList();
    }, nameof(DraftsAsync));

    public async Task<int> CreateDraftAsync(string name) => await access.Session.CallAsync(async clients =>
    {
        // The name is trimmed, so a name of only spaces becomes an empty string. No accounting
        // entries are generated, and the call returns the new draft's id.
        var created = (await clients.Resolve<IStockTransferDraftApiServiceAsyncClient>()
                .CreateStockTransferDraftAsync(new CreateStockTransferDraftCommand
                {
                    DisplayName = name.Trim(),
                    GenerateAccountingEntries = false,
                    ModelUpdates = []
                }))
            .UnwrapValue();
        return created.Id;
    }, nameof(CreateDraftAsync));

    // ---- varelinjer ----

    public async Task<IReadOnlyList<TransferLine>> LinesAsync(int draftId) => await access.Session.CallAsync(async clients =>
    {
        // Collects only the unprocessed entries of the given draft, one page at a time.
        var lines = new List<TransferLine>();
        var offset = 0;
        // With 250 entries, the loop requests offsets 0, 100 and 200, and the 50-entry third page
        // ends it. With exactly 200 entries, one more request at offset 200 returns nothing and
        // ends the loop.
        while (true)
        {
            var page = (await clients.Resolve<IStockTransferApiServiceAsyncClient>()
                    .GetStockTransferEntryPageAsync(new GetStockTransferEntryPageRequest
                    {
                        Offset = offset,
                        Count = PageSize,
                        DraftIds = new List<int> { draftId }.ToOptional<IList<int>>(),
                        IsProcessed = BoolFilterOptions.No.ToOptional()
                    }))
                .UnwrapValue()
                .Entries;

            lines.AddRange(page.Select(Line));
            if (page.Count < PageSize)
            {
                break;
            }

            offset += PageSize;
        }

        return lines;
    }, nameof(LinesAsync));

    /// <summary>
    /// The source unit is always this register's unit. The created entry id is returned inside the
    /// call, but this method passes no value back.
    /// </summary>
    public async Task AddAsync(TransferDraft draft, int productId, int? variantId, int? instanceId, int toOrganizationalUnitId,
                               decimal count, decimal vatRate) => await access.Session.CallAsync(async clients =>
    {
        var from = access.OrganizationalUnitId;
        // A draft without a price kind prices its entries as plain sales price.
        var kind = draft.PriceKind ?? StockTransferEntrySalesPriceKind.SalesPrice;
        var stockItem = new StockItem { ProductId = productId, VariantId = variantId, InstanceId = instanceId };
        // Prices are fetched for the requested count, and PricesAsync raises that quantity to at
        // least 1.
        var prices = await PricesAsync(clients, stockItem, from, toOrganizationalUnitId, count);

        // Both default locations are looked up before the create request is sent. If either store
        // has none, the command is never sent. StockDate is the local current time.
        return (await clients.Resolve<IStockTransferApiServiceAsyncClient>()
                .CreateStockTransferEntryAsync(new CreateStockTransferEntryCommand
                {
                    StockTransferDraftId = draft.Id,
                    Count = count,
                    SourceOrganizationalUnitId = from,
                    SourceLocationId = await LocationAsync(clients, from),
                    DestinationOrganizationalUnitId = toOrganizationalUnitId,
                    DestinationLocationId = await LocationAsync(clients, toOrganizationalUnitId),
                    StockItem = stockItem,
                    StockDate = DateTimeOffset.Now,
                    CostPrice = prices.Cost,
                    SalesPrice = Price(kind, prices, vatRate),
                    IsSalesPriceChangedManually = false,
                    SalesPriceKind = kind,
                    CustomerActorId = null,
                    SupplierActorId = null,
                    ModelUpdates = []
                }))
            .UnwrapValue().Id;
    }, nameof(AddAsync));

    /// <summary>
    /// Only the count is sent, and the line's stored cost and sales prices stay as they are.
    /// </summary>
    public async Task SetCountAsync(int lineId, decimal count)
        => await UpdateAsync(lineId, new ChangeStockTransferEntryModelUpdate { Count = count.ToOptional() });

    // Prisnøgle, eller en manuelt indtastet salgspris.
    public async Task SetPriceAsync(TransferLine line, StockTransferEntrySalesPriceKind kind, decimal? typed, decimal vatRate)
    {
        // A typed price is rounded to two decimals away from zero, so 19.995 becomes 20.00. It is
        // stored together with the kind and flagged as manual, and the cost price is left
        // unchanged.
        if (typed is { } manual)
        {
            await UpdateAsync(line.Id, new ChangeStockTransferEntryModelUpdate
            {
                SalesPriceKind = kind.ToOptional(),
                SalesPrice = Math.Round(manual, 2, MidpointRounding.AwayFromZero).ToOptional(),
                IsSalesPriceChangedManually = true.ToOptional()
            });
            return;
        }

        // Without a typed price, prices are fetched again for the line's own source, destination
        // and count. Both cost and sales price are then rewritten and the manual flag is cleared.
        var prices = await access.Session.CallAsync(clients => PricesAsync(clients,
            new StockItem { ProductId = line.ProductId, VariantId = line.VariantId, InstanceId = line.InstanceId },
            line.FromOrganizationalUnitId, line.ToOrganizationalUnitId, line.Count), nameof(SetPriceAsync));
        await UpdateAsync(line.Id, new ChangeStockTransferEntryModelUpdate
        {
            SalesPriceKind = kind.ToOptional(),
            // Kostprisen rettes samtidig med salgsprisen
            CostPrice = prices.Cost.ToOptional(),
            SalesPrice = Price(kind, prices, vatRate).ToOptional(),
            IsSalesPriceChangedManually = false.ToOptional()
        });
    }

    public async Task DeleteDraftAsync(int draftId) => await access.Session.CallAsync(async clients =>
    {
        var result = (await clients.Resolve<IStockTransferDraftApiServiceAsyncClient>()
                .DeleteStockTransferDraftAsync(new DeleteStockTransferDraftCommand { EntityId = draftId }))
            .UnwrapValue().ResultCode;
        // Any result code other than Success becomes an exception, so callers never see a silent
        // failure.
        if (result != MarkAsDeletedResultCode.Success)
        {
            throw new InvalidOperationException(Texts.L("Sapera ville ikke slette kladden."));
        }

        return true;
    }, nameof(DeleteDraftAsync));

    public async Task DeleteAsync(int lineId) => await access.Session.CallAsync(async clients =>
    {
        var result = (await clients.Resolve<IStockTransferApiServiceAsyncClient>()
                .DeleteStockTransferEntryAsync(new DeleteStockTransferEntryCommand { EntryId = lineId }))
            .UnwrapValue();
        // Same rule as for drafts: a non-Success code throws with a localized message.
        if (result != DeleteResultCode.Success)
        {
            throw new InvalidOperationException(Texts.L("Sapera ville ikke slette linjen."));
        }

        return true;
    }, nameof(DeleteAsync));

    // Overfører de afkrydsede linjer. Returnerer en fejltekst ved business-begrænsninger, ellers null.
    public async Task<string?> TransferAsync(int draftId, IReadOnlyList<int> lineIds)
    {
        // The selected line ids are copied into a List because the criteria take an IList wrapped
        // as an optional.
        var result = await access.Session.CallAsync(async clients =>
        {
            var ids = new List<int>(lineIds.Count);
            ids.AddRange(lineIds);
            return (await clients.Resolve<IStockTransferApiServiceAsyncClient>()
                    .CreateStockTransferAsync(new CreateStockTransferCommand
                    {
                        Criteria = new StockTransferCreationCriteria
                        {
                            StockTransferDraftId = draftId,
                            EntryIds = ids.ToOptional<IList<int>>()
                        }
                    }))
                .UnwrapValue();
        }, nameof(TransferAsync));

        // Success maps to null. The two setup errors list the unit ids with a wrong setup, and a
        // missing list gives an empty join. MissingStock names at most the first five stock items
        // by display value. Any other code throws through ExhaustiveMatch.
        return result.Code switch
        {
            CreateStockTransferResultCode.Success => null,
            CreateStockTransferResultCode.MissingStockTransferDraftSetup =>
                Texts.LF("Butikkernes lageropsætning mangler en kladde til interne overførsler ({0}).",
                    string.Join(", ", result.OrganizationalUnitIdsWithWrongSetup ?? [])),
            CreateStockTransferResultCode.MissingAccountingDraftSetup =>
                Texts.LF("Butikkernes lageropsætning mangler en finanskladde til overførslen ({0}).",
                    string.Join(", ", result.OrganizationalUnitIdsWithWrongSetup ?? [])),
            CreateStockTransferResultCode.MissingStock =>
                Texts.LF("Der mangler lager af {0}.",
                    string.Join(", ", (result.TransferEntriesWithMissingStock?.StockItems ?? [])
                        .Take(5).Select(it => it.DisplayValue))),
            _ => throw ExhaustiveMatch.Failed(result.Code)
        };
    }

    // ---- sendte overførsler ----

    // Udgående overførsler fra egne kladder eller med linjer fra min butik, nyeste først.
    public async Task<IReadOnlyList<SentTransfer>> SentAsync()
    {
        // Draft ids come from a separate call first, including drafts with no source unit, because
        // the filter below tests operations against them.
        var drafts = (await DraftsAsync()).Select(it => it.Id).ToHashSet();
        return await access.Session.CallAsync(async clients =>
        {
            // Requests one page sorted by creation time, newest first; older operations are never
            // fetched.
            var operations = (await clients.Resolve<IStockTransferApiServiceAsyncClient>()
                    .GetStockTransferOperationPageAsync(new GetStockTransferOperationPageRequest
                    {
                        Offset = 0,
                        Count = PageSize,
                        SortInfo =
                        [
                            new StockTransferOperationSortInfo
                            {
                                Property = StockTransferOperationSortProperty.CreatedAt,
                                SortDirection = SortDirection.Descending
                            }
                        ]
                    }))
                .UnwrapValue()
                .Entries;

            // An operation is kept if its draft is one of those ids or if any of its entries
            // leaves this store. The list is then re-sorted by CreatedInfo.ModifiedAt, and
            // operations without that info get DateTimeOffset.MinValue and sort last. A missing
            // draft gives an empty name and missing entries a count of 0.
            return operations
                .Where(it => (it.Draft is { } draft && drafts.Contains(draft.Id))
                             || (it.Entries ?? []).Any(line => line.SourceOrganizationalUnitId == access.OrganizationalUnitId))
                .Select(it => new SentTransfer(it.Id, it.CreatedInfo?.ModifiedAt ?? DateTimeOffset.MinValue,
                    it.Draft?.DisplayName ?? "", it.Entries?.Count ?? 0, it.IsClickAndCollect))
                .OrderByDescending(it => it.At)
                .ToList();
        }, nameof(SentAsync));
    }

    // ---- internt ----

    private async Task UpdateAsync(int lineId, ChangeStockTransferEntryModelUpdate change)
        => await access.Session.CallAsync(async clients => (await clients.Resolve<IStockTransferApiServiceAsyncClient>()
                .UpdateStockTransferEntryAsync(new UpdateStockTransferEntryCommand
                {
                    EntityId = lineId,
                    ModelUpdates = new List<IModelUpdateContract<StockTransferEntry>> { change }
                }))
            .UnwrapValue(), nameof(UpdateAsync));

    // Lager- og stykpris for varen med mængden (kilde for kostpris og prisnøgler).
    private sealed record StockPrices(decimal Cost, decimal Sales, decimal DefaultCost);

    private static async Task<StockPrices> PricesAsync(IAppContainer clients, StockItem item, int from, int to, decimal count)
    {
        var api = clients.Resolve<IInventoryItemApiServiceAsyncClient>();
        // Asks one store for the item's stock prices with a quantity of at least 1, so a count of
        // 0 or 0.5 is priced as 1. A missing value becomes null.
        async Task<InventoryItemStockPricesInfo?> For(int ou) =>
            (await api.GetInventoryItemStockPricesAsync(new GetInventoryItemStockPricesRequest
            {
                StockItem = item,
                OrganizationalUnitId = ou,
                Quantity = Math.Max(count, 1)
            })).UnwrapValue().GetValueOrDefault();

        // Priserne hentes fra min egen butik; mangler kost- eller salgspris, hentes de også fra modtagerbutikken.
        var stock = await For(from);
        // The destination store is queried only when this store lacks a positive cost price or a
        // positive sales price.
        var other = stock?.CostPrice is > 0 && stock.SalesPrice > 0
            ? null
            : await For(to);
        // Each price is taken separately. If this store has cost 0 and sales 50 while the
        // destination has cost 30, the result is cost 30 and sales 50. If neither store has a
        // price, it falls back to 0.
        var cost = stock?.CostPrice is > 0 ? stock.CostPrice.Value : other?.CostPrice ?? 0m;
        var sales = stock?.SalesPrice > 0 ? stock.SalesPrice : other?.SalesPrice ?? 0m;
        // The default cost comes from this store whenever it is non-null, even if it is 0.
        // Otherwise it comes from the destination, and finally falls back to the chosen cost.
        var defaultCost = stock?.DefaultCostPrice ?? other?.DefaultCostPrice ?? cost;
        return new StockPrices(cost, sales, defaultCost);
    }

    // Pris pr. prisnøgle; på de kostprisbaserede nøgler lægges momsen til.
    private static decimal Price(StockTransferEntrySalesPriceKind kind, StockPrices prices, decimal vatRate)
    {
        // Kinds based on sales price are used as they are. Kinds based on cost price are marked
        // for VAT to be added afterwards.
        var (price, vatInclusive) = kind switch
        {
            StockTransferEntrySalesPriceKind.SalesPrice => (prices.Sales, false),
            StockTransferEntrySalesPriceKind.SalesPriceMinus25Percents => (Less(prices.Sales, 25), false),
            StockTransferEntrySalesPriceKind.DefaultCostPrice => (prices.DefaultCost, true),
            StockTransferEntrySalesPriceKind.CostPrice => (prices.Cost, true),
            StockTransferEntrySalesPriceKind.CostPriceMinus10Percents => (Less(prices.Cost, 10), true),
            StockTransferEntrySalesPriceKind.CostPriceMinus70Percents => (Less(prices.Cost, 70), true),
            StockTransferEntrySalesPriceKind.CostPriceMinus90Percents => (Less(prices.Cost, 90), true),
            StockTransferEntrySalesPriceKind.CostPricePlus10Percents => (prices.Cost * 1.1m, true),
            _ => throw ExhaustiveMatch.Failed(kind)
        };
        // vatRate is a percentage. With cost 100, CostPricePlus10Percents gives 110, and a rate of
        // 25 turns that into 137.50. A rate of 0 skips the step.
        if (vatInclusive && vatRate != 0)
        {
            price *= 1 + vatRate / 100;
        }

        // Rounds to two decimals with midpoints away from zero, matching how typed prices are
        // rounded.
        return Math.Round(price, 2, MidpointRounding.AwayFromZero);

        // Takes a percentage off the price: 80 less 25 gives 60.
        decimal Less(decimal price, decimal percent) => price * (100 - percent) / 100;
    }

    // Butikkens standardlokation.
    private static async Task<int> LocationAsync(IAppContainer clients, int organizationalUnitId)
        => ((await clients.Resolve<IProductLocationApiServiceAsyncClient>()
                    .GetDefaultProductLocationOfStockOuAsync(new GetDefaultProductLocationOfStockOuRequest
                    {
                        OrganizationalUnitId = organizationalUnitId
                    }))
                .UnwrapValue().GetValueOrDefault()
            ?? throw new InvalidOperationException(Texts.LF("Butik {0} har ingen standardlokation.", organizationalUnitId))).Id;

    /// <summary>
    /// The name is the product name, plus " · " and the variant name when that is non-empty. A null
    /// product name adds nothing to the string. Missing cost or sales prices become 0.
    /// </summary>
    private static TransferLine Line(StockTransferEntry it) => new(it.Id, it.ProductId, it.VariantId, it.InstanceId,
        it.Product?.DisplayName + (it.Variant?.DisplayName is { Length: > 0 } variant ? " · " + variant : ""),
        it.Product?.Identifier, it.Instance?.SerialNumber,
        it.SourceOrganizationalUnitId, it.DestinationOrganizationalUnitId,
        it.SourceLocation?.DisplayName, it.DestinationLocation?.DisplayName, it.Count,
        it.CostPrice ?? 0m, it.SalesPrice ?? 0m, it.SalesPriceKind, it.IsSalesPriceChangedManually);
}
