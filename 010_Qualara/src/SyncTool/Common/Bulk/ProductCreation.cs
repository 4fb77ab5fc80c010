using System.Globalization;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Inventory.Web.ServiceClients;

namespace Qualara.SyncTool.Common.Bulk;

public static class ProductCreation
{
    public const string Identifier = "Identifier";
    public const string DisplayName = "DisplayName";
    public const string Category = "Category";
    public const string Kind = "Kind";
    public const string Description = "Description";
    public const string CostPrice = "CostPrice";
    public const string SalesPrice = "SalesPrice";
    public const string SalesPriceNet = "SalesPriceNet";
    public const string SalesPriceForeign = "SalesPriceForeign";
    public const string Db = "Db";
    public const string Dg = "Dg";
    public const string Markup = "Markup";
    public const string Ean = "Ean";
    public const string Barcode = "Barcode";
    public const string Fractional = "Fractional";
    public const string SearchTags = "SearchTags";
    public const string Location = "Location";
    public const string Manufacturer = "Manufacturer";
    public const string StockCount = "StockCount";
    public const string Height = "Height";
    public const string Width = "Width";
    public const string Length = "Length";
    public const string Weight = "Weight";
    public const string WebDisplayName = "WebDisplayName";
    public const string WebDescription = "WebDescription";
    public const string SeoTitle = "SeoTitle";
    public const string SeoDescription = "SeoDescription";
    public const string SeoKeywords = "SeoKeywords";
    public const string Images = "Images";

    public static readonly string[] WebKeys = { WebDisplayName, WebDescription, SeoTitle, SeoDescription, SeoKeywords };

    public const int MaxRows = 500;

    public static string AttributeKey(int attributeId) => $"Attr:{attributeId}";

    /// <summary>
    /// Attribute columns come after the fixed fields, in catalog order, keyed by AttributeKey.
    /// </summary>
    public static IReadOnlyList<CreateField> Fields(ProductBulkCatalog catalog) =>
        new List<CreateField>
        {
            new(Identifier, CreateFieldKind.Text),
            new(DisplayName, CreateFieldKind.Text),
            new(Category, CreateFieldKind.Category),
            new(Kind, CreateFieldKind.ProductKind),
            new(Description, CreateFieldKind.Memo),
            new(CostPrice, CreateFieldKind.Money),
            new(SalesPriceNet, CreateFieldKind.Money),
            new(SalesPrice, CreateFieldKind.Money),
            new(SalesPriceForeign, CreateFieldKind.Computed),
            new(Db, CreateFieldKind.Computed),
            new(Dg, CreateFieldKind.Computed),
            new(Markup, CreateFieldKind.Percent),
            new(Ean, CreateFieldKind.Text),
            new(Barcode, CreateFieldKind.Text),
            new(Fractional, CreateFieldKind.YesNo),
            new(Height, CreateFieldKind.Money),
            new(Width, CreateFieldKind.Money),
            new(Length, CreateFieldKind.Money),
            new(Weight, CreateFieldKind.Money),
            new(WebDisplayName, CreateFieldKind.Text),
            new(WebDescription, CreateFieldKind.Memo),
            new(SeoTitle, CreateFieldKind.Text),
            new(SeoDescription, CreateFieldKind.Memo),
            new(SeoKeywords, CreateFieldKind.Text),
            new(SearchTags, CreateFieldKind.SearchTags),
            new(Location, CreateFieldKind.Location),
            new(Manufacturer, CreateFieldKind.Manufacturer),
            new(StockCount, CreateFieldKind.Money),
            new(Images, CreateFieldKind.Images)
        }.Concat(catalog.Attributes.Select(it => new CreateField(AttributeKey(it.Id), CreateFieldKind.Attribute, it.Id))).ToList();

    /// <summary>A fresh page with the columns an import normally needs, in a sensible order.</summary>
    public static CreateLayout DefaultLayout(ProductBulkCatalog catalog)
    {
        // Only these columns start visible, and all other columns are present but hidden.
        var shown = new HashSet<string> { Identifier, DisplayName, Category, CostPrice, SalesPrice, Images };

        return new CreateLayout
        {
            Columns = Fields(catalog).Select(it => new CreateColumn { Key = it.Key, Visible = shown.Contains(it.Key) }).ToList()
        };
    }

    /// <summary>
    /// Keeps the stored layout in step with what the fields are. New fields come in at the end;
    /// ones since removed drop out.
    /// </summary>
    public static CreateLayout Complete(CreateLayout? layout, ProductBulkCatalog catalog)
    {
        if (layout is null)
        {
            return DefaultLayout(catalog);
        }

        var keys = Fields(catalog).Select(it => it.Key).ToList();
        // Stored columns keep their order and settings. Keys that are no longer fields drop out,
        // and new keys are added at the end with default settings.
        var columns = layout.Columns.Where(it => keys.Contains(it.Key)).ToList();
        columns.AddRange(keys.Where(key => columns.All(it => it.Key != key)).Select(key => new CreateColumn { Key = key }));

        return new CreateLayout { Columns = columns };
    }

    /// <summary>
    /// Shows the foreign sales price column just after the last visible sales price column.
    /// A page without a visible sales price, or where it is already shown, is left alone.
    /// </summary>
    public static CreateLayout WithForeignSalesPrice(CreateLayout layout)
    {
        // The anchor is the last visible sales price column, whichever of the gross or net price
        // that is.
        var anchor = layout.Columns.FindLastIndex(it => it.Visible && it.Key is SalesPrice or SalesPriceNet);
        var column = anchor >= 0 ? layout.Column(SalesPriceForeign) : null;

        if (anchor < 0 || column is null || column.Visible)
        {
            return layout;
        }

        var index = layout.Columns.IndexOf(column);
        layout.Columns.RemoveAt(index);
        // Removing a column that sits before the anchor moves the anchor one place left, so
        // inserting at the old anchor index lands just after it. With [A, F, S], F at 1 and S at
        // 2, removing F gives [A, S], and inserting at 2 gives [A, S, F].
        layout.Columns.Insert(index < anchor ? anchor : anchor + 1, column);
        column.Visible = true;

        return layout;
    }

    /// <summary>
    /// What goes in one cell: the row's own value, falling back to the field's default.
    /// Computed cells are never typed over.
    /// </summary>
    public static string? Value(ProductCreateRow row, CreateLayout layout, string key)
    {
        var column = layout.Column(key);
        // Only typed columns take the row's own value. Computed columns, and blank typed ones,
        // show the column default.
        var typed = column is not null && column.IsTyped ? row.Value(key) : null;

        return string.IsNullOrWhiteSpace(typed) ? column?.Default : typed;
    }

    /// <summary>
    /// True when a row carries no value and no image.
    /// </summary>
    public static bool IsEmpty(ProductCreateRow row) =>
        row.Values.Values.All(string.IsNullOrWhiteSpace) && row.Images.Count == 0;

    /// <summary>
    /// Reads one row of the page into a create request, or gives the message why it cannot be,
    /// on the same rules the preview shows.
    /// </summary>
    public static (ProductToCreate? Product, string? Error) Prepare(
        ProductCreateRow row, CreateLayout layout, ProductBulkCatalog catalog, CreateRules rules, Func<string, string> text)
    {
        string? Get(string key)
        {
            var value = Value(row, layout, key);
            // Blank cells count as missing, and values are trimmed.
            return value is null || string.IsNullOrWhiteSpace(value) ? null : value.Trim();
        }

        string Bad(string key, params object[] args) => string.Format(CultureInfo.CurrentCulture, text(key), args);
        var name = Get(DisplayName);

        if (name is null)
        {
            return (null, text("CreateNeedsName"));
        }

        // When the rules allow exactly one category, that category is used whatever the row says.
        var category = rules.CategoryIds is { Count: 1 } locked ? locked.First() : ParseId(Get(Category));
        if (category is null || !catalog.Categories.Any(it => it.Id == category))
        {
            return (null, text("CreateNeedsCategory"));
        }

        if (rules.CategoryIds is not null && !rules.CategoryIds.Contains(category.Value))
        {
            return (null, Bad("CreateCategoryNotAllowedFormat", catalog.CategoryName(category.Value)));
        }

        // Only Stock and Service are taken; the other kinds are refused rather than half-saved.
        var kind = Enum.TryParse<ProductKind>(Get(Kind), true, out var parsed) ? parsed : ProductKind.Stock;
        if (kind != ProductKind.Stock && kind != ProductKind.Service)
        {
            return (null, Bad("CreateKindNotSupportedFormat", kind));
        }

        var cost = Number(Get(CostPrice), out var costError);
        var net = cost is { } costValue ? rules.ToDkk(costValue) : (decimal?)null;
        var net2 = Number(Get(SalesPrice), out var netError);
        decimal? price2 = null;
        string? price2Error = null;

        // The net sales price is read only when the gross sales price is blank, so the gross price
        // wins when both are given.
        if (net2 is null)
        {
            price2 = Number(Get(SalesPriceNet), out price2Error);
        }

        netError ??= price2Error;

        // A negative net sales price is refused before any number errors, which are reported after
        // the markup is read.
        if (price2 < 0)
        {
            return (null, Bad("CreateBadNumberFormat", Get(SalesPriceNet)));
        }

        // The row's own markup may change the line's rules. Markup text that cannot be read counts
        // as no markup and is not reported as an error.
        rules = rules.ForLine(Number(Get(Markup), out _));
        // With a price rule the markup always comes from the rules, not from the row.
        var markup = rules.HasPriceRule ? rules.MarkupPercent : Number(Get(Markup), out _);

        var badNumber = costError ?? netError;
        if (badNumber is not null)
        {
            return (null, Bad("CreateBadNumberFormat", badNumber));
        }

        // A negative cost or sales price is refused; a blank is "no price".
        if (net < 0 || net2 < 0)
        {
            return (null, Bad("CreateBadNumberFormat", net < 0 ? Get(CostPrice) : Get(SalesPrice)));
        }

        // With a price rule a cost price wins and the sales prices are left out to be worked out
        // from it; with only a sales price the price is derived the other way. Without a rule a
        // markup is only kept when it is the one way to a price from the cost price.
        var derivePrice = false;
        if (rules.HasPriceRule)
        {
            // A cost price wins, and both sales prices are dropped so that the price is worked out
            // from the cost.
            if (net is not null)
            {
                net2 = price2 = null;
            }
            else if (net2 is not null || price2 is not null)
            {
                // With only a sales price the cost is worked out from it, the reverse way.
                derivePrice = true;
            }
            else
            {
                return (null, text("CreateNeedsCostOrPrice"));
            }
        }
        else if (net2 is null && price2 is null && markup is not null && net is not null)
        {
            net2 = null;
        }
        else
        {
            markup = null;
        }

        var texts = new List<IModelUpdateContract<ProductUpdateModel>>();

        foreach (var attribute in catalog.Attributes)
        {
            var typed = Get(AttributeKey(attribute.Id));

            if (typed is null)
            {
                continue;
            }

            var (contract, attributeError) = catalog.AttributeUpdate(attribute.Id, typed);

            if (contract is null)
            {
                return (null, Bad("CreateBadAttributeFormat", ProductBulkCatalog.AttributeLabel(attribute), typed, attributeError ?? string.Empty));
            }

            texts.Add(contract);
        }

        var tagNames = (Get(SearchTags) ?? string.Empty)
            .Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
        // Tag entries that are not numbers are dropped. The rules' own tag is added, duplicates
        // are removed, and ids not in the catalog are left out without an error.
        var tagIds = tagNames.Select(ParseId).OfType<int>()
            .Concat(rules.SearchTagId is { } searchTagId ? new[] { searchTagId } : Array.Empty<int>()).Distinct()
            .Where(id => catalog.SearchTags.Any(tag => tag.Id == id)).ToList();
        var stock = Number(Get(StockCount), out var stockError);

        if (stockError is not null || stock < 0)
        {
            return (null, Bad("CreateBadNumberFormat", Get(StockCount)));
        }

        // Only a positive stock count matters. A stock count of zero or blank is sent as no stock
        // and needs neither a Stock kind nor a journal.
        if (stock is > 0 && kind != ProductKind.Stock)
        {
            return (null, text("CreateStockOnlyForStock"));
        }

        if (stock is > 0 && rules.StockJournalId is null)
        {
            return (null, text("CreateStockNeedsJournal"));
        }

        var location = ParseId(Get(Location));

        var dimensions = new decimal?[4];
        // This order matches the ProductDimensions arguments below: height, width, length, weight.
        foreach (var (index, key) in new[] { Height, Width, Length, Weight }.Select((key, index) => (index, key)))
        {
            dimensions[index] = Number(Get(key), out var dimensionError);

            if (dimensionError is not null || dimensions[index] < 0)
            {
                return (null, Bad("CreateBadNumberFormat", Get(key)));
            }
        }

        // Only these lower-case words count as yes, and any other text counts as no. A blank
        // leaves the flag unset.
        var fractional = Get(Fractional) is { } flag
            ? flag is "true" or "ja" or "yes" or "1"
            : (bool?)null;

        return (new ProductToCreate(
            Get(Identifier), name, category.Value, kind, Get(Description),
            net, net2, markup, Get(Ean), Get(Barcode), fractional, tagIds, location, texts,
            [.. row.Images], rules.ManufacturerActorId, rules.ManufacturerActorId is null ? Get(Manufacturer) : null, rules.ManufacturerIsMainSupplier,
            stock is > 0 ? stock : null, rules.StockJournalId, rules.MarginPercent, derivePrice, price2,
            new ProductDimensions(dimensions[0], dimensions[1], dimensions[2], dimensions[3]), rules.CreateDisabled,
            rules.RoundNetTo, rules.RoundGrossTo,
            new ProductWebTexts(Get(WebDisplayName), Get(WebDescription), Get(SeoTitle), Get(SeoDescription), Get(SeoKeywords))), null);
    }

    /// <summary>
    /// A sales price incl. VAT from a cost price: at the markup when one is given, otherwise at a
    /// margin below 100 %, with the net and the gross price each rounded to their step.
    /// Null when neither a markup nor such a margin is given.
    /// </summary>
    public static decimal? PriceFromRule(
        decimal costPrice, decimal? markupPercent, decimal? marginPercent, decimal? vatRate,
        decimal? roundNetTo = null, decimal? roundGrossTo = null)
    {
        // A markup wins over a margin. A margin of 100 % or more gives no price, since 1 -
        // margin/100 would be zero or negative. Cost 100 at markup 25 gives net 125, and cost 100
        // at margin 20 gives 100 / 0.8 = 125. At 25 % VAT both become 156.25.
        var net = markupPercent is { } markup
            ? costPrice * (1 + markup / 100)
            : marginPercent is < 100
                ? costPrice / (1 - marginPercent.Value / 100)
                : (decimal?)null;

        if (net is not { } nettoValue)
        {
            return null;
        }

        // The net price is rounded to its step before VAT is added, and the gross price is rounded
        // to its own step after that. The result is then cut to two decimals.
        nettoValue = RoundTo(nettoValue, roundNetTo);
        var gross = vatRate is { } vat && vat != 0
            ? nettoValue * (1 + vat / 100)
            : nettoValue;

        return Math.Round(RoundTo(gross, roundGrossTo), 2, MidpointRounding.AwayFromZero);
    }

    /// <summary>
    /// Rounds an amount to the nearest multiple of the step; without a step above zero the
    /// amount is left as it is.
    /// </summary>
    public static decimal RoundTo(decimal amount, decimal? step) =>
        step is > 0 ? Math.Round(amount / step.Value, 0, MidpointRounding.AwayFromZero) * step.Value : amount;

    /// <summary>
    /// The cost and sales price a row shows before it is saved, worked out on the page's rules
    /// and the row's own markup. Nothing while the VAT rate is not known.
    /// </summary>
    public static PricePreview Preview(
        ProductCreateRow row, CreateLayout layout, CreateRules rules, bool isVatKnown, decimal? vatRate)
    {
        decimal? Read(string key)
        {
            return Number(Value(row, layout, key), out _);
        }

        if (!isVatKnown)
        {
            return PricePreview.None;
        }

        rules = rules.ForLine(Read(Markup));

        var cost = Read(CostPrice) is { } costValue ? rules.ToDkk(costValue) : (decimal?)null;
        // A net sales price is turned into gross at the VAT rate, with an unknown rate taken as 0.
        // At 25 % VAT, 100 becomes 125.00.
        var price = Read(SalesPrice) ?? (Read(SalesPriceNet) is { } noVat
            ? Math.Round(noVat * (1 + (vatRate ?? 0) / 100), 2, MidpointRounding.AwayFromZero)
            : (decimal?)null);

        if (rules.HasPriceRule)
        {
            if (cost is not null)
            {
                price = rules.PriceFrom(cost.Value, vatRate);
            }
            else if (price is not null)
            {
                cost = rules.CostFrom(price.Value, vatRate);
            }
        }
        else if (price is null && cost is not null && Read(Markup) is { } markup)
        {
            price = PriceFromRule(cost.Value, markup, null, vatRate);
        }

        return PricePreview.Of(cost, price, vatRate);
    }

    /// <summary>
    /// The cost price a sales price incl. VAT comes back to at a markup, or otherwise at a
    /// margin - the reverse of <see cref="PriceFromRule"/>. Null when neither is given.
    /// </summary>
    public static decimal? CostFromRule(
        decimal priceInclVat, decimal? markupPercent, decimal? marginPercent, decimal? vatRate)
    {
        // This undoes PriceFromRule. 156.25 at 25 % VAT gives net 125, which is cost 100 at markup
        // 25, or 125 * 0.8 = 100 at margin 20. Any net or gross rounding steps are not undone.
        var netto = vatRate is { } vat && vat != 0
            ? priceInclVat / (1 + vat / 100)
            : priceInclVat;
        var cost = markupPercent is { } markup
            ? netto / (1 + markup / 100)
            : marginPercent is { } margin
                ? netto * (1 - margin / 100)
                : (decimal?)null;

        return cost is { } costValue ? Math.Round(costValue, 2, MidpointRounding.AwayFromZero) : null;
    }

    /// <summary>
    /// A sales price incl. VAT from a cost price and a markup.
    /// </summary>
    public static decimal PriceFromMarkup(decimal costPrice, decimal markupPercent, decimal? vatRate)
    {
        var net = costPrice * (1 + markupPercent / 100);
        var price = vatRate is { } vat && vat != 0 ? net * (1 + vat / 100) : net;

        return Math.Round(price, 2, MidpointRounding.AwayFromZero);
    }

    /// <summary>
    /// A number as a person types it: spaces, percent and kroner signs and either decimal mark.
    /// Sets <paramref name="error"/> when there is text that is not one.
    /// </summary>
    public static decimal? Number(string? value, out string? error)
    {
        error = null;

        if (string.IsNullOrWhiteSpace(value))
        {
            return null;
        }

        // "kr." is stripped before "kr" so that no stray dot is left behind to be taken for a
        // decimal mark.
        var text = value.Trim().Replace(" ", string.Empty).Replace("%", string.Empty)
            .Replace("kr.", string.Empty).Replace("kr", string.Empty);

        // A comma is the decimal mark when there is no dot or when it comes after the last dot,
        // and dots are then thousands separators. So "1.234,50" reads as 1234.50 and "12,5" as
        // 12.5. Otherwise commas are thousands separators, so "1,234.50" reads as 1234.50. A lone
        // "1,234" reads as 1.234, not 1234.
        if (text.Contains(',') && (!text.Contains('.') || text.LastIndexOf(',') > text.LastIndexOf('.')))
        {
            text = text.Replace(".", string.Empty).Replace(',', '.');
        }
        else
        {
            text = text.Replace(",", string.Empty);
        }

        if (decimal.TryParse(text, NumberStyles.Number, CultureInfo.InvariantCulture, out var number))
        {
            return number;
        }

        // The error carries the text as typed, not the cleaned text, so the message shows what the
        // person entered.
        error = value;

        return null;
    }

    /// <summary>
    /// Ids are read with the invariant culture, so they do not depend on the current locale.
    /// </summary>
    private static int? ParseId(string? value) =>
        int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out var id) ? id : null;
}

/// <summary>
/// A product that exists on the server although its creation did not complete as asked.
/// </summary>
public sealed class ProductCreatedException(int productId, string identifier, string reason, bool isStock = true)
    : InvalidOperationException(reason)
{
    /// <summary>
    /// This is the id of the product that does exist, so a caller can keep working with it rather
    /// than creating it again.
    /// </summary>
    public int ProductId { get; } = productId;

    public string Identifier { get; } = identifier;

    public bool IsStock { get; } = isStock;
}
