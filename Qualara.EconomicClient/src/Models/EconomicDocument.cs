/*
 * Models a document tied to a voucher and formats it as a one-line summary.
 */
namespace Qualara.EconomicClient.Models;

public class EconomicDocument : EconomicEntity
{
    public string? AccountingYear { get; set; }

    public int VoucherNumber { get; set; }

    public string? Note { get; set; }

    public int Number { get; set; }

    public int? PageCount { get; set; }

    public EconomicDocumentFile? File { get; set; }

    public EconomicDocumentLinks? Links { get; set; }

    /// <summary>
    /// Year, voucher and document number always appear; pages, file, links and note are added only
    /// when present, all joined with " | ".
    /// </summary>
    public override string ToString()
    {
        var parts = new List<string>(6)
        {
            "Year=" + AccountingYear,
            $"Voucher={VoucherNumber}",
            $"DocNo={Number}"
        };
        if (PageCount.HasValue) parts.Add($"Pages={PageCount}");
        if (File != null) parts.Add($"File={File}");
        if (Links != null) parts.Add($"Links={Links}");
        if (!string.IsNullOrWhiteSpace(Note)) parts.Add("Note=\"" + Truncate(Note, 80) + "\"");
        return string.Join(" | ", parts);
    }

    private static string Truncate(string value, int max)
    {
        if (string.IsNullOrEmpty(value) || value.Length <= max) return value;
        // Keeps max-1 characters plus an ellipsis so the result is exactly max long; e.g. 100
        // characters with max 80 gives 79 plus "…".
        return value.Substring(0, max - 1) + "…";
    }
}
