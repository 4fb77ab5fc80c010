using System.Text;
using System.Text.RegularExpressions;

namespace Qualara.PointOfSale.OfflinePos.App.Printing;

/// <summary>
/// The receipt lines as ESC/POS bytes for a thermal printer, read the same way as the receipt view
/// shows them: <c>&lt;c&gt;</c> centres and <c>&lt;b&gt;</c>/<c>&lt;l&gt;</c> make bold what follows till
/// closed, <c>{logo}</c>, <c>{line}</c>, <c>{cut}</c> and <c>{barcode:…}</c> print as their own items, and a
/// line of nothing but markers prints no text. Text goes in code page 865 (Nordic), so Æ Ø Å print.
/// </summary>
public static class EscPos
{
    private const byte Esc = 0x1B, Gs = 0x1D, Fs = 0x1C, Lf = 0x0A;

    private static readonly Regex Markup = new(
        @"<c>|<\\c>|</c>|<b>|<\\b>|</b>|<l>|</l>|<\\l>|\{cut\}|<font[^>]*>|<\\font>|<space[^>]*>|<right>|<\\right>|\{logo\}|\{line\}|\{barcode(?<plain>-plain)?(?::(?<code>[^}]*))?\}",
        RegexOptions.IgnoreCase);

    private static readonly Encoding Nordic = CodePagesEncodingProvider.Instance.GetEncoding(865)!;

    /// <summary>Kicks the cash drawer on pin 2.</summary>
    public static byte[] OpenDrawer { get; } = [Esc, (byte)'p', 0, 25, 250];

    public static byte[] ToEscPos(IReadOnlyList<string> lines, int width)
    {
        var output = new List<byte>();
        // Initialise, then code page PC865 (Nordic).
        output.AddRange([Esc, (byte)'@', Esc, (byte)'t', 5]);
        bool center = false, bold = false;
        foreach (var line in lines)
        {
            var text = new StringBuilder();
            bool lineCentered = center, lineBold = bold, marked = false;
            int done = 0;
            foreach (Match marker in Markup.Matches(line))
            {
                text.Append(line, done, marker.Index - done);
                done = marker.Index + marker.Length;
                marked = true;
                switch (marker.Value.ToLowerInvariant())
                {
                    case "<c>": center = lineCentered = true; break;
                    case @"<\c>" or "</c>": center = false; break;
                    case "<b>" or "<l>": bold = lineBold = true; break;
                    case @"<\b>" or "</b>" or @"<\l>" or "</l>": bold = false; break;
                    case "{logo}":
                        // The logo stored in the printer's memory as image 1.
                        output.AddRange([Esc, (byte)'a', 1, Fs, (byte)'p', 1, 0]);
                        break;
                    case "{line}":
                        output.AddRange([Esc, (byte)'a', 0, Esc, (byte)'E', 0]);
                        output.AddRange(Nordic.GetBytes(new string('-', Math.Max(1, width))));
                        output.Add(Lf);
                        break;
                    case "{cut}":
                        // Feed past the cutter, then a partial cut.
                        output.AddRange([Gs, (byte)'V', 66, 3]);
                        break;
                    default:
                        if (marker.Value.StartsWith("{barcode", StringComparison.OrdinalIgnoreCase))
                            Barcode(output, marker.Groups["code"].Value, marker.Groups["plain"].Success);
                        break;
                }
            }
            text.Append(line, done, line.Length - done);
            if (marked && text.ToString().Trim().Length == 0) continue;

            output.AddRange([Esc, (byte)'a', (byte)(lineCentered ? 1 : 0), Esc, (byte)'E', (byte)(lineBold ? 1 : 0)]);
            output.AddRange(Nordic.GetBytes(text.ToString()));
            output.Add(Lf);
        }
        output.AddRange([Esc, (byte)'a', 0, Esc, (byte)'E', 0]);
        return [.. output];
    }

    /// <summary>A centred CODE128 barcode (code set B), with its text below unless plain.</summary>
    private static void Barcode(List<byte> output, string code, bool plain)
    {
        var data = Encoding.ASCII.GetBytes("{B" + code);
        output.AddRange([Esc, (byte)'a', 1, Gs, (byte)'h', 80, Gs, (byte)'w', 2, Gs, (byte)'H', (byte)(plain ? 0 : 2)]);
        output.AddRange([Gs, (byte)'k', 73, (byte)data.Length]);
        output.AddRange(data);
        output.Add(Lf);
    }
}
