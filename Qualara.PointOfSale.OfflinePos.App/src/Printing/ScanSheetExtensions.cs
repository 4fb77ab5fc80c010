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

        // Every method gets a label, its barcode and a blank spacer line (the open-amount and token
        // kinds this once left out have no counterpart among the server's payment-option types).
        foreach (var option in paymentOptions)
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
