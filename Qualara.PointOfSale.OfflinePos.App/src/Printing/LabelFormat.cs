/*
 * Reads the label layout from the Labels settings, keyed by setting name: the template text, three
 * margins, the paper size in millimetres and the direct-print flag. LabelPrinter rebuilds it on
 * each Format read, and the ZPL renderer lays out lines from it.
 */
namespace Qualara.PointOfSale.OfflinePos.App.Printing;

using Qualara.PointOfSale.OfflinePos.Store;
using System.Collections.Generic;

/// <summary>The label template and paper layout from the POS settings (Labels section).</summary>
public sealed record LabelFormat(string Template, int TopMargin, int LeftMargin, int RightMargin,
    int WidthMm, int HeightMm)
{
    /// <summary>The template used when the settings carry none.</summary>
    public const string DefaultTemplate =
        "<c>\n<b>\n{DisplayName}\n<\\b>\n{barcode height=10 width=44}\n<font size=14>\n<b>\nkr. {SalesPrice}\n<\\b>\n<\\font>\n<\\c>";

    /// <summary>
    /// True only when the stored flag is exactly true; a missing entry, a null value or false all
    /// give false.
    /// </summary>
    public bool IsDirectPrintUsedInSapera { get; init; }

    /// <summary>Reads the Labels settings; margins default to 0, the paper to 52 × 30 mm.</summary>
    public static LabelFormat From(IReadOnlyDictionary<string, SettingEntry> settings)
    {
        // Only positive numbers count, so a width of 0 or -5 falls back, e.g. to 52.
        int Int(string name, int fallback) =>
            settings.GetValueOrDefault(name)?.IntValue is > 0 and var value ? value : fallback;
        // A missing entry or null value gives 0; negative margins pass through unchanged.
        int Margin(string name) => settings.GetValueOrDefault(name)?.IntValue is var value ? value ?? 0 : 0;

        // An empty or whitespace-only template is replaced by DefaultTemplate.
        var template = settings.GetValueOrDefault("inventory.label.direct.print.template")?.StringValue;
        return new LabelFormat(
            string.IsNullOrWhiteSpace(template) ? DefaultTemplate : template,
            Margin("inventory.label.direct.print.topmargin"),
            Margin("inventory.label.direct.print.leftmargin"),
            Margin("inventory.label.direct.print.rightmargin"),
            Int("inventory.label.direct.print.papersize.width", 52),
            Int("inventory.label.direct.print.papersize.height", 30))
        {
            IsDirectPrintUsedInSapera = settings.GetValueOrDefault("inventory.use.label.direct.print")?.BoolValue == true,
        };
    }
}
