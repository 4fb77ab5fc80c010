using Qualara.Accounting.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.Store;

namespace Qualara.PointOfSale.OfflinePos.App.Printing;

public static class ScanSheetExtensions
{
    /// <summary>
    /// The result opens with "&lt;c&gt;" and ends with "&lt;\c&gt;", so everything between prints
    /// centred.
    /// </summary>
    public static IReadOnlyList<string> ToScanSheet(
        this IEnumerable<PaymentOption> paymentOptions,
        IReadOnlyList<OperatorInfo> sellers)
    {
        var lines = new List<string>
        {
            "<c>",
            "<b>Scankoder<\\b>",
            "{line}",
            "OK / afslut salg",
            "{barcode-plain:?K}",
            "{line}",
        };

        // Open-amount and token methods get no code, so staff must pick them another way; every
        // other method gets a label, its barcode and a blank spacer line.
        foreach (var option in paymentOptions.Where(it =>
            it.Type != PaymentOptionType.OpenAmount &&
            it.Type != PaymentOptionType.Token))
        {
            lines.AddRange(new[]
            {
                option.DisplayName,
                "{barcode-plain:?B" + option.SystemName + "}",
                "",
            });
        }

        if (sellers.Count > 0)
        {
            // The divider is added only when there are sellers, so an empty list leaves no
            // dangling line before the closing tag.
            lines.Add("{line}");
            foreach (var seller in sellers)
            {
                lines.AddRange(new[]
                {
                    seller.Name,
                    "{barcode-plain:?L" + seller.Name + "}",
                    "",
                });
            }
        }

        lines.Add("<\\c>"); // exit center alignment at end

        return lines;
    }
}
