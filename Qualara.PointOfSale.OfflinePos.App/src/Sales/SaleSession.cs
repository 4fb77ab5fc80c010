using System.Globalization;
using System.Text.Json;
using Qualara.PointOfSale.Kernel;
using Qualara.PointOfSale.Kernel.Totals;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Qualara.PointOfSale.OfflinePos.App.Receipts;
using Qualara.PointOfSale.OfflinePos.App.Sync;

namespace Qualara.PointOfSale.OfflinePos.App.Sales;

/// <summary>
/// The sale being built at the register: its lines, payments, invoice charges and parked sales.
/// The open sale is saved after every change so that it survives a restart, and a completed
/// sale is queued in the outbox to be sent to Sapera later.
/// </summary>
public sealed class SaleSession
{
    private readonly Kernel.Pricing.IPriceResolver _priceResolver;
    private readonly Kernel.Discounts.IDiscountEngine _discountEngine;
    private readonly ISaleTotalsCalculator _totalsCalculator;
    private readonly Outbox _outbox;
    private readonly PosSettings _settings;
    private readonly SnapshotCatalog _catalog;
    private readonly CatalogState _catalogState;
    private readonly DeviceSigningKey _signingKey;
    private readonly TimeProvider _time;
    private readonly DeviceIdentity _identity;
    private IReadOnlyList<Kernel.Discounts.DiscountDefinition> _discounts;
    private LoyaltySetup _loyalty;
    private ReceiptLayout _receiptLayout;
    private int _catalogVersion;
    private readonly OpenSales _openSales;
    private const string SoldInstancesKey = "sold_instances";

    /// <summary>The document kinds a sale can be converted to without payment: a reservation and a loan.</summary>
    public const string ReservationKind = "reserve";
    public const string LendOutKind = "lendout";

    /// <summary>The series the signed transactions are kept under.</summary>
    public const string SignedSeries = "signed_transaction";

    private (int? CustomerId, IReadOnlySet<int> Groups) _customerGroups = (null, new HashSet<int>());

    private readonly List<BasketLine> _lines = [];
    private readonly List<SalePayment> _payments = [];
    private readonly List<InvoiceCharge> _charges = [];
    private readonly SortedDictionary<int, ParkedSale> _parked = new();

    /// <summary>
    /// The sale's own ID, usable as an Idempotency-Key when the sale is sent to Sapera.
    /// </summary>
    public Guid SaleId { get; private set; } = Guid.NewGuid();

    public SaleSession(SnapshotCatalog catalog, Kernel.Pricing.IPriceResolver priceResolver,
        Kernel.Discounts.IDiscountEngine discountEngine,
        ISaleTotalsCalculator totalsCalculator, Outbox outbox, PosSettings settings, CatalogState catalogState,
        DeviceSigningKey signingKey, DeviceIdentity identity, TimeProvider time)
    {
        _time = time;
        _identity = identity;
        _signingKey = signingKey;
        _catalog = catalog;
        _catalogState = catalogState;
        _catalogVersion = catalogState.Version;
        _priceResolver = priceResolver;
        _discountEngine = discountEngine;
        _totalsCalculator = totalsCalculator;
        _outbox = outbox;
        _openSales = new OpenSales(outbox, catalog);
        _settings = settings;
        _discounts = catalog.LoadDiscounts();
        _loyalty = catalog.LoadLoyalty();
        _receiptLayout = ReceiptLayout.From(catalog.LoadSettings("PosReceiptPrinter"));
        Totals = CalculateTotals(isCompleting: false);
        RestoreOpenSales();
    }

    public event Action? Changed;

    /// <summary>A product was added to the sale.</summary>
    public event Action<CatalogProduct>? ProductAdded;

    public IReadOnlyList<BasketLine> Lines => _lines;

    public IReadOnlyList<SalePayment> Payments => _payments;

    /// <summary>The numbers parked sales are held under.</summary>
    public IReadOnlyCollection<int> ParkedPositions => _parked.Keys;

    /// <summary>
    /// The parked sales in short, ordered by the planned time of their acquisition and then by number.
    /// </summary>
    public IReadOnlyList<ParkedSaleSummary> ParkedSales => _parked
        .Select(it => new ParkedSaleSummary(it.Key,
            string.Join(", ", it.Value.Lines.Take(3).Select(line => line.DisplayName))
            + (it.Value.Lines.Count > 3 ? " …" : ""),
            it.Value.Lines.Sum(line => line.IsReturn ? -line.Amount : line.Amount),
            it.Value.Customer?.Name, it.Value.Acquisition, it.Value.ParkedAt)
            { InProduction = it.Value.InProduction })
        .OrderBy(it => it.Acquisition?.PlannedAt ?? DateTimeOffset.MaxValue)
        .ThenBy(it => it.Slot)
        .ToList();

    /// <summary>
    /// The line that currently gets new changes.
    /// </summary>
    public BasketLine? ActiveLine { get; private set; }

    public SaleGlobalDiscount? GlobalDiscount { get; private set; }

    public CustomerInfo? Customer { get; private set; }

    /// <summary>
    /// How the customer gets the sale, for example eat-in or delivery.
    /// </summary>
    public SaleAcquisition? Acquisition { get; private set; }

    /// <summary>
    /// The current totals of the sale.
    /// </summary>
    public SaleTotals Totals { get; private set; }

    public LoyaltySetup Loyalty => _loyalty;

    /// <summary>
    /// The loyalty points estimated for this sale; null without a customer or without loyalty programs.
    /// </summary>
    public int? EstimatedLoyaltyPoints { get; private set; }

    public bool IsEmpty => _lines.Count == 0 && !HasCharges;

    public bool HasCharges => _charges.Count > 0 || DebtorSettlement != null || Deposit != null;

    /// <summary>A fixed deposit on the customer's debtor account.</summary>
    public decimal? Deposit { get; private set; }

    /// <summary>An amount paid on the customer's debtor account as a whole.</summary>
    public decimal? DebtorSettlement { get; private set; }

    private decimal ChargesTotal => _charges.Sum(it => it.AmountToPay) + (DebtorSettlement ?? 0m) + (Deposit ?? 0m);
    public IReadOnlyList<InvoiceCharge> Charges => _charges;

    /// <summary>
    /// What the customer has to pay in total, including invoices on their account.
    /// </summary>
    public decimal TotalWithCharges => Totals.TotalWithDiscount + ChargesTotal;

    /// <summary>
    /// The sales orders whose goods are on this sale, each once.
    /// </summary>
    public IReadOnlyList<SalesOrderSource> SalesOrders => _lines.Select(it => it.SalesOrder)
                                                                .Where(it => it != null)
                                                                .Select(it => it!)
                                                                .DistinctBy(it => it.OrderId)
                                                                .ToList();

    public IReadOnlyList<BasketLine> GiftCardLines => _lines.Where(it => it.GiftCard != null).ToList();

    public IReadOnlyList<SalePayment> OnlinePayments => _payments.Where(it => it.IsOnline).ToList();

    /// <summary>
    /// The amount left to pay before the sale can be completed.
    /// </summary>
    public decimal AmountDue => Totals.MissingAmount;

    public decimal ChangeToGive => -Totals.CashBack;

    /// <summary>
    /// Whether the sale can be completed without the cashier: nothing left to pay, no change and no charges.
    /// </summary>
    public bool CanCompleteAutomatically => CanComplete && AmountDue == 0 && ChangeToGive == 0 && !HasCharges;

    /// <summary>
    /// The names of the lines that need a customer on the sale while none is chosen.
    /// </summary>
    public IReadOnlyList<string> LinesNeedingCustomer => Customer == null
        ? _lines
            .Where(it => it.Product.IsCustomerNeeded
                         || it.Instance != null && _settings.RequireCustomerForInstances)
            .Select(it => it.DisplayName)
            .Distinct()
            .ToList()
        : new List<string>();

    /// <summary>
    /// Why the sale cannot be paid, or null when nothing blocks it.
    /// </summary>
    public string? PaymentBlockedReason
    {
        get
        {
            var blocked = _lines.FirstOrDefault(it => it.Product.CannotBeBooked);
            if (blocked != null)
                return Texts.LF("{0} kan ikke bogføres — salget kan ikke betales.", blocked.DisplayName);
            if (CustomerMustBeInvoiced && !IsEmpty)
                return Texts.LF("{0} faktureres med EAN og kan ikke betale i kassen — brug Overfør til faktura.",
                    Customer?.Name);
            var missing = LinesNeedingCustomer;
            return missing is { Count: > 0 }
                ? Texts.LF("Vælg en kunde: {0} kræver en kunde på salget.", string.Join(", ", missing))
                : null;
        }
    }

    /// <summary>
    /// Whether the sale can be completed: there are lines, the device is paired, an operator
    /// is signed in, nothing blocks payment and the sale is paid.
    /// </summary>
    public bool CanComplete => !IsEmpty
                               && _identity.IsPaired
                               && _identity.HasOperator
                               && PaymentBlockedReason == null
                               && (Totals.TotalWithDiscount >= 0
                                   ? Totals.MissingAmount <= 0
                                   : Totals.MissingAmount == 0);

    /// <summary>VAT computed per line and summed.</summary>
    public decimal VatAmount => SoldLines.Select((it, i) => Vat(it, it.Amount - Totals.Items[i].GlobalDiscountPart))
                                         .Sum()
                                - ReturnLines.Sum(it => Vat(it, it.Amount));

    private IEnumerable<BasketLine> SoldLines => _lines.Where(it => !it.IsReturn);
    private IEnumerable<BasketLine> ReturnLines => _lines.Where(it => it.IsReturn);

    /// <summary>
    /// Adds an instance of a product as its own line of quantity 1. An instance already on the
    /// sale or already sold on this device is not added again.
    /// </summary>
    /// <returns>Whether the instance was added.</returns>
    public bool AddInstance(CatalogProduct product, ProductInstanceOption instance)
    {
        // An instance is a single item, so it is turned away when it is already in the basket or
        // has already been sold on this device but not yet synced.
        if (_lines.Any(it => it.Instance?.Id == instance.Id) || SoldInstanceIds.Contains(instance.Id))
            return false;
        var request = PriceRequest(product, forceOrdinal: false);
        ActiveLine = new BasketLine(product, _priceResolver.Resolve(request), 1)
            {
                Instance = new LineInstance(instance.Id, instance.SerialNumber, instance.Identifier,
                    instance.DisplayName),
            };
        _lines.Add(ActiveLine);
        Recalculate();
        ProductAdded?.Invoke(product);
        return true;
    }

    /// <summary>
    /// The instances sold on this device, remembered so that they are not sold twice before the
    /// catalogue knows about the sale. An instance bought back here leaves it.
    /// </summary>
    public IReadOnlySet<int> SoldInstanceIds => (_outbox.GetSetting(SoldInstancesKey) ?? "").Split(',',
            StringSplitOptions.RemoveEmptyEntries)
        .Select(it => int.TryParse(it, CultureInfo.InvariantCulture, out var id) ? id : 0)
        .Where(it => it > 0)
        .ToHashSet();

    private void RememberSoldInstances()
    {
        var taken = _lines.Where(it => !it.IsReturn && it.Instance != null).Select(it => it.Instance!.Id).ToList();
        var boughtBack = _lines.Where(it => it.IsInstancePurchase && it.Instance != null)
            .Select(it => it.Instance!.Id.ToString(CultureInfo.InvariantCulture)).ToList();
        if (taken.Count == 0 && boughtBack.Count == 0)
            return;
        // The new IDs are added to the stored list without duplicates, and the IDs bought back
        // leave it (Except also drops duplicates). Only the last 300 are kept so the setting does
        // not keep growing.
        var known = (_outbox.GetSetting(SoldInstancesKey) ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries)
            .Concat(taken.Select(it => it.ToString(CultureInfo.InvariantCulture)))
            .Except(boughtBack)
            .TakeLast(300);
        _outbox.SetSetting(SoldInstancesKey, string.Join(",", known));
    }

    /// <summary>
    /// Adds a quantity of the product to the basket, priced by the price resolver. A plain line
    /// of the same product and variant gets its quantity raised instead.
    /// </summary>
    /// <param name="product">Product</param>
    /// <param name="quantity">Quantity sold.</param>
    /// <param name="supplements">The chosen supplements of the line.</param>
    public void Add(CatalogProduct product, decimal quantity = 1m, IReadOnlyList<LineSupplement>? supplements = null)
    {
        var request = PriceRequest(product, forceOrdinal: false);
        // Interval prices count the quantity of the product already sold on other lines.
        decimal alreadySold = SoldLines.Where(it => it.Price.IsIntervalSalesPriceUsed
                                                    && it.Product.ProductId == product.ProductId
                                                    && (it.Price.IsBasedOnVariantPrice
                                                        ? it.Product.VariantId == product.VariantId
                                                        : true))
                                       .Sum(it => it.Quantity);
        // When the extra quantity must go at the ordinary price, it is put on a separate line and
        // not merged into an existing one.
        bool needsOrdinalBeyond = _priceResolver.NeedsOrdinalPrice(request, alreadySold, quantity);
        // Only plain lines are merged. A line with a discount, gift card, instance or supplements
        // keeps its own identity.
        var existing = needsOrdinalBeyond ? null : SoldLines.FirstOrDefault(it => it.Product.ProductId == product.ProductId
                                                                      && it.Product.VariantId == product.VariantId
                                                                      && !it.IsOrdinalPriceForced
                                                                      && it.ManualDiscount == null
                                                                      && it.GiftCard == null
                                                                      && it.Instance == null
                                                                      && it.Supplements.Count == 0
                                                                      && (supplements == null
                                                                          || supplements.Count == 0));
        if (existing != null)
        {
            existing.Quantity += quantity;
            ActiveLine = existing;
        }
        else
        {
            var line = new BasketLine(product,
                _priceResolver.Resolve(request with { ForceOrdinalPrice = needsOrdinalBeyond }), quantity,
                needsOrdinalBeyond) { Supplements = supplements ?? Array.Empty<LineSupplement>() };
            ActiveLine = line;
            _lines.Add(ActiveLine);
            ResolveLocation(ActiveLine);
        }

        // Grouping runs after the line is added, so the new quantity can complete a set.
        Group(product);
        Recalculate();
        ProductAdded?.Invoke(product);
    }

    /// <summary>
    /// The line whose stock location the cashier is asked to choose, with the locations offered;
    /// null when no question stands.
    /// </summary>
    public (BasketLine line, IReadOnlyList<LocationStock> locations)? LocationQuestion { get; private set; }

    private (LocationSelectionKind kind, bool lockOut) LocationSettings()
    {
        int? kind = _catalog.LoadSettings("PosCashRegister")
            .GetValueOrDefault("PosProductLocationOutOfStockSelectionKind")?.IntValue;
        bool lockOut = _catalog.LoadSettings("inventory.stock")
                           .GetValueOrDefault("inventory.stock.reset.location.during.booking")?.BoolValue ?? false;
        // An unknown or missing setting counts as Default, which means no location is chosen.
        return ((kind is (int)LocationSelectionKind.Ask or (int)LocationSelectionKind.Auto)
                    ? (LocationSelectionKind)kind.Value
                    : LocationSelectionKind.Default,
            lockOut);
    }

    /// <summary>
    /// Settles a line's location by the shop's settings, asking the cashier where the settings say so.
    /// </summary>
    private void ResolveLocation(BasketLine line)
    {
        var (kind, lockOut) = LocationSettings();
        // Locations are not resolved when the stock setting locks them during booking, when the
        // setting is Default, or when the product does not keep stock.
        if (lockOut || kind == LocationSelectionKind.Default || !line.Product.IsStockKind)
            return;
        var result = LocationChooser.Resolve(kind, lockOut, line.Product.IsStockKind, line.Quantity,
            _catalog.StockByLocation(line.Product.ProductId, line.Product.VariantId));
        line.Location = result.Chosen;
        if (result.Ask.Count > 0)
            LocationQuestion = (line, result.Ask);
    }

    /// <summary>
    /// The locations a line's goods could leave from: the default location always, then the
    /// other locations with stock, most stock first.
    /// </summary>
    public IReadOnlyList<LocationStock> LocationsFor(BasketLine line)
    {
        var stock = _catalog.StockByLocation(line.Product.ProductId, line.Product.VariantId);
        var offered = new List<LocationStock>();
        var defaultLocation = _catalog.StockLocations().FirstOrDefault(it => it.IsDefault);
        if (defaultLocation != null)
            offered.Add(stock.FirstOrDefault(it => it.Location.Id == defaultLocation.Id)
                        ?? new LocationStock(defaultLocation, 0));
        offered.AddRange(stock
                         .Where(it => !it.Location.IsDefault && it.Available > 0)
                         .OrderByDescending(it => it.Available)
                         .ThenBy(it => it.Location.Priority));
        return offered;
    }

    public bool CanChooseLocation(BasketLine line) => line.Product.IsStockKind
                                                   && !line.IsReturn
                                                   && !line.IsFixed
                                                   && line.Instance == null
                                                   && !LocationSettings().lockOut;

    /// <summary>
    /// Sets the location a line leaves from; the default location is kept as none.
    /// </summary>
    public void ChooseLocation(BasketLine line, StoreLocation? location)
    {
        if (LocationQuestion?.line == line)
            LocationQuestion = null;
        // The default location is stored as null, so null means the default.
        line.Location = location != null && !location.IsDefault ? location : null;
        SaveOpenSales();
        Changed?.Invoke();
    }

    /// <summary>
    /// Assembles grouped products: when the basket holds complete sets of a grouping's parts,
    /// the parts are taken off their lines and put on a line of the grouping product.
    /// </summary>
    private void Group(CatalogProduct added)
    {
        var groups = _catalog.GroupedProductsWith(added.ProductId, added.VariantId);
        if (groups.Count == 0)
            return;
        var plain = SoldLines
                    .Where(it => !it.IsFixed && it.Instance == null && it.Supplements.Count == 0
                                 && it.ManualDiscount == null && it.GroupingSources.Count == 0)
                    .ToList();
        // Each grouping counts how many whole sets the plain lines can make. The part that allows
        // the fewest sets limits the count. For example, with 5 of A and 2 of B and a part rule of
        // 1 A and 1 B, there are 2 sets. The grouping with the most sets wins, then the one with
        // the most parts.
        var chosen = groups
                     .Select(it => (GroupProductId: it.GroupId, it.Parts,
                         Sets: it.Parts.All(part => part.Quantity > 0)
                             ? it.Parts.Min(part => Math.Floor(plain.Where(line => Matches(line, part))
                                                                    .Sum(line => line.Quantity)
                                                               / part.Quantity))
                             : 0m))
                     .Where(it => it.Sets > 0)
                     .OrderByDescending(it => it.Sets)
                     .ThenByDescending(it => it.Parts.Count)
                     .FirstOrDefault();
        // FirstOrDefault on a tuple gives zero sets when no grouping qualified.
        if (chosen.Sets <= 0)
            return;
        var sources = new List<LineGroupingSource>();
        foreach (var part in chosen.Parts)
        {
            // Parts are taken from lines in basket order until the quantity needed for the chosen
            // number of sets is used up.
            decimal remaining = part.Quantity * chosen.Sets;
            foreach (var line in plain.Where(it => Matches(it, part) && it.Quantity > 0))
            {
                decimal taken = Math.Min(remaining, line.Quantity);
                if (taken <= 0)
                    break;
                line.Quantity -= taken;
                remaining -= taken;
                sources.Add(new LineGroupingSource(line.Product.ProductId, line.Product.VariantId, line.DisplayName,
                    line.Product.Identifier, line.UnitPrice, taken, part.IsPrintNeeded));
            }
        }
        // Only emptied plain lines are removed. Other lines with a quantity of zero are left
        // alone.
        _lines.RemoveAll(it => it.Quantity == 0 && plain.Contains(it));
        var grouped = _catalog.GetProduct(chosen.GroupProductId, null);
        // The grouped product goes onto an existing grouped line of the same product when there is
        // one, and that line's sources are added to.
        var existing = SoldLines.FirstOrDefault(it => it.Product.ProductId == grouped.ProductId
                                                      && it.GroupingSources.Count > 0
                                                      && it.ManualDiscount == null);
        if (existing != null)
        {
            existing.Quantity += chosen.Sets;
            existing.GroupingSources = existing.GroupingSources.Concat(sources).ToArray();
            ActiveLine = existing;
        }
        else
        {
            ActiveLine = new BasketLine(grouped,
                _priceResolver.Resolve(PriceRequest(grouped, forceOrdinal: false)), chosen.Sets)
                { GroupingSources = sources };
            _lines.Add(ActiveLine);
        }
    }

    /// <summary>
    /// Whether a line holds a part of a grouping: the same product, and the same variant when the part names one.
    /// </summary>
    internal static bool Matches(BasketLine line, GroupedPart part) =>
        line.Product.ProductId == part.ProductId
        && (part.VariantId != null ? line.Product.VariantId == part.VariantId : true);

    /// <summary>
    /// The supplements a line gets by default from <paramref name="choices" />.
    /// </summary>
    public static IReadOnlyList<LineSupplement> DefaultSupplements(IReadOnlyList<SupplementChoice> choices) =>
        choices.SelectMany(set => set.Options.Select(it => ToLine(set.Set, it.Option, it.Price, it.Option.Default)))
               .Where(it => it.Quantity > 0 || it.DefaultQuantity > 0)
               .ToList();

    /// <summary>
    /// A chosen option as a supplement on a line, its quantity kept within the option's limits.
    /// </summary>
    public static LineSupplement ToLine(SupplementSet set, SupplementOption option, decimal price, int quantity) =>
        new(option.Id, option.ProductId, option.VariantId, option.Name, option.Identifier,
            Math.Clamp(quantity, option.Min, option.Max), option.Default, option.Min, option.Max, price,
            set.Order, option.Order);

    /// <summary>
    /// The supplement sets of a product with the price of each option: its own price when it has
    /// one, otherwise the price of its product.
    /// </summary>
    public IReadOnlyList<SupplementChoice> SupplementChoices(CatalogProduct product)
    {
        return _catalog.SupplementSets(product.ProductId, product.VariantId)
                       .Select(set => new SupplementChoice(set,
                           set.Options.Select(option => new SupplementPrice(option,
                                   option.CustomPrice ?? OptionPrice(option)))
                              .ToList()))
                       .ToList();
    }

    /// <summary>
    /// When the option's product cannot be priced, the option costs zero.
    /// </summary>
    private decimal OptionPrice(SupplementOption option)
    {
        try
        {
            return _priceResolver.Resolve(PriceRequest(_catalog.GetProduct(option.ProductId, option.VariantId),
                forceOrdinal: false)).Price;
        }
        catch (InvalidOperationException)
        {
            return 0;
        }
    }

    /// <summary>
    /// Adds a return of a product at the unit price that was paid for it.
    /// </summary>
    public void AddReturn(CatalogProduct product, decimal quantity, decimal unitPricePaid, ReturnSource? source)
    {
        var price = new Kernel.Pricing.PriceResult
        {
            Price = unitPricePaid,
            OrdinalPrice = unitPricePaid,
            IsIntervalSalesPriceUsed = false,
            SalesPriceQuantity = null,
            IsBasedOnVariantPrice = false,
            SuggestedNetPrice = null,
        };
        // A return is fixed at the unit price paid by a net-price manual discount, so discounts
        // and price changes never touch it.
        ActiveLine = new BasketLine(product, price, quantity, isOrdinalPriceForced: true)
        {
            IsReturn = true, ManualDiscount = new LineDiscount(LineDiscountKind.NetPrice, unitPricePaid),
            ReturnOf = source,
        };
        _lines.Add(ActiveLine);
        Recalculate();
    }

    /// <summary>
    /// Adds the purchase of an instance from the customer, as a return line at the given price.
    /// </summary>
    public bool AddInstancePurchase(CatalogProduct product, LineInstance instance, decimal price)
    {
        if (_lines.Any(it => it.Instance?.Id == instance.Id))
            return false;
        var priceResult = new Kernel.Pricing.PriceResult
        {
            Price = price,
            OrdinalPrice = price,
            IsIntervalSalesPriceUsed = false,
            SalesPriceQuantity = null,
            IsBasedOnVariantPrice = false,
            SuggestedNetPrice = null,
        };
        ActiveLine = new BasketLine(product, priceResult, 1, isOrdinalPriceForced: true)
            {
                IsReturn = true, IsInstancePurchase = true,
                ManualDiscount = new LineDiscount(LineDiscountKind.NetPrice, price), Instance = instance,
            };
        _lines.Add(ActiveLine);
        Recalculate();
        return true;
    }

    /// <summary>
    /// Adds a gift card sold for the given amount.
    /// </summary>
    public void AddGiftCard(CatalogProduct product, GiftCardSale card, decimal amount)
    {
        var price = new Kernel.Pricing.PriceResult
        {
            Price = amount,
            OrdinalPrice = amount,
            IsIntervalSalesPriceUsed = false,
            SalesPriceQuantity = null,
            IsBasedOnVariantPrice = false,
            SuggestedNetPrice = null,
        };
        ActiveLine = new BasketLine(product, price, 1, isOrdinalPriceForced: false) { GiftCard = card };
        _lines.Add(ActiveLine);
        Recalculate();
    }

    /// <summary>
    /// Puts the lines of a sales order on the sale at the order's amounts; a negative quantity
    /// is a return. The order's customer becomes the sale's customer.
    /// </summary>
    public void AddSalesOrder(IReadOnlyList<(CatalogProduct product, decimal quantity, decimal salesPrice,
                                   decimal amount, SalesOrderSource source)>
        lines, CustomerInfo? customer)
    {
        foreach (var (product, orderQuantity, salesPrice, amount, source) in lines)
        {
            var absQuantity = Math.Abs(orderQuantity);
            var absAmount = Math.Abs(amount);
            var priceResult = new Kernel.Pricing.PriceResult
            {
                Price = salesPrice,
                OrdinalPrice = salesPrice,
                IsIntervalSalesPriceUsed = false,
                SalesPriceQuantity = null,
                IsBasedOnVariantPrice = false,
                SuggestedNetPrice = null,
            };
            // The order's amount is kept by recording the difference from the gross amount as an
            // amount discount. Amounts and quantities are made positive, and a negative quantity
            // makes the line a return.
            decimal grossAmount = Round(absQuantity * salesPrice);
            ActiveLine = new BasketLine(product, priceResult, absQuantity, isOrdinalPriceForced: false)
            {
                SalesOrder = source, IsReturn = orderQuantity < 0,
                // The difference between the gross amount and the order's amount is kept as a discount.
                ManualDiscount = new LineDiscount(LineDiscountKind.Amount, grossAmount - absAmount),
            };
            _lines.Add(ActiveLine);
        }

        if (customer != null)
            Customer = customer;
        Recalculate();
    }

    /// <summary>
    /// The sale in the shape sent when it is converted to another document.
    /// </summary>
    public string ConversionPayload()
    {
        return JsonSerializer.Serialize(new
        {
            saleId = SaleId,
            cashRegisterId = _identity.CashRegisterId,
            operatorUserId = _identity.OperatorUserId,
            operatorName = _identity.OperatorName,
            customer = Customer == null ? null : new { id = Customer.Id, name = Customer.Name },
            lines = _lines.Select(it => new
            {
                productId = it.Product.ProductId, variantId = it.Product.VariantId, name = it.DisplayName,
                quantity = it.IsReturn ? -it.Quantity : it.Quantity, unitPrice = it.Price.Price,
                amount = it.IsReturn ? -it.Amount : it.Amount, globalDiscountPart = it.GlobalDiscountPart,
                vatRate = it.VatRate ?? 0, salesAccountNumber = it.Product.Accounting.SalesAccountNumber,
                vatAccountNumber = it.Product.Accounting.VatAccountNumber,
                salesOrder = it.SalesOrder == null ? null : new { orderId = it.SalesOrder.OrderId, itemId = it.SalesOrder.ItemId },
            }),
            globalDiscount = GlobalDiscount,
            total = Totals.TotalWithDiscount,
        });
    }

    /// <summary>
    /// Puts an invoice on the sale to be paid. An invoice already on the sale, one with nothing
    /// to pay or one on a sale with a deposit is not added.
    /// </summary>
    /// <returns>Whether the invoice was put on the sale.</returns>
    public bool AddInvoice(InvoiceCharge charge, CustomerInfo? customer)
    {
        // An invoice is refused when it is already on the sale or has nothing to pay. Invoices and
        // a deposit cannot be on the same sale.
        if (_charges.Any(it => it.InvoiceId == charge.InvoiceId) || charge.AmountToPay == 0 || Deposit != null)
            return false;

        _charges.Add(charge);
        // A single invoice replaces a settlement on the whole debtor account, and settling the
        // account clears the single invoices, so only one of the two is ever on the sale.
        DebtorSettlement = null;
        if (customer != null)
            Customer = customer;
        Recalculate();
        return true;
    }

    /// <summary>
    /// Pays an amount on the customer's debtor account as a whole, in place of single invoices.
    /// </summary>
    public bool SettleDebtorAccount(decimal amount)
    {
        // Needs a saved customer with an ID and a positive amount, and cannot be combined with a
        // deposit.
        if (Customer?.Id == null || amount <= 0 || Deposit != null)
            return false;
        _charges.Clear();
        DebtorSettlement = amount;
        Recalculate();
        return true;
    }

    public void ClearDebtorSettlement()
    {
        DebtorSettlement = null;
        Recalculate();
    }

    /// <summary>
    /// Puts a fixed deposit on the customer's debtor account; not on a sale with invoices or a debtor settlement.
    /// </summary>
    public bool SetDeposit(decimal amount)
    {
        if (Customer == null || amount <= 0 || _charges.Count > 0 || DebtorSettlement != null)
            return false;
        Deposit = amount;
        Recalculate();
        return true;
    }

    public void ClearDeposit()
    {
        Deposit = null;
        Recalculate();
    }

    /// <summary>
    /// Changes the amount paid on an invoice.
    /// </summary>
    public void ChangeInvoiceAmount(InvoiceCharge charge, decimal amountToPay)
    {
        var index = _charges.IndexOf(charge);
        if (index < 0 || amountToPay == 0)
            return;
        _charges[index] = charge with { AmountToPay = amountToPay };
        Recalculate();
    }

    public void RemoveInvoice(InvoiceCharge charge)
    {
        _charges.Remove(charge);
        Recalculate();
    }

    /// <summary>
    /// Selects the active line.
    /// </summary>
    /// <param name="line">The line to select.</param>
    public void Select(BasketLine line)
    {
        ActiveLine = line;
        Changed?.Invoke();
    }

    /// <summary>
    /// Changes the quantity of <paramref name="line" />; zero or less removes the line.
    /// </summary>
    public void ChangeQuantity(BasketLine line, decimal quantity)
    {
        // Fixed lines are never changed. An instance line can only be removed, because its
        // quantity is always 1.
        if (line.IsFixed || line.Instance != null && quantity > 0)
            return;
        if (quantity <= 0)
        {
            Remove(line);
            return;
        }

        line.Quantity = quantity;
        Recalculate();
    }

    /// <summary>
    /// The smallest quantity a line can be split by: one, or 0.001 when the product allows fractional quantities.
    /// </summary>
    public static decimal MinQuantity(BasketLine line) => line.Product.IsFractionalQuantityAllowed ? 0.001m : 1;

    /// <summary>Whether <paramref name="line" /> can be split into two lines.</summary>
    public static bool CanSplit(BasketLine line) => !line.IsFixed && line.Instance == null
        && line.Quantity > MinQuantity(line);

    /// <summary>Splits <paramref name="newQuantity" /> off as a new line directly under the
    /// original; an amount discount is shared between the two lines.</summary>
    public bool Split(BasketLine line, decimal newQuantity)
    {
        var min = MinQuantity(line);
        // Both parts must keep at least the minimum quantity.
        if (!CanSplit(line)
            || newQuantity < min || line.Quantity - newQuantity < min || !_lines.Contains(line))
            return false;

        LineDiscount? keepD, newD;
        if (line.ManualDiscount is { Kind: LineDiscountKind.Amount } d)
        {
            // The new line gets the share of the amount discount that matches its quantity,
            // rounded. The original keeps the rest, so the two add up to the whole. For example,
            // 10 off across 3 units, splitting off 1, gives 3.33 and 6.67.
            var part = Math.Round(d.Value * newQuantity / line.Quantity, 2);
            keepD = d with { Value = d.Value - part };       // sum parts added to d.Value
            newD = d with { Value = part };
        }
        else
        {
            // A percent or net-price discount applies per unit, so both lines keep it unchanged.
            keepD = line.ManualDiscount;
            newD = line.ManualDiscount;
        }

        var split = new BasketLine(line.Product, line.Price, newQuantity, line.IsOrdinalPriceForced)
        {
            IsReturn = line.IsReturn,
            ClaimReason = line.ClaimReason,
            ReturnOf = line.ReturnOf,
            Supplements = line.Supplements,
            ManualDiscount = newD,
            ExcludedDiscountIds = line.ExcludedDiscountIds.ToList(),
            IncludedDiscountIds = line.IncludedDiscountIds.ToList(),
            Location = line.Location,
        };
        line.Quantity -= newQuantity;
        line.ManualDiscount = keepD;
        // The split line is placed directly below the original.
        _lines.Insert(_lines.IndexOf(line) + 1, split);
        ActiveLine = split;
        Recalculate();
        return true;
    }

    public void Remove(BasketLine line)
    {
        _lines.Remove(line);
        if (ActiveLine == line)
            ActiveLine = _lines.LastOrDefault();
        Recalculate();
    }

    /// <summary>
    /// Turns a sold line into a return or back. Fixed lines and instance purchases are not changed.
    /// </summary>
    public void ToggleReturn(BasketLine line)
    {
        if (line.IsFixed || line.IsInstancePurchase)
            return;
        line.IsReturn = !line.IsReturn;
        // Turning a line into a return or back drops its discount, claim reason and location,
        // because they only made sense in the line's old role.
        line.ManualDiscount = null;
        line.ClaimReason = null;
        line.Location = null;
        Recalculate();
    }

    /// <summary>
    /// Marks the line as a claim: a return with its reason.
    /// </summary>
    public void MarkClaim(BasketLine line, string reason)
    {
        if (line.IsFixed || line.IsInstancePurchase || string.IsNullOrWhiteSpace(reason))
            return;
        if (!line.IsReturn)
        {
            line.IsReturn = true;
            line.ManualDiscount = null;
            line.Location = null;
        }

        line.ClaimReason = reason.Trim();
        Recalculate();
    }

    /// <summary>
    /// Prices the line at the cost price of the variant or product, optionally marked up by a
    /// percentage, plus VAT.
    /// </summary>
    /// <returns>Whether the line was priced; false without a cost price.</returns>
    public bool UseCostPriceAsSalesPrice(BasketLine line, decimal markupPercent = 0)
    {
        // A VatRate that is null counts as zero. The marked-up cost is rounded before VAT is
        // added.
        if (line.IsFixed || line.IsReturn || (line.Product.VariantCostPrice ?? line.Product.ProductCostPrice) is not {} cost)
            return false;
        if (markupPercent > 0)
            cost = Math.Round(cost + cost * markupPercent / 100m, 2, MidpointRounding.AwayFromZero);
        var vatRate = line.Product.Accounting.VatRate ?? 0;
        var salesPriceWithVat = Math.Round(cost * (1 + vatRate / 100m), 2, MidpointRounding.AwayFromZero);
        line.ManualDiscount = new LineDiscount(LineDiscountKind.NetPrice, salesPriceWithVat);
        Recalculate();
        return true;
    }

    /// <summary>
    /// The sold lines without an exchange label, or only <paramref name="only" /> when given.
    /// </summary>
    public IReadOnlyList<BasketLine> LinesWithoutExchangeLabel(BasketLine? only = null) => _lines
        .Where(it => (only == null || it == only)
                     && !it.IsReturn
                     && it.GiftCard == null
                     && it.ExchangeLabels.Count == 0)
        .ToList();

    public void AttachExchangeLabels(IReadOnlyList<(BasketLine line, LineExchangeLabel label)> labels)
    {
        foreach (var (line, label) in labels)
            line.ExchangeLabels = line.ExchangeLabels.Append(label).ToArray();
        Recalculate();
    }

    /// <summary>
    /// Sets or clears the manual discount of a line; a net price only where the product allows price changes.
    /// </summary>
    public void SetLineDiscount(BasketLine line, LineDiscount? discount)
    {
        // A net price can only be set where the product allows price changes. Percent and amount
        // discounts are allowed on any line that is not fixed.
        if (line.IsFixed || discount?.Kind == LineDiscountKind.NetPrice && !line.Product.IsPriceChangeAllowed)
            return;
        line.ManualDiscount = discount;
        Recalculate();
    }

    /// <summary>
    /// Whether the customer on the sale must be invoiced instead of paying at the register.
    /// </summary>
    public bool CustomerMustBeInvoiced { get; private set; }

    public void SetCustomerMustBeInvoiced(int customerId, bool value)
    {
        // Ignored unless the customer is still the one on the sale, so a late answer about an
        // earlier customer does not apply.
        if (Customer?.Id != customerId || CustomerMustBeInvoiced == value)
            return;
        CustomerMustBeInvoiced = value;
        Changed?.Invoke();
    }

    public void SetCustomer(CustomerInfo? customer)
    {
        // A new customer starts out not needing an invoice until told otherwise.
        CustomerMustBeInvoiced = false;
        Customer = customer;
        Recalculate();
    }

    /// <summary>
    /// Sets how the customer gets the sale, or clears it.
    /// </summary>
    public void SetAcquisition(SaleAcquisition? acquisition)
    {
        Acquisition = acquisition;
        Recalculate();
    }

    /// <summary>
    /// Sets a global discount on the sale — a percentage or a fixed amount, null to remove it.
    /// </summary>
    public void SetGlobalDiscount(SaleGlobalDiscount? discount)
    {
        // A percentage must be between 0 and 100, not including either, or there must be a
        // positive fixed value. Anything else removes the global discount.
        GlobalDiscount = discount is { Percent: > 0 and < 100 } or { FixedValue: > 0 } ? discount : null;
        Recalculate();
    }

    /// <summary>
    /// Adds a payment of the given kind; a zero amount is ignored.
    /// </summary>
    public void AddPayment(PaymentKind kind, decimal amount, string displayName,
        string? paymentOptionSystemName = null, string? reference = null, Guid? externalId = null,
        string? terminalReceipt = null)
    {
        if (amount == 0)
            return;
        _payments.Add(new SalePayment(kind, amount, displayName, paymentOptionSystemName, reference, externalId,
            terminalReceipt));
        Recalculate();
    }

    /// <summary>
    /// The sale's number, reserved before a Vipps payment so that the sale keeps it.
    /// </summary>
    public string? ReservedNumber { get; private set; }

    public PendingVipps? Vipps { get; private set; }

    /// <summary>
    /// Vipps is not offered with invoice charges, with a local customer who has no ID, or once a
    /// store coupon or Vipps payment is already on the sale.
    /// </summary>
    public bool CanPayWithVipps => !IsEmpty && Vipps == null && AmountDue > 0 && !HasCharges
                                   && PaymentBlockedReason == null
                                   && (Customer == null || Customer.Id != null)
                                   && _payments.All(it => it.Kind != PaymentKind.RefundCouponIssued
                                                          && it.Kind != PaymentKind.Vipps);

    /// <summary>
    /// The sale's document as it would be with the amount due paid by Vipps, without entering
    /// the payment on the sale. Reserves the sale's number.
    /// </summary>
    public string VippsDocument(string displayName, string paymentOptionSystemName)
    {
        if (!CanPayWithVipps)
            throw new InvalidOperationException("The sale cannot be paid with Vipps");
        // The number is kept across calls and saved right away, so the sale keeps the number Vipps
        // saw even after a restart or another try.
        ReservedNumber ??= _identity.NextNumber().ToString(CultureInfo.InvariantCulture);
        SaveOpenSales();
        var pending = new SalePayment(PaymentKind.Vipps, AmountDue, displayName, paymentOptionSystemName);
        // The Vipps payment is only added so the document can be built, and the finally block
        // removes it again, so it is never saved or counted as a real payment.
        _payments.Add(pending);
        try
        {
            var now = _time.GetLocalNow();
            // With isCompleting set, the totals include completion effects such as rounding, so
            // the Vipps document matches what the completed sale will show.
            var totals = CalculateTotals(isCompleting: true);
            var soldIndex = SoldLines.Select((it, i) => (it, i)).ToDictionary(it => it.it, it => it.i);
            return SaleDocument(SaleId, ReservedNumber, now, totals, soldIndex, [], null);
        }
        finally
        {
            _payments.Remove(pending);
        }
    }

    /// <summary>
    /// Records that a Vipps payment has been started, so that it is found again after a restart.
    /// </summary>
    public void VippsStarted(int saperaSaleId, decimal amount, string displayName, string paymentOptionSystemName)
    {
        Vipps = new PendingVipps(saperaSaleId, amount, displayName, paymentOptionSystemName);
        SaveOpenSales();
        Changed?.Invoke();
    }

    public PendingCardPayment? CardPayment { get; private set; }

    /// <summary>
    /// Records that a card payment is sent to the terminal and returns the operation's ID.
    /// </summary>
    public string CardPaymentStarting(decimal amount, string displayName, string paymentOptionSystemName)
    {
        // Only one card payment can wait for the terminal at a time.
        if (CardPayment != null)
            throw new InvalidOperationException("A card payment waits for the terminal already");
        CardPayment = new PendingCardPayment(Guid.NewGuid().ToString("N"), amount, displayName,
            paymentOptionSystemName);
        SaveOpenSales();
        Changed?.Invoke();
        return CardPayment.OperationId;
    }

    /// <summary>
    /// The terminal approved the card payment; it enters the sale with the terminal's receipt.
    /// </summary>
    public void CardPaymentApproved(string displayName, string transactionId, string terminalReceipt)
    {
        var pending = CardPayment;
        // When the payment is no longer pending, for example already approved or ended, the call
        // does nothing.
        if (pending == null)
            return;
        CardPayment = null;
        AddPayment(PaymentKind.Card, pending.Amount, displayName, pending.PaymentOptionSystemName, transactionId,
            terminalReceipt: terminalReceipt);
        SaveOpenSales();
    }

    /// <summary>
    /// The card payment is over without entering the sale.
    /// </summary>
    public void CardPaymentEnded()
    {
        CardPayment = null;
        SaveOpenSales();
        Changed?.Invoke();
    }

    /// <summary>
    /// The Vipps payment went through and enters the sale, with the Sapera sale ID as its reference.
    /// </summary>
    public void VippsPaid()
    {
        var pending = Vipps;
        if (pending == null)
            return;
        Vipps = null;
        AddPayment(PaymentKind.Vipps, pending.Amount, pending.DisplayName, pending.PaymentOptionSystemName,
            pending.SaperaSaleId.ToString(CultureInfo.InvariantCulture));
        SaveOpenSales();
    }

    /// <summary>
    /// The Vipps payment is over without entering the sale.
    /// </summary>
    public void VippsEnded()
    {
        Vipps = null;
        SaveOpenSales();
        Changed?.Invoke();
    }

    public void RemovePayment(SalePayment payment)
    {
        _payments.Remove(payment);
        Recalculate();
    }

    /// <summary>
    /// Parks the sale under a number from 1 to 99, or the lowest free one when none is given.
    /// Returns the number, or <c>null</c> when the sale cannot be parked or the number is taken.
    /// </summary>
    public int? Park(int? position = null)
    {
        // Only an unpaid sale with no charges and no pending terminal or Vipps payment can be
        // parked.
        if (IsEmpty || _payments.Count > 0 || HasCharges || Vipps != null || CardPayment != null)
            return null;
        // Without a number, the lowest free number from 1 to 99 is used. First throws when all 99
        // are taken.
        var number = position ?? Enumerable.Range(1, 99).First(it => !_parked.ContainsKey(it));
        if (_parked.ContainsKey(number))
            return null;
        _parked[number] = new ParkedSale(_lines.ToArray(), GlobalDiscount, Customer, Acquisition, _time.GetLocalNow(), Notes, ResumedReservationId);
        ResetSale();
        return number;
    }

    /// <summary>
    /// Sends the sale to production: a production ticket is made and the sale is parked under
    /// the lowest free number, marked as in production. Returns the number and the ticket, or
    /// <c>null</c> when there is nothing to send.
    /// </summary>
    public (int number, IReadOnlyList<string> kitchenTicket)? MoveToProduction()
    {
        if (IsEmpty || _lines.Count == 0 || _payments.Count > 0 || HasCharges)
            return null;
        var now = _time.GetLocalNow();
        var number = Enumerable.Range(1, 99).First(it => !_parked.ContainsKey(it));
        // The ticket is made before parking, because Park resets the sale and the ticket needs the
        // lines.
        var ticket = ProductionSheet(number, now);
        if (Park(number) != number)
            return null;
        _parked[number] = _parked[number] with { InProduction = true };
        SaveOpenSales();
        return (number, ticket);
    }

    private List<string> ProductionSheet(int slot, DateTimeOffset at)
    {
        // The kitchen ticket is reused as the base, with its title and sale-number lines replaced
        // by the production title and the place.
        var lines = KitchenTicket("", at);
        lines[1] = "<b>" + Texts.L("PRODUKTION") + "<\\b>";
        lines[2] = Texts.LF("Plads {0} · {1:HH:mm}", slot, at);
        return lines;
    }

    /// <summary>
    /// Loads the sale parked under the number, or the one with the highest number when none is
    /// given. Returns <c>false</c> when the current sale is not empty or there is no such sale.
    /// </summary>
    public bool Fetch(int? position = null)
    {
        if (!IsEmpty || _parked.Count == 0)
            return false;
        // Without a number, the sale parked under the highest number is fetched.
        var number = position ?? _parked.Keys.Last();
        if (!_parked.Remove(number, out var parked))
            return false;
        _lines.AddRange(parked.Lines);
        GlobalDiscount = parked.GlobalDiscount;
        Customer = parked.Customer;
        Acquisition = parked.Acquisition;
        Notes = parked.Notes;
        ResumedReservationId = parked.ReservationId;
        ActiveLine = _lines.LastOrDefault();
        Recalculate();
        return true;
    }

    /// <summary>
    /// The Sapera ID of the reservation this sale was resumed from.
    /// </summary>
    public int? ResumedReservationId { get; private set; }

    /// <summary>
    /// Unpaid kinds are completed without a signature and do not mark instances as sold.
    /// </summary>
    public static bool IsUnpaidKind(string? kind) => kind == ReservationKind || kind == LendOutKind;

    /// <summary>
    /// Completes the sale as a reservation, without payment.
    /// </summary>
    public CompletedSale CompleteAsReservation()
    {
        if (IsEmpty || _lines.Count == 0 || _payments.Count > 0 || HasCharges
            || _lines.Any(it => it.GiftCard != null || it.SalesOrder != null))
            throw new InvalidOperationException(
                "A reservation needs lines and no payments, invoice payments, gift cards or sales orders");
        ConvertTo = ReservationKind;
        try
        {
            return CompleteCore();
        }
        finally
        {
            ConvertTo = null;
        }
    }

    /// <summary>
    /// Completes the sale as a loan to the customer, without payment.
    /// </summary>
    public CompletedSale CompleteAsLendOut()
    {
        if (IsEmpty || Customer == null || _lines.Count == 0 || _payments.Count > 0 || HasCharges
            || _lines.Any(it => it.GiftCard != null || it.SalesOrder != null))
            throw new InvalidOperationException(
                "A loan needs a customer, lines and no payments, invoice payments, gift cards or sales orders");
        ConvertTo = LendOutKind;
        try
        {
            return CompleteCore();
        }
        finally
        {
            ConvertTo = null;
        }
    }

    /// <summary>
    /// Puts a reservation back on an empty sale so that it can be paid, with its customer and
    /// lines at their amounts.
    /// </summary>
    /// <returns>Whether the reservation was put on the sale.</returns>
    public bool ResumeReservation(int saperaSaleId, CustomerInfo customer,
        IReadOnlyList<(CatalogProduct product, decimal quantity, decimal amount, LineInstance? instance)> lines)
    {
        // A reservation that is already parked cannot be resumed a second time.
        if (!IsEmpty || _parked.Values.Any(it => it.ReservationId == saperaSaleId))
            return false;
        Customer = customer;
        foreach (var (product, quantity, amount, instance) in lines)
        {
            var line = new BasketLine(product, _priceResolver.Resolve(PriceRequest(product, forceOrdinal: false)),
                quantity, isOrdinalPriceForced: false)
            {
                Instance = instance,
            };
            _lines.Add(line);
            // The amount is recalculated for each line so it can be compared with the
            // reservation's amount just below.
            Recalculate();
            // A line whose current amount differs from the reservation's gets the reservation's unit price.
            if (quantity != 0 && Math.Round(line.Amount, 2) != Math.Round(amount, 2) && product.IsPriceChangeAllowed)
                line.ManualDiscount = new LineDiscount(LineDiscountKind.NetPrice, Math.Round(amount / quantity, 2));
        }

        ResumedReservationId = saperaSaleId;
        ActiveLine = _lines.LastOrDefault();
        Recalculate();
        return true;
    }

    /// <summary>
    /// The document kind the sale is being completed as; null for an ordinary sale.
    /// </summary>
    public string? ConvertTo { get; private set; }

    /// <summary>
    /// Completes the sale as a document of the given kind, without payment; needs a customer.
    /// </summary>
    public CompletedSale CompleteAsDocument(string kind)
    {
        if (IsEmpty || Customer == null || _payments.Count > 0 || HasCharges)
            throw new InvalidOperationException("A document needs lines, a customer and no payments");
        ConvertTo = kind;
        try
        {
            return CompleteCore();
        }
        finally
        {
            ConvertTo = null;
        }
    }

    /// <summary>
    /// Completes the paid sale.
    /// </summary>
    public CompletedSale Complete()
    {
        if (!CanComplete)
            throw new InvalidOperationException("The sale is not paid");
        return CompleteCore();
    }

    /// <summary>
    /// Shared end of every completion path. The order matters: the number, time and totals are
    /// fixed first, the document is queued, and only then is the sale reset, so the queued document
    /// and receipt describe the sale as it was.
    /// </summary>
    private CompletedSale CompleteCore()
    {
        var saleId = SaleId;
        // A number reserved for a Vipps payment is reused so the completed sale carries the number
        // Vipps already saw; otherwise a new number is drawn from the device.
        var number = ReservedNumber ?? _identity.NextNumber().ToString(CultureInfo.InvariantCulture);
        var completedAt = _time.GetLocalNow();
        var totals = CalculateTotals(isCompleting: true);
        // Maps each sold line to its index in the totals, so the document carries each line's
        // share of the global discount.
        var soldIndex = SoldLines.Select((it, i) => (it, i)).ToDictionary(it => it.it, it => it.i);
        var receiptSale = Receipt(number, completedAt, totals);
        var receipt = ComposeReceipt(receiptSale, completedAt);
        // Reservations and loans are unpaid and get no signature; ordinary sales and other
        // document kinds are signed when signing is switched on.
        var signing = IsUnpaidKind(ConvertTo) ? null : Signing(completedAt, totals);
        // The document is built through a callback so that it can include the signed record, which
        // only exists once the outbox has chained this transaction to the previous signature.
        _outbox.Add("sales", saleId, completedAt, signing,
            signed => SaleDocument(saleId, number, completedAt, totals, soldIndex, receipt, signed));

        bool opensDrawer = _payments.Any(it => it.Kind == PaymentKind.Cash);
        var kitchenTicket = SoldLines.Any(it => it.Product.PrintsKitchenTicket) ? KitchenTicket(number, completedAt) : null;
        bool? printReceipt = PrintReceipt;
        // Only sales that really hand goods over mark their instances as sold, so a reserved or
        // lent instance can still be sold later.
        if (!IsUnpaidKind(ConvertTo))
            RememberSoldInstances();
        // This must stay the last step before returning, because the receipt, ticket and document
        // above all read the current lines, payments and customer.
        ResetSale();
        return new CompletedSale(saleId, number, receipt, opensDrawer, kitchenTicket, printReceipt);
    }

    /// <summary>
    /// The receipt, followed by a slip for each gift card, each store coupon and each terminal receipt.
    /// </summary>
    private List<string> ComposeReceipt(ReceiptSale receiptSale, DateTimeOffset completedAt)
    {
        var lines = new ReceiptComposer(_receiptLayout).Compose(receiptSale, completedAt).ToList();
        foreach (var sold in _lines.Where(it => it.GiftCard != null))
            lines.AddRange(new ReceiptComposer(_receiptLayout).ComposeGiftCard(receiptSale, sold.GiftCard!.Number,
                sold.GiftCard.TypeName, sold.Amount, completedAt));
        foreach (var coupon in _payments.Where(it => it.Kind == PaymentKind.RefundCouponIssued))
            lines.AddRange(new ReceiptComposer(_receiptLayout).ComposeRefundCoupon(receiptSale, coupon.Reference ?? "",
                -coupon.Amount, completedAt));
        foreach (var receipt in _payments.Where(it => it.TerminalReceipt != null))
        {
            lines.Add("{line}");
            // The terminal's receipt is split into lines, with carriage returns and trailing
            // newlines removed first.
            lines.AddRange(receipt.TerminalReceipt!.Replace("\r", "").TrimEnd('\n').Split('\n'));
            lines.Add("{cut}");
        }

        return lines;
    }

    private TransactionToSign? Signing(DateTimeOffset completedAt, SaleTotals totals)
    {
        if (!_settings.SignTransactions)
            return null;
        return new TransactionToSign(_signingKey.Signer, SignedSeries,
            (identifier, previous) => new Kernel.Signing.SignedTransactionData
            {
                PreviousSignature = previous, Identifier = identifier,
                TransactionType = Kernel.Signing.SignedTransactionTypes.ForSale(
                    SoldLines.Any(), ReturnLines.Any()),
                TransactionDateForSignature = completedAt.LocalDateTime,
                UserId = _identity.OperatorUserId ?? 0, Amount = totals.Total,
                AmountWithoutVat = totals.TotalWithoutVat, CashRegisterId = _identity.CashRegisterId ?? 0,
                CompanyIdentifier = _settings.CompanyIdentifier ?? "",
            });
    }

    /// <summary>
    /// The sale as the document sent to Sapera, with its receipt and signature.
    /// </summary>
    private string SaleDocument(Guid saleId, string number, DateTimeOffset completedAt, SaleTotals totals,
        Dictionary<BasketLine, int> soldIndex, List<string> receipt, SignedRecord? signed)
    {
        return JsonSerializer.Serialize(new
        {
            saleId, number, cashRegisterId = _identity.CashRegisterId, userId = _identity.OperatorUserId,
            userName = _identity.OperatorName,
            transactionDate = completedAt,
            lines = _lines.Select(it => new
            {
                productId = it.Product.ProductId, variantId = it.Product.VariantId, isReturn = it.IsReturn,
                quantity = it.Quantity, unitPrice = it.UnitPrice, amount = it.Amount,
                discount = it.ManualDiscount,
                intervalPriceUsed = it.Price.IsIntervalSalesPriceUsed,
                suggestedNetPrice = it.Price.SuggestedNetPrice?.Amount,
                giftCard = it.GiftCard == null ? null : new { cardId = it.GiftCard.CardId, number = it.GiftCard.Number },
                salesOrder = it.SalesOrder == null ? null : new { orderId = it.SalesOrder.OrderId, itemId = it.SalesOrder.ItemId },
                vatRate = it.VatRate ?? 0, salesAccountNumber = it.Product.Accounting.SalesAccountNumber,
                vatAccountNumber = it.Product.Accounting.VatAccountNumber,
                globalDiscountPart = it.IsReturn ? 0 : totals.Items[soldIndex[it]].GlobalDiscountPart,
                returnOf = it.ReturnOf,
                supplements = it.Supplements.Count == 0 ? null : it.Supplements,
                groupingSources = it.GroupingSources.Count == 0 ? null : it.GroupingSources,
                exchangeLabels = it.ExchangeLabels.Count == 0 ? null : it.ExchangeLabels.Select(label => label.Id).ToList(),
                saperaInstanceId = it.Instance?.Id, isInstancePurchase = it.IsInstancePurchase,
                instanceText = it.Instance != null ? it.DisplayName : null,
                claimReason = it.ClaimReason, limitExceeded = it.IsLimitExceeded,
                location = it.Location == null ? null
                    : new { id = it.Location.Id, name = it.Location.Name, organizationalUnitId = it.Location.OrganizationalUnitId },
            }),
            globalDiscount = GlobalDiscount,
            giftCardIds = _lines.Where(it => it.GiftCard != null).Select(it => it.GiftCard!.CardId).ToList(),
            invoiceOrderIds = SalesOrders.Select(it => it.OrderId).ToList(),
            invoices = _charges.Select(it => new
            {
                isSerial = 1, invoiceId = it.InvoiceId, number = it.Number,
                totalAmount = it.TotalAmount, remainingAmount = it.RemainingAmount, amountToPay = it.AmountToPay,
            }).ToList(),
            total = totals.TotalWithDiscount + ChargesTotal,
            debtorSettlement = DebtorSettlement,
            deposit = Deposit,
            customer = Customer == null ? null : new { id = Customer.Id, localId = Customer.LocalId },
            acquisition = Acquisition,
            emailInvoiceTo = EmailInvoiceTo,
            note = Notes?.Note,
            internalNote = Notes?.InternalNote,
            convertTo = ConvertTo,
            replacesReservationId = ResumedReservationId,
            payments = _payments,
            roundingPayment = totals.RoundingPayment,
            cashBack = totals.CashBack,
            totalWithDiscount = totals.TotalWithDiscount,
            receiptLines = receipt,
            signature = signed == null ? null : new { data = signed.Data, signedHash = signed.Signature, certificateThumbprint = _signingKey.CertificateThumbprint },
        });
    }

    /// <summary>
    /// The kitchen ticket: a header with the sale's number and time, the acquisition and the
    /// customer, then each sold line with its changed supplements.
    /// </summary>
    private List<string> KitchenTicket(string number, DateTimeOffset completedAt)
    {
        var kitchen = new List<string>
        {
            "<c>",
            "<b>" + Texts.L("KØKKEN") + "<\\b>",
            Texts.LF("Salg {0} · {1:HH:mm}", number, completedAt),
        };
        if (Acquisition is { } acquisition)
            kitchen.Add("<b>" + acquisition.Text + "<\\b>");
        if (Customer is { } customer)
            kitchen.Add(customer.Name);
        kitchen.Add("<\\c>");
        kitchen.Add("{line}");
        foreach (var sold in SoldLines)
        {
            kitchen.Add($"<b>{sold.Quantity:0.##} × {sold.DisplayName}<\\b>");
            foreach (var supplement in sold.Supplements.Where(it => it.IsChanged)
                         .OrderBy(it => it.Quantity == 0).ThenBy(it => it.SetOrder).ThenBy(it => it.Order))
                kitchen.Add(supplement.Quantity == 0 ? "   - " + supplement.Name
                    : "   + " + supplement.Name + (supplement.Quantity > 1 ? $" × {supplement.Quantity}" : ""));
        }

        kitchen.Add("{line}");
        kitchen.Add("{cut}");
        return kitchen;
    }

    /// <summary>
    /// The sale as the receipt composer prints it.
    /// </summary>
    private ReceiptSale Receipt(string number, DateTimeOffset completedAt, SaleTotals totals) => new()
        {
            Number = number, CompletedAt = completedAt, Operator = _identity.OperatorName ?? "",
            CustomerName = Customer?.Name,
            CustomerAddress = Customer == null ? null
                : string.Join(",", new[] { Customer.Address, Customer.PostalCode, Customer.City }
                    .Where(it => !string.IsNullOrWhiteSpace(it))),
            LoyaltyPoints = Customer == null || EstimatedLoyaltyPoints is not { } points
                ? null : new ReceiptLoyalty(Customer.LoyaltyPoints ?? 0, points),
            PublicNote = Notes?.Note,
            Items = SoldLines.Select(ReceiptItem).ToList(),
            ReturnItems = ReturnLines.Select(ReceiptItem).ToList(),
            Total = totals.Total, TotalWithDiscount = totals.TotalWithDiscount,
            Invoices = _charges.Select(it => new ReceiptInvoice(it.Number, it.AmountToPay, it.TotalAmount)).ToList(),
            DebtorSettlement = DebtorSettlement, Deposit = Deposit,
            Vat = VatAmount, VatRate = SingleVatRate(),
            Payments = _payments.Select(it => new ReceiptPayment(it.DisplayName, it.Amount)).ToList(),
            Rounding = totals.RoundingPayment, CashBack = totals.CashBack,
        };

    private static ReceiptItem ReceiptItem(BasketLine line) => new(line.Product.Identifier, line.DisplayName,
        line.Quantity, line.UnitPrice, line.Amount,
        line.Supplements.Where(it => it.IsChanged).OrderBy(it => it.SetOrder).ThenBy(it => it.Order).Select(it =>
                new ReceiptSupplement(it.Name, it.Quantity, it.MaxQuantity > 1,
                    Math.Max(0, it.Quantity - it.DefaultQuantity) * it.UnitPrice * line.Quantity))
            .ToList());

    /// <summary>
    /// Saves the open sale and the parked sales, so that they are restored after a restart.
    /// </summary>
    private void SaveOpenSales()
    {
        // When there is no open content, null is saved, but parked sales are always saved with it.
        _openSales.Save(
            !IsEmpty || _payments.Count > 0 || CardPayment != null
                ? new StoredSale(SaleId, _lines.Select(OpenSales.Store).ToList(), _payments.ToList(),
                    GlobalDiscount, Customer, _charges.ToList(), Acquisition, null, Notes, ResumedReservationId,
                    DebtorSettlement, Deposit, false, ReservedNumber, Vipps, CardPayment)
                : null,
            _parked);
    }

    /// <summary>
    /// Restores the open sale and the parked sales saved before.
    /// </summary>
    private void RestoreOpenSales()
    {
        var (sale, orderLines, parked) = _openSales.Load();
        if (sale != null)
        {
            SaleId = sale.SaleId;
            _lines.AddRange(orderLines);
            _payments.AddRange(sale.Payments);
            _charges.AddRange(sale.Charges ?? []);
            DebtorSettlement = sale.DebtorSettlement;
            Deposit = sale.Deposit;
            GlobalDiscount = sale.GlobalDiscount;
            Customer = sale.Customer;
            Acquisition = sale.Acquisition;
            Notes = sale.Notes;
            ResumedReservationId = sale.ReservationId;
            ReservedNumber = sale.ReservedNumber;
            Vipps = sale.Vipps;
            CardPayment = sale.CardPayment;
            ActiveLine = _lines.LastOrDefault();
        }

        foreach (var (number, held) in parked)
            _parked[number] = held;
        Recalculate();
    }

    /// <summary>
    /// Drops the open sale.
    /// </summary>
    public void Clear()
    {
        ResetSale();
    }

    private void ResetSale()
    {
        PrintReceipt = null;
        EmailInvoiceTo = null;
        Notes = null;
        _lines.Clear();
        _payments.Clear();
        _charges.Clear();
        DebtorSettlement = null;
        Deposit = null;
        SaleId = Guid.NewGuid();
        GlobalDiscount = null;
        CustomerMustBeInvoiced = false;
        Customer = null;
        Acquisition = null;
        ResumedReservationId = null;
        ReservedNumber = null;
        Vipps = null;
        CardPayment = null;
        ActiveLine = null;
        Recalculate();
    }

    private Kernel.Pricing.PriceRequest PriceRequest(CatalogProduct product, bool forceOrdinal)
    {
        var productPriceInfo = Kernel.Pricing.SalesPriceInfoFactory.FromProductPriceValue(product.PriceValue);
        return new Kernel.Pricing.PriceRequest
        {
            ProductPriceInfo = productPriceInfo,
            ProductSalesPrice = productPriceInfo.SalesPrice,
            ProductCostPrice = product.ProductCostPrice,
            VariantCostPrice = product.VariantCostPrice,
            Customer = Customer == null ? null : new Kernel.Pricing.PriceCustomer { UseCostPrices = Customer.UseCostPrices },
            VatRate = product.Accounting.VatRate,
            OriginalVatRate = product.Accounting.OriginalVatRate,
            IsSoldWithoutVatByDefault = product.Accounting.IsSoldWithoutVat,
            ForceOrdinalPrice = forceOrdinal,
            RoundingMode = _settings.RoundingMode,
        };
    }

    /// <summary>
    /// Reloads discounts, loyalty setup and receipt layout when the catalogue has changed.
    /// </summary>
    private void ReloadIfCatalogChanged()
    {
        if (_catalogVersion == _catalogState.Version)
            return;
        _catalogVersion = _catalogState.Version;
        _discounts = _catalog.LoadDiscounts();
        _loyalty = _catalog.LoadLoyalty();
        // Customer groups are cleared from the cache when the catalogue changes, because they may
        // have changed.
        _customerGroups = (null, new HashSet<int>());
        _receiptLayout = ReceiptLayout.From(_catalog.LoadSettings("PosReceiptPrinter"));
    }

    private IReadOnlySet<int> CustomerGroups()
    {
        if (Customer?.Id is not {} id)
            return new HashSet<int>();
        // Groups are cached for one customer ID and loaded again when the customer changes.
        if (_customerGroups.CustomerId != id)
            _customerGroups = (id, _catalog.CustomerGroups(id));
        return _customerGroups.Groups;
    }

    /// <summary>
    /// The discounts applied, available or excluded on the sold lines without a manual discount,
    /// ordered by the discount's order and name.
    /// </summary>
    public IReadOnlyList<SaleDiscountChoice> DiscountChoices()
    {
        var definitions = _discounts.ToDictionary(it => it.Id);
        return SoldLines.Where(it => it.ManualDiscount == null)
                        .SelectMany(line => line.AppliedDiscountIds.Concat(line.AvailableDiscountIds)
                                                .Concat(line.ExcludedDiscountIds))
                        .Distinct()
                        .Where(definitions.ContainsKey)
                        .Select(id => new SaleDiscountChoice(id, definitions[id].DisplayName,
                            definitions[id].IsManual,
                            SoldLines.Any(it => it.ManualDiscount == null
                                                && it.AppliedDiscountIds.Contains(id))))
                        .OrderBy(it => definitions[it.Id].Order)
                        .ThenBy(it => it.Name, StringComparer.CurrentCulture)
                        .ToList();
    }

    /// <summary>
    /// Switches a discount off on the lines it applies to, or on for the lines it is available
    /// to when it applies to none. A manual discount is included or left out, an automatic one
    /// excluded or allowed again.
    /// </summary>
    public void ToggleDiscount(int discountId)
    {
        var lines = SoldLines.Where(it => it.ManualDiscount == null).ToList();
        bool isManual = _discounts.FirstOrDefault(it => it.Id == discountId)?.IsManual ?? false;
        var applying = lines.Where(it => it.AppliedDiscountIds.Contains(discountId)).ToList();
        // When the discount applies anywhere, it is switched off there. Otherwise it is switched
        // on wherever it is available or was excluded.
        if (applying.Count > 0)
        {
            foreach (var line in applying)
                if (isManual)
                    line.IncludedDiscountIds.Remove(discountId);
                else if (!line.ExcludedDiscountIds.Contains(discountId))
                    line.ExcludedDiscountIds.Add(discountId);
        }
        else
        {
            foreach (var line in lines.Where(it => it.AvailableDiscountIds.Contains(discountId)
                                                   || it.ExcludedDiscountIds.Contains(discountId)))
                if (isManual)
                {
                    if (!line.IncludedDiscountIds.Contains(discountId))
                        line.IncludedDiscountIds.Add(discountId);
                }
                else
                    line.ExcludedDiscountIds.Remove(discountId);
        }

        Recalculate();
    }

    /// <summary>
    /// Prices every line, applies the discounts, computes the totals and the estimated loyalty
    /// points, then saves the open sale.
    /// </summary>
    private void Recalculate()
    {
        ReloadIfCatalogChanged();
        // A pending location question is dropped when its line has been removed or turned into a
        // return.
        if (LocationQuestion?.line is { } asked && (!_lines.Contains(asked) || asked.IsReturn))
            LocationQuestion = null;
        foreach (var line in _lines)
            line.GrossAmount = Round(line.Quantity * line.UnitPrice);
        var sold = SoldLines.ToList();
        // The discount engine gets only sold lines, and its results are matched to them by index,
        // so results[i] always belongs to sold[i].
        var results = sold.Count == 0
            ? (IReadOnlyList<Kernel.Discounts.DiscountLineResult>)Array.Empty<Kernel.Discounts.DiscountLineResult>()
            : _discountEngine.Calculate(new Kernel.Discounts.DiscountBasket
                {
                    CalculationDate = _time.GetLocalNow(),
                    Customer = Customer == null ? null
                        : new Kernel.Discounts.DiscountCustomer
                        {
                            ActorId = Customer.Id, ActorGroupIds = CustomerGroups().ToArray(),
                            DebtorCategorySystemName = Customer.DebtorCategory,
                        },
                    Lines = sold.Select(it => new Kernel.Discounts.DiscountBasketLine
                    {
                        ProductId = it.Product.ProductId, VariantId = it.Product.VariantId,
                        Quantity = it.Quantity, Amount = Round(it.Quantity * DiscountBasePrice(it)),
                        IsIntervalPrice = it.Price.IsIntervalSalesPriceUsed,
                        ExcludedAutomaticDiscountIds = it.ExcludedDiscountIds.ToArray(),
                        IncludedManualDiscountIds = it.IncludedDiscountIds.ToArray(), Facts = it.Product.DiscountFacts,
                    }).ToList(),
                },
                new Kernel.Discounts.DiscountSettings
                    { Discounts = _discounts, Limits = Array.Empty<Kernel.Discounts.DiscountAmount>() });
        var discountNames = _discounts.ToDictionary(it => it.Id, it => it.DisplayName);
        for (var i = 0; i < sold.Count; i++)
        {
            var line = sold[i];
            line.AvailableDiscountIds = results[i].AvailableDiscountIds;
            // A manual discount replaces all automatic discounts on the line. Its available
            // discounts are still kept so the line can offer them later.
            if (line.ManualDiscount is { } manual)
            {
                line.Amount = ManualAmount(line, manual);
                line.AppliedDiscounts = Array.Empty<string>();
                line.AppliedDiscountIds = Array.Empty<int>();
            }
            else
            {
                decimal amount = results[i].CalculatedAmount;
                // A line with a maximum price never costs more than that price for its quantity.
                if (line.Price.SuggestedNetPrice is { BehaviorKind: Kernel.Pricing.SuggestedNetPriceBehaviorKind.AppliedIfLowerThanNetPriceAfterAutomaticDiscounts } maximum)
                    amount = Math.Min(amount, Round(line.Quantity * maximum.Amount));
                line.Amount = amount;
                line.AppliedDiscountIds = results[i].AppliedDiscountIds;
                line.AppliedDiscounts = results[i].AppliedDiscountIds
                    .Select(it => discountNames.GetValueOrDefault(it, $"#{it}")).ToList();
            }
        }

        // Returns are credited at their gross amount, a sales order's at the order's amount: no
        // automatic discount and no share of the global discount.
        foreach (var line in ReturnLines)
        {
            line.Amount = line is { SalesOrder: not null, ManualDiscount: { } order } ? ManualAmount(line, order) : line.GrossAmount;
            line.AppliedDiscounts = Array.Empty<string>();
            line.GlobalDiscountPart = 0;
        }

        // The totals work out how the global discount is split, and that split is then written
        // back onto the sold lines by the same index.
        Totals = CalculateTotals(isCompleting: false);
        for (var i = 0; i < sold.Count; i++)
            sold[i].GlobalDiscountPart = Totals.Items[i].GlobalDiscountPart;
        // Points are only estimated when there is a customer and loyalty programs exist; otherwise
        // the value is null.
        EstimatedLoyaltyPoints = Customer is null || !_loyalty.HasPrograms
            ? null
            : _loyalty.EstimatePoints(CustomerGroups(), Customer.DebtorCategory,
                sold.Select(it => new LoyaltyLine(it.Product.ProductId, it.Product.DiscountFacts.ProductCategoryId,
                    it.Product.DiscountFacts.SearchTagIds, it.Quantity, it.Amount)).ToList(),
                _time.GetLocalNow());
        // Saved after every recalculation so that the open sale survives a restart.
        SaveOpenSales();
        Changed?.Invoke();
    }

    /// <summary>
    /// The amount of a line with a manual discount: a net price per unit, a percentage off or an
    /// amount off the gross amount; never below zero.
    /// </summary>
    private decimal ManualAmount(BasketLine line, LineDiscount discount) => Math.Max(0, discount.Kind switch
        {
            LineDiscountKind.NetPrice => Round(line.Quantity * discount.Value),
            LineDiscountKind.Percent => Round(line.GrossAmount * (100 - discount.Value) / 100),
            LineDiscountKind.Amount => line.GrossAmount - discount.Value,
            _ => line.GrossAmount,
        });

    private decimal Round(decimal value) => MoneyRounding.Round(value, _settings.RoundingMode);

    /// <summary>
    /// Per line, the amount without VAT and the cost, both negative for returns.
    /// </summary>
    public IReadOnlyList<ProfitLine> ProfitSummary() => _lines
        .Select(it =>
        {
            // For sold lines the global discount share is taken off, and returns count as
            // negative.
            decimal amount = it.IsReturn ? -it.Amount : it.Amount - it.GlobalDiscountPart;
            decimal net = amount - (it.IsReturn ? -Vat(it, it.Amount) : Vat(it, amount));
            decimal? cost = (it.Product.VariantCostPrice ?? it.Product.ProductCostPrice) is { } purchaseCost
                ? Round(purchaseCost * it.Quantity) * (it.IsReturn ? -1 : 1)
                : null;
            return new ProfitLine(it.DisplayName, it.Quantity, net, cost);
        })
        .ToList();

    /// <summary>
    /// Finds the VAT that is already inside an amount. For example, 125 at 25 percent gives 125 /
    /// 125 * 25, which is 25.
    /// </summary>
    private decimal Vat(BasketLine line, decimal amount)
    {
        if (line.VatRate is not {} vat || vat == 0)
            return 0;
        return Round(amount / (100 + vat) * vat);
    }

    /// <summary>
    /// The VAT rate of the sale when all lines with VAT share one rate; otherwise null.
    /// </summary>
    private decimal? SingleVatRate()
    {
        // Lines without VAT are left out. For example, a sale with lines at 25 percent and 0
        // percent still reports a single rate of 25.
        var rates = _lines.Select(it => it.VatRate ?? 0).Where(it => it != 0).Distinct().ToList();
        return rates.Count == 1 ? rates[0] : null;
    }

    /// <summary>
    /// The unit price discounts are computed from: with a suggested minimum price the lower of
    /// the price and the suggested amount, plus supplements; otherwise the line's unit price.
    /// </summary>
    private static decimal DiscountBasePrice(BasketLine line) =>
        line.Price.SuggestedNetPrice is { BehaviorKind: Kernel.Pricing.SuggestedNetPriceBehaviorKind.UsedAsAutomaticDiscountsBase } minimum
            ? Math.Min(line.Price.Price, minimum.Amount) + line.SupplementsPrice
            : line.UnitPrice;

    private SaleTotals CalculateTotals(bool isCompleting)
        => _totalsCalculator.Calculate(new SaleTotalsInput
        {
            Items = SoldLines.Select(it => new TotalsLine(it.Amount, it.VatRate)).ToList(), ReturnItems = ReturnLines.Select(it => new TotalsLine(it.Amount, it.VatRate)).ToList(), GlobalDiscount = GlobalDiscount, ChargesIncludedInBalance = ChargesTotal,
            Payments = _payments.Select(it => new TotalsPayment(it.Amount, it.Kind == PaymentKind.Cash, false)).ToList(),
            MinimumCashAmount = _settings.MinimumCashAmount, RoundingMode = _settings.RoundingMode, IsCompleting = isCompleting,
        });

    /// <summary>
    /// Whether a receipt is wanted at the end of the sale; null when not decided.
    /// </summary>
    public bool? PrintReceipt { get; set; }

    /// <summary>
    /// The e-mail address the invoice for the sale is sent to.
    /// </summary>
    public string? EmailInvoiceTo { get; set; }

    /// <summary>
    /// Notes on the sale: a note shown to the customer and an internal note.
    /// </summary>
    public SaleNotes? Notes { get; private set; }

    /// <summary>Sets or clears the notes on the sale; empty notes are dropped.</summary>
    public void SetNotes(string? note, string? internalNote)
    {
        var publicNote = string.IsNullOrWhiteSpace(note) ? null : note.Trim();
        var shopNote = string.IsNullOrWhiteSpace(internalNote) ? null : internalNote.Trim();
        Notes = publicNote == null && shopNote == null ? null : new SaleNotes(publicNote, shopNote);
        Recalculate();
    }

    /// <summary>
    /// A completed sale: its ID, number and receipt, whether the cash drawer opens, the kitchen
    /// ticket if any and whether a receipt is wanted.
    /// </summary>
    public sealed record CompletedSale(Guid Id, string Number, IReadOnlyList<string> Receipt, bool OpensDrawer,
        IReadOnlyList<string>? KitchenTicket = null, bool? PrintReceipt = null);
}
