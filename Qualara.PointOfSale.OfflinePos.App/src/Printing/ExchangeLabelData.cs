/*
 * Builds exchange labels by reading the label layout and validity period from a settings
 * dictionary, filling a text template with one label's data, and turning the result into ZPL.
 * ExchangeLabelFormat picks the template, margins and paper size, and ExchangeLabelValidTo
 * computes the date meant for ValidTo. ToExchangeZpl runs Fill on the template lines for each
 * label. Amounts and dates use the Danish culture, and an amount can also be printed as a code
 * where each digit becomes a fixed letter.
 */
using System.Globalization;
using Qualara.PointOfSale.OfflinePos.Store;
namespace Qualara.PointOfSale.OfflinePos.App.Printing;

/// <summary>
/// Ombyttes etiket data model
/// </summary>
/// <param name="Identifier">Etiket identifikator</param>
/// <param name="NumericIdentifier">Numerisk etiket identifikator</param>
/// <param name="ProductIdentifier">Vare nummer</param>
/// <param name="ProductName">Vare navn</param>
/// <param name="SaleIdentifier">Salg identifikator</param>
/// <param name="Quantity">Antal</param>
/// <param name="Amount">Beløb</param>
/// <param name="CreatedAt">Oprettelses tidspunkt</param>
/// <param name="ValidTo">Gyldig til tidspunkt</param>
public sealed record ExchangeLabelData(
    string Identifier,
    int NumericIdentifier,
    string ProductIdentifier,
    string ProductName,
    string SaleIdentifier,
    decimal Quantity,
    decimal Amount,
    DateTimeOffset CreatedAt,
    DateTimeOffset? ValidTo);

/// <summary>
/// Labelformat og ZPL til ombyttes etiketten
/// </summary>
public static class ExchangeLabelExtensions
{
    /// <summary>
    /// Streg kode præfix
    /// </summary>
    public const string BarcodePrefix = "?E";

    /// <summary>
    /// Standard skabelon
    /// </summary>
    const string DefaultTemplate = """
        <font name="Verdana" size=7>
        Ombyttes inden <right>{ValidToDate}<\right>
        {Product.Identifier} <right>{Quantity} {AmountCode}<\right>
        {Product.DisplayName} <right>{CreationDate}<\right>
        {barcode width=40 height=5}
        <c>
        {SaleIdentifier} {ExchangeLabelIdentifier}
        """;

    /// <summary>
    /// Dansk kulture
    /// </summary>
    static readonly CultureInfo Danish = CultureInfo.GetCultureInfo("da-DK");

    /// <summary>
    /// Hent omstillings prisetiketten
    /// </summary>
    public static LabelFormat ExchangeLabelFormat(this
        IReadOnlyDictionary<string, SettingEntry> settings)
    {
        // Only a positive setting is used, so a missing, zero or negative value gives the
        // fallback; a stored width of 0 still yields 52.
        int Int(string name, int fallback) =>
            settings.GetValueOrDefault(name)?.IntValue is > 0 and var int_ ? int_ : fallback;

        // Margins take the stored value as is, zero or negative included, and only a missing
        // setting or value becomes 0.
        int Margin(string name) =>
            settings.GetValueOrDefault(name)?.IntValue ?? 0;

        // A missing, empty or whitespace template falls back to DefaultTemplate, and the paper
        // width and height default to 52 and 30.
        return new(
            settings.GetValueOrDefault(
                "ExchangeLabelDirectPrint.Template")?.StringValue is { } template
                    && !string.IsNullOrWhiteSpace(template)
                        ? template
                        : DefaultTemplate,
            Margin("ExchangeLabelDirectPrint.TopMargin"),
            Margin("ExchangeLabelDirectPrint.LeftMargin"),
            Margin("ExchangeLabelDirectPrint.RightMargin"),
            Int("ExchangeLabelDirectPrint.PaperSizeWidth", 52),
            Int("ExchangeLabelDirectPrint.PaperSizeHeight", 30));
    }

    /// <summary>
    /// Hent omstillings prisetiketst gyldig til
    /// </summary>
    public static DateTimeOffset? ExchangeLabelValidTo(this
        IReadOnlyDictionary<string, SettingEntry> settings,
        DateTimeOffset from)
    {
        // No due-days setting, or a value of zero or less, means the label gets no expiry date.
        if (settings.GetValueOrDefault(
            "ExchangeLabelDueBusinessDays")?.IntValue
        is not int days || days <= 0)
        {
            return null;
        }

        // Unless the business-day flag is explicitly true, the days are plain calendar days added
        // to from.
        if (settings.GetValueOrDefault(
                "UseExchangeLabelDueDaysAsBusinessDays")?.BoolValue
            is not true)
        {
            return from.AddDays(days);
        }

        // Counting starts the day after from, skips only Saturdays and Sundays and keeps the time
        // of day; from a Friday, 1 day gives Monday and 3 days give Wednesday.
        var date = from;
        while (days > 0)
        {
            date = date.AddDays(1);
            if (date.DayOfWeek is not (DayOfWeek.Saturday or
                DayOfWeek.Sunday))
            {
                days--;
            }
        }
        return date;
    }

    /// <summary>
    /// Konvert format til zpl kode
    /// </summary>
    public static string ToExchangeZpl(this LabelFormat format,
        IEnumerable<ExchangeLabelData> labels,
        int dotsPerMm) =>
        string.Concat(labels.Select(label => format.ToZpl(
            line => Fill(line, label),
            BarcodePrefix + label.Identifier,
            1,
            dotsPerMm)));

    /// <summary>
    /// Udfyld linje med label data
    /// </summary>
    static string Fill(string line, ExchangeLabelData label)
    {
        // The amount gets two decimals in Danish style, and AmountCode strips the group separator
        // and maps each digit to a letter while keeping the decimal comma, so 25,00 becomes
        // "UH,EE".
        var amount = label.Amount.ToString("N2", Danish);
        // Placeholders that are not in the line are left unchanged, null texts become empty,
        // {barcode} here uses NumericIdentifier, and N0 rounds Quantity to a whole number.
        return line.Replace("{Product.Identifier}", label.ProductIdentifier ?? "")
            .Replace("{Product.DisplayName}", label.ProductName ?? "")
            .Replace("{ExchangeLabelIdentifier}", label.Identifier)
            .Replace("{SaleIdentifier}", label.SaleIdentifier ?? "")
            .Replace("{barcode}", $"{BarcodePrefix}{
                label.NumericIdentifier.ToString(
                    CultureInfo.InvariantCulture)}")
            .Replace("{Amount}", amount)
            .Replace("{AmountCode}", amount.AmountCode())
            .Replace("{CreationDate}", label.CreatedAt.ToString("d", Danish))
            .Replace("{ValidToDate}", label.ValidTo?.ToString(
                "d", Danish) ?? "")
            .Replace("{Quantity}", label.Quantity.ToString("N0", Danish));
    }

    /// <summary>
    /// Konvert beløb til koder
    /// </summary>
    public static string AmountCode(this string amount) =>
        string.Concat(amount.Replace(Danish.NumberFormat.NumberGroupSeparator, "")
            .Select(it => it switch
            {
                '1' => 'G',
                '2' => 'U',
                '3' => 'L',
                '4' => 'D',
                '5' => 'H',
                '6' => 'J',
                '7' => 'Æ',
                '8' => 'R',
                '9' => 'T',
                '0' => 'E',
                _ => it
            }));
}
