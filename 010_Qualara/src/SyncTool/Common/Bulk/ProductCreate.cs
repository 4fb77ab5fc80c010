using Qualara.Inventory.Web.ServiceClients;

namespace Qualara.SyncTool.Common.Bulk;

/// <summary>The bits of a create batch's prices that don't depend on what the writer types: the right-hand rule can run before the grid
/// exists (at preview) and again over a client edit. <c>VariantCosts</c> (stock, cost) per variant; a variant with neither is costed from
/// its product's cost.</summary>
public sealed record PriceFacts(decimal? VatRate, InventorySoldCountsSnapshot SoldCounts, IReadOnlyDictionary<int, decimal> PricesByType,
    IReadOnlyDictionary<int, (decimal? Stock, decimal? Cost)> VariantCosts);

/// <param name="AttributeId">For an <see cref="CreateFieldKind.Number"/>: the attribute whose unit the grid shows after the number - the
/// average package weight on the GLS line's weight, filled onto a product as it's added so producing a shipment needs no variant.</param>
public sealed record CreateField(string Key, CreateFieldKind Kind, int? AttributeId = null);

/// <summary>One product column. MUST appear in <c>product_bulk_add_insert</c>: extra reported columns are read as the upload's shape and
/// make an entered row's shape mismatch its siblings' - use a <c>CreateFields</c> entry instead for anything shown only on the way in.</summary>
public sealed class CreateColumn
{
    public string Key { get; set; } = string.Empty;
    public bool Visible { get; set; }
    public string? Default { get; set; }
    public bool Locked { get; set; }
    public bool ReadOnly { get; set; }
    /// <summary>A cell expecting an entered value - editable, and with something to type into (a dropdown or free text).</summary>
    public bool IsTyped => Visible && !Locked && !ReadOnly;
}

/// <summary>The create dialogue's columns: an order and an on/off, one per bulk's shape - entered, like every other column's.</summary>
public sealed class CreateLayout
{
    public List<CreateColumn> Columns { get; set; } = [];

    /// <summary>
    /// When keys repeat, the first match wins, both here and in SetShown.
    /// </summary>
    public CreateColumn? Column(string key) => Columns.FirstOrDefault(it => it.Key == key);

    public IEnumerable<CreateColumn> VisibleColumns => Columns.Where(it => it.Visible);

    /// <summary>The shown columns first, in order, the rest after: a move within them is one step and lands where seen.</summary>
    public void ShownFirst()
    {
        // The ordering is stable: shown columns keep their relative order, and so do hidden ones.
        var ordered = Columns.Where(it => it.Visible).Concat(Columns.Where(it => !it.Visible)).ToList();
        Columns.Clear();
        Columns.AddRange(ordered);
    }

    public void MoveShown(string key, int by)
    {
        // Regrouping first puts every shown column in one block at the front, so moving by one
        // always swaps with the next shown column and never with a hidden one lying between.
        ShownFirst();
        var at = Columns.FindIndex(it => it.Key == key);
        var count = Columns.Count(it => it.Visible);
        // The range check runs after ShownFirst, so indexes below the visible count are exactly
        // the shown columns. A move that would leave that block, or a hidden or unknown key, does
        // nothing. With three shown columns, moving the one at index 2 by +1 is refused.
        if (at < 0 || !Columns[at].Visible || at + by < 0 || at + by >= count) return;
        var column = Columns[at];
        Columns.RemoveAt(at);
        Columns.Insert(at + by, column);
    }

    /// <summary>Onto the slot a column was dropped on: the attributes strip hands each new column the width it was named with, so
    /// where one lands in it is the grid's to decide.</summary>
    public void MoveShownTo(string key, string targetKey)
    {
        ShownFirst();
        var from = Columns.FindIndex(it => it.Key == key);
        var to = Columns.FindIndex(it => it.Key == targetKey);
        // Removing before inserting at the target's old index puts the column after the target
        // when moving down and before it when moving up. Dragging index 1 onto index 3 leaves it
        // at index 3, with the old target now at index 2.
        if (from < 0 || to < 0 || from == to || !Columns[from].Visible || !Columns[to].Visible) return;
        var column = Columns[from];
        Columns.RemoveAt(from);
        Columns.Insert(to, column);
    }

    public void SetShown(string key, bool visible)
    {
        var column = Column(key);
        // An unknown key is ignored. Visibility changes without reordering; the next move calls
        // ShownFirst, which regroups the columns.
        if (column is not null) column.Visible = visible;
    }
}

/// <summary>An image chosen from folder scanning: the value a dropped file becomes. Menu and attachment picks carry their <c>ImageEntry</c>
/// id (set where SUBREC.Photos exists as strings); scanning's pick lands in an id-less column, so it's copied at publish.</summary>
public sealed record CreateImage(string FileName, string Path, string MediaType);

/// <summary>One row of the create dialogue: the values a row shows, the images picked for it, and what saving it returned. A
/// row is one at a time - one type's bulk - and keeps its values when the next type's bulk takes its place.</summary>
public sealed class ProductCreateRow
{
    public Dictionary<string, string> Values { get; } = new();

    /// <summary>The images picked for the row; the first is stored as the product's main image.</summary>
    public List<CreateImage> Images { get; } = new();

    public string? Result { get; set; }
    public bool Failed { get; set; }
    public int? ProductId { get; set; }

    /// <summary>
    /// A row counts as done only once it has a product id; Failed and Result alone do not make it
    /// done.
    /// </summary>
    public bool IsDone => ProductId is not null;

    public string? Value(string key) => Values.GetValueOrDefault(key);

    /// <summary>Make <paramref name="image"/> the row's first (main) image.</summary>
    public void MakePrimary(CreateImage image)
    {
        // Insertion happens only if Remove found the image, so an image not already in the row is
        // never added this way. Equality is by record value, so only the first equal entry moves.
        if (Images.Remove(image)) Images.Insert(0, image);
    }
}

/// <param name="CostCurrencyFactor">Applied looking AT the order currency, not copied from the currency dropdown: NULL means the journal
/// says 1, which is DKK-on-DKK - the copy's 1 lands but compares unequal to NULL, so an unchanged save kept writing 1.</param>
public sealed record CreateRules(IReadOnlyCollection<int> CategoryIds, decimal? MarkupPercent, int? ManufacturerActorId = null,
    bool ManufacturerIsMainSupplier = false, int? SearchTagId = null, int? StockJournalId = null, decimal? MarginPercent = null,
    bool CreateDisabled = false, decimal? RoundNetTo = null, decimal? RoundGrossTo = null, decimal? CostCurrencyFactor = null)
{
    /// <summary>The markup/margin pair counts as <b>one</b> rule: from the price or from the cost, and any other left null. Either
    /// alone is a rule; neither is not.</summary>
    public bool HasPriceRule => MarkupPercent is not null || MarginPercent is not null;

    /// <summary>A line's typed markup overrides either top-box value: it's how one product in a bulk of many can carry its own
    /// markup (its cost typed, the rest left blank and priced by the rule). Blank leaves both boxes' values as they are.</summary>
    public CreateRules ForLine(decimal? typedMarkup) => typedMarkup is null || !HasPriceRule ? this
        : this with { MarkupPercent = typedMarkup.Value, MarginPercent = null };

    /// <summary>A typed cost; a left-null one lands the tool's.</summary>
    public decimal? PriceFrom(decimal cost, decimal? vatRate) =>
        ProductCreation.PriceFromRule(cost, MarkupPercent, MarginPercent, vatRate, RoundNetTo, RoundGrossTo);

    /// <summary>A typed price; a left-null one lands the tool's.</summary>
    public decimal? CostFrom(decimal priceInclVat, decimal? vatRate) =>
        ProductCreation.CostFromRule(priceInclVat, MarkupPercent, MarginPercent, vatRate);

    /// <summary>The journal's order currency, read from the tool's own prices and applied two ways on whole products.</summary>
    public decimal ToDkk(decimal amount) => CostCurrencyFactor is { } f ? Math.Round(amount * f, 2, MidpointRounding.AwayFromZero) : amount;
    /// <summary>
    /// A zero factor is skipped along with null, so the amount comes back unchanged rather than
    /// dividing by zero. With a factor of 7.5, 100 becomes 13.33 after rounding to two places;
    /// converting back with ToDkk gives 99.98, so a round trip can drift by a few øre.
    /// </summary>
    public decimal FromDkk(decimal amount) => CostCurrencyFactor is { } f and not 0 ? Math.Round(amount / f, 2, MidpointRounding.AwayFromZero) : amount;
}
