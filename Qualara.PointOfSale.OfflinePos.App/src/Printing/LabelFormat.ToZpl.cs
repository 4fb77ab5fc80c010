namespace Qualara.PointOfSale.OfflinePos.App.Printing;

using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

/// <summary>The label template turned into a label's worth of ZPL, per printer resolution.</summary>
public static class LabelFormatExtensions
{
    /// <summary>
    /// Template sizes are points and layout is millimetres; a 9 pt line is about 3.2 mm tall.
    /// </summary>
    private const double PointInMm = 0.3528; // one typographic point
    private const double DefaultFontSize = 9;

    /// <summary>Field data is sent with ^FH, so '_' (the hex indicator) and the command characters
    /// '^' and '~' are hex-encoded; printed text cannot become ZPL.</summary>
    private static string Escape(string text) => text
        .Replace("_", "_5F")
        .Replace("^", "_5E")
        .Replace("~", "_7E");

    /// <summary>Average advance of a label-body glyph as a fraction of its height.</summary>
    private const double AverageCharacterWidth = 0.56;

    /// <summary>Fills the template with the label's data and renders it as ZPL.</summary>
    public static string ToZpl(this LabelFormat format, LabelData label, int copies, int dotsPerMm)
        => format.ToZpl(line => Fill(line, label), label.Barcode, copies, dotsPerMm);

    /// <summary>Each template line is a tag (font size, bold, centre, space), a barcode, an image
    /// (skipped) or a line of text; «&lt;right&gt;…&lt;\right&gt;» in a text line is printed right-aligned.</summary>
    public static string ToZpl(this LabelFormat format, Func<string, string> fill, string? barcode,
        int copies, int dotsPerMm)
    {
        int Dots(double at) => (int)Math.Round(at * dotsPerMm);

        var zpl = new StringBuilder();
        // ^CI28 must come before any field data so that the UTF-8 bytes sent by the caller are
        // read as UTF-8.
        zpl.Append("^XA^CI28"); // UTF-8 — Danish characters survive on the label
        zpl.Append(CultureInfo.InvariantCulture, $"^PW{Dots(format.WidthMm)}^LL{Dots(format.HeightMm)}^LH0,0");

        var sizes    = new Stack<double>(); // the open font-size tags, innermost last
        int bold     = 0, center = 0;
        // y is kept in millimetres as a double and converted to dots only when a field is placed,
        // so rounding does not build up from line to line.
        double y     = format.TopMargin;
        int left     = Dots(format.LeftMargin);
        // With the default 52 mm paper, zero margins and 8 dots/mm, this is 416 dots.
        int width    = Dots(format.WidthMm - format.LeftMargin - format.RightMargin);

        foreach (var raw in format.Template.Replace("\r", "").Split('\n'))
        {
            var line = raw.Trim();
            // This is read before the tag checks, so a font tag without a size repeats the current
            // size.
            var size = sizes.Count > 0 ? sizes.Peek() : DefaultFontSize;
            if (Regex.IsMatch(line, "^<font[^>]*>$"))
            {
                var match = Regex.Match(line, "size=\"?(\\d+)");
                sizes.Push(match.Success ? int.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture) : size);
                continue;
            }
            switch (line)
            {
                // Unmatched closing tags are ignored and counters never drop below zero, so a
                // template with stray closers still renders.
                case "<\\font>": if (sizes.Count > 0) sizes.Pop(); continue;
                case "<b>": bold++; continue;   case "<\\b>": bold = Math.Max(0, bold - 1); continue;
                case "<c>": center++; continue; case "<\\c>": center = Math.Max(0, center - 1); continue;
            }
            // The height is added to y unscaled, so it is read as millimetres.
            var space = Regex.Match(line, "^<space.*height=(\\d+)");
            if (space.Success)
            {
                y += int.Parse(space.Groups[1].Value, CultureInfo.InvariantCulture);
                continue;
            }
            if (line.StartsWith("{image", StringComparison.Ordinal)) continue;
            if (line.StartsWith("{barcode", StringComparison.Ordinal))
            {
                y += Barcode(zpl, line, barcode, center > 0, left, width, y, dotsPerMm);
                continue;
            }

            // The right-aligned part is cut out after filling, so placeholders inside it are
            // already replaced.
            var filled = fill(line);
            var price  = Regex.Match(filled, "<right>(.*)<\\\\right>");
            if (price.Success) filled = filled.Remove(price.Index, price.Length);
            // At 9 pt and 8 dots/mm, 9 × 0.3528 × 8 rounds to 25 dots. The 10-dot floor keeps
            // small sizes legible.
            var h         = Math.Max(10, Dots(size * PointInMm));
            var rightText = price.Success ? Fit(price.Groups[1].Value, width, h) : "";
            // The left text leaves room for the right-hand text plus half a glyph height of gap,
            // so the two do not overlap.
            var leftWidth = price.Success ? width - Width(rightText, h) - h / 2 : width;
            Text(zpl, Fit(filled, leftWidth, h), left, Dots(y), width, h,
                center > 0 ? 'C' : 'L', bold > 0);
            if (price.Success) Text(zpl, rightText, left, Dots(y), width, h, 'R', bold > 0);
            // Line pitch is 1.2 times the glyph height in millimetres, for example about 3.8 mm at
            // 9 pt.
            y += size * PointInMm * 1.2;
        }

        // A copy count of zero or less still prints one label.
        zpl.Append(CultureInfo.InvariantCulture, $"^PQ{Math.Max(1, copies)}^XZ");
        return zpl.ToString();
    }

    private static string Fill(string line, LabelData label)
    {
        // The Product.* and Variant.* placeholders are replaced before the bare {Identifier} and
        // {DisplayName}. Neither of those bare forms is a substring of the prefixed ones.
        var template = line.Replace("{Product.Identifier}", label.Identifier)
            .Replace("{Product.DisplayName}", label.DisplayName)
            .Replace("{Product.Location}", label.Location ?? "")
            .Replace("{Product.Locations}", label.Location ?? "");
        return template
            .Replace("{ListSalesPrice}", Money(label.ListSalesPrice ?? label.SalesPrice))
            .Replace("{SalesPrice}", Money(label.SalesPrice))
            .Replace("{DiscountAmount}",
                label.ListSalesPrice is { } list && label.SalesPrice is { } price && list > price
                    ? Money(list - price) : "")
            .Replace("{Variant.Identifier}", label.VariantIdentifier ?? "")
            .Replace("{Variant.DisplayName}", label.VariantName ?? "")
            .Replace("{Identifier}", label.VariantIdentifier ?? label.Identifier)
            .Replace("{DisplayName}", label.VariantName ?? label.DisplayName)
            .Replace("{barcode}", label.Barcode ?? "");
    }
    /// <summary>Estimated width in dots of the text at the given glyph height.</summary>
    private static int Width(string text, int height) =>
        (int)Math.Ceiling(text.Length * height * AverageCharacterWidth);

    /// <summary>Truncates text that would not fit the width rather than letting it overlap.</summary>
    private static string Fit(string text, int width, int height)
    {
        // A width too small for one character gives zero characters, so the text becomes empty
        // instead of failing.
        var chars = Math.Max(0, (int)(width / (height * AverageCharacterWidth)));
        return text.Length > chars ? text[..chars].TrimEnd() : text;
    }

    private static string Money(decimal? amount) => amount?.ToString("N2", Danish) ?? "";
    private static readonly CultureInfo Danish = CultureInfo.GetCultureInfo("da-DK");

    private static void Text(StringBuilder zpl, string text, int x, int y, int width, int height, char justify,
        bool bold)
    {
        var escaped = Escape(text);
        zpl.Append(CultureInfo.InvariantCulture,
            $"^FO{x},{y}^A0N,{height},{height}^FB{width},1,0,{justify},0^FH^FD{escaped}^FS");
        if (bold) // bold is drawn by printing the field a second time, one dot to the right
            zpl.Append(CultureInfo.InvariantCulture,
                $"^FO{x + 1},{y}^A0N,{height},{height}^FB{width},1,0,{justify},0^FH^FD{escaped}^FS");
    }

    /// <summary>Code 128 from a {barcode height=… width=… x=… y=…} line (millimetres). Returns the
    /// millimetres it occupied below the current line, nothing when y is fixed.</summary>
    private static double Barcode(StringBuilder zpl, string line, string? code, bool centred, int left,
        int printableWidth, double y, int dotsPerMm)
    {
        int? Value(string name) => Regex.Match(line, name + @"=(\d+)") is { Success: true } m
            ? int.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture) : null;
        // With no code, no barcode field is written and nothing is added to y.
        if (string.IsNullOrEmpty(code)) return 0;
        var height = Value("height") ?? 10;
        var requested = (Value("width") ?? 40) * dotsPerMm;
        // Digits pair up in code set C; each symbol is 11 modules, plus start, check and stop.
        var modules = (code.All(char.IsAsciiDigit) ? (code.Length + 1) / 2 : code.Length) * 11 + 35;
        // Integer division; 44 mm at 8 dots/mm is 352 dots, and 352 / 112 = 3 dots per module,
        // kept between 1 and 4.
        var moduleWidth = Math.Clamp(requested / modules, 1, 4);
        var x = Value("x") is { } fixedX
            ? fixedX * dotsPerMm
            : centred ? left + Math.Max(0, (printableWidth - modules * moduleWidth) / 2) : left;
        var top = Value("y") is { } fixedY ? fixedY * dotsPerMm : (int)Math.Round(y * dotsPerMm);
        zpl.Append(CultureInfo.InvariantCulture,
            $"^BY{moduleWidth}^FO{x},{top}^BCN,{height * dotsPerMm},Y,N,N,A^FH^FD{Escape(code)}^FS");
        // The 3.5 mm beyond the bar height leaves room for the human-readable line that ^BC prints
        // below the bars.
        return Value("y") is null ? height + 3.5 : 0;
    }
}
