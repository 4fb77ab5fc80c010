using Qualara.Core.Contract.Api;
using System.Globalization;


namespace Qualara.SyncTool.Common.Bulk;

/// <summary>
/// Helpers for the sheet that edits existing products.
/// </summary>
public static class ProductEditing
{
    /// <summary>The most rows one edit sheet holds.</summary>
    public const int MaxRows = 500;

    /// <summary>
    /// Columns shown on the sheet but never sent back; their changes are ignored by IsEditable and
    /// so by NewPrices.
    /// </summary>
    private static readonly HashSet<string> ReadOnlyKeys = new()
    {
        "Identifier", "Kind", "Barcode",
        "Location", "Images", "StockCount",
        "Db", "Dg", "SalesPriceForeign",
    };

    /// <summary>
    /// True when the column is in the layout, is typed, and is not one the edit sheet only shows.
    /// </summary>
    public static bool IsEditable(CreateLayout layout, string key) =>
        !ReadOnlyKeys.Contains(key) && layout.Column(key) is { IsTyped: true };

    /// <summary>
    /// Puts the product's four dimensions on the change, lengths in centimetres and weight in kilograms.
    /// With <paramref name="clearEmpty"/> an empty one is sent as zero.
    /// </summary>
    public static void SetDimensions(Qualara.Inventory.Web.ServiceClients.ChangeProductModelUpdate change, ProductDimensions size, bool clearEmpty = false)
    {
        // A null dimension is left off the change, so the shop keeps its value; clearEmpty sends 0
        // instead.
        if (size.Height != null || clearEmpty)
        {
            change.Height = new Core.Contract.Api.Units.Length(Core.Contract.Api.Units.LengthUnit.Centimeters, size.Height.GetValueOrDefault()).ToOptional();
        }

        if (size.Width != null || clearEmpty)
        {
            change.Width = new Core.Contract.Api.Units.Length(Core.Contract.Api.Units.LengthUnit.Centimeters, size.Width.GetValueOrDefault()).ToOptional();
        }

        if (size.Length != null || clearEmpty)
        {
            change.Length = new Core.Contract.Api.Units.Length(Core.Contract.Api.Units.LengthUnit.Centimeters, size.Length.GetValueOrDefault()).ToOptional();
        }

        if (size.Weight != null || clearEmpty)
        {
            change.Weight = new Core.Contract.Api.Units.Weight(Core.Contract.Api.Units.WeightUnit.Kg, size.Weight.GetValueOrDefault()).ToOptional();
        }
    }

    /// <summary>A length for the sheet, in centimetres; null when there is none.</summary>
    public static string? Centimeters(Core.Contract.Api.Units.Length? length) =>
        length is { Value: > 0 } ? Number(length.GetInCm().Value) : null;

    /// <summary>
    /// A weight in kilograms for the sheet; grams are divided by 1000, so 1500 g shows as "1.5".
    /// Null when there is none.
    /// </summary>
    public static string? Kilograms(Core.Contract.Api.Units.Weight? weight) =>
        weight is { Value: > 0 } ? Number(weight.Unit == Core.Contract.Api.Units.WeightUnit.Gram ? weight.Value / 1000m : weight.Value) : null;

    private static string Number(decimal value) => value.ToString("0.##", CultureInfo.CurrentCulture);

    /// <summary>
    /// What the prices become, in DKK, following the rule in use: a markup recalculates the other price, and the VAT rate
    /// is the product's own. Returns null for a price left as it is.
    /// </summary>
    public static (decimal? Cost, decimal? SalesPrice, string? Warning) NewPrices(
        ProductEditRow row, CreateLayout layout, CreateRules rules, Func<string, string> text)
    {
        // A cell that does not read as a number counts the same as an empty one.
        decimal? Read(string key) => ProductCreation.Number(row.Value(key), out _);
        bool Changed(string key) => IsEditable(layout, key) && row.IsChanged(key);

        decimal? cost = Read("CostPrice") is { } input ? rules.ToDkk(input) : null;

        // A net price counts only when the gross price was not also edited; with both edited, the
        // gross one wins.
        var netSalesChanged = !Changed("SalesPrice") && Changed("SalesPriceNet");

        if (netSalesChanged && !row.IsVatKnown)
        {
            return (null, null, text("EditVatUnknown"));
        }

        // The net price is grossed up at the product's rate, e.g. 100 at 25 % gives 125.00; a
        // missing rate adds no VAT.
        decimal? salesPrice = !netSalesChanged
            ? Read("SalesPrice")
            : Read("SalesPriceNet") is { } net
                ? Math.Round(net * (1m + (row.VatRate ?? 0m) / 100m), 2, MidpointRounding.AwayFromZero)
                : null;

        var salesChanged = netSalesChanged || Changed("SalesPrice");

        if (rules.HasPriceRule)
        {
            // Under a price rule a changed cost, markup or gross price also needs the VAT rate,
            // because the other price is worked out from it.
            if (!row.IsVatKnown && (Changed("CostPrice") || Changed("SalesPrice") || Changed("Markup")))
            {
                return (null, null, text("EditVatUnknown"));
            }

            // A markup typed on this row replaces the rule's own for this row only.
            var effective = Changed("Markup") ? rules.ForLine(Read("Markup")) : rules;

            // A changed cost or markup sets the sales price from the cost and leaves the cost as
            // it is; this wins over an edited sales price.
            if (Changed("CostPrice") || Changed("Markup"))
            {
                return cost == null
                    ? (null, null, text("CreateNeedsCostForMarkup"))
                    : (null, effective.PriceFrom(cost.Value, row.VatRate), null);
            }

            // Otherwise an edited sales price is kept and the cost is worked back from it under
            // the rule.
            return salesChanged && salesPrice is { } sales
                ? (rules.CostFrom(sales, row.VatRate), sales, null)
                : (null, null, null);
        }

        // Without a price rule an edited sales price is taken as it is, and the cost is left
        // alone.
        if (salesChanged)
        {
            return (null, salesPrice, null);
        }

        // A markup that does not read as a number is skipped, and then nothing changes.
        if (Changed("Markup") && Read("Markup") is { } markup)
        {
            if (cost == null)
            {
                return (null, null, text("CreateNeedsCostForMarkup"));
            }

            return !row.IsVatKnown
                ? (null, null, text("EditVatUnknown"))
                : (null, ProductCreation.PriceFromMarkup(cost.Value, markup, row.VatRate), null);
        }

        return (null, null, null);
    }

    /// <summary>
    /// The margin the row's prices would give, from the prices being worked out or, where there are none, the ones on the row.
    /// </summary>
    public static PricePreview Preview(ProductEditRow row, CreateLayout layout, CreateRules rules)
    {
        // The keys stand in for text here, since the warning is dropped.
        var (cost, sales, _) = NewPrices(row, layout, rules, key => key);

        // When no new price is worked out, the row's own cost is used, converted to DKK just as
        // NewPrices does.
        var value = cost ?? (ProductCreation.Number(row.Value("CostPrice"), out _) is { } db ? rules.ToDkk(db) : null);
        var price = sales ?? ProductCreation.Number(row.Value("SalesPrice"), out _);
        return PricePreview.Of(value, price, row.VatRate);
    }

    /// <summary>The markup in percent of cost, from a price incl. VAT; null without a cost or a price.</summary>
    public static string? MarkupText(decimal? cost, decimal? priceInclVat, decimal? vatRate)
    {
        // A cost of zero gives null, since markup is a share of cost and would divide by zero.
        if (cost is not (not null and not 0) || priceInclVat is not { } inclVat)
        {
            return null;
        }

        // Take the VAT back out at the product's rate.
        var priceExVat = vatRate is not null and not 0 ? inclVat / (1 + vatRate.Value / 100m) : inclVat;
        // E.g. cost 80, price 125 at 25 %: ex VAT 100, markup (100 - 80) * 100 / 80 = 25.0, shown
        // as "25".
        return Math.Round((priceExVat - cost.Value) * 100m / cost.Value, 1, MidpointRounding.AwayFromZero)
            .ToString("0.#", CultureInfo.CurrentCulture);
    }

    /// <summary>An amount for the sheet with two decimals; empty when there is none.</summary>
    public static string Money(decimal? value) =>
        value?.ToString("0.00", CultureInfo.CurrentCulture) ?? string.Empty;

    /// <summary>A price incl. VAT without the VAT, rounded to two decimals.</summary>
    public static decimal? Net(decimal? priceInclVat, decimal? vatRate)
    {
        if (priceInclVat is not { } inclVat)
        {
            return null;
        }

        // A missing or zero rate takes nothing off; e.g. 125 at 25 % gives 100.00.
        var net = vatRate is not null and not 0 ? inclVat / (1 + vatRate.Value / 100m) : inclVat;
        return Math.Round(net, 2, MidpointRounding.AwayFromZero);
    }
}
