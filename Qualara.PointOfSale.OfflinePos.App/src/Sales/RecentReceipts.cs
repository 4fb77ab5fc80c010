/*
 * Reads receipt text back out of sale payloads stored as JSON in the outbox. One method returns
 * the "receiptLines" array of the latest sale payload. The other walks the sales returned by
 * RecentSales(50) and returns the first terminal receipt found, split into lines with "{cut}"
 * appended.
 */
using System.Text.Json;
using Qualara.PointOfSale.OfflinePos.Store;

namespace Qualara.PointOfSale.OfflinePos.App.Sales;

public sealed class RecentReceipts
{
    private readonly Outbox outbox;

    public RecentReceipts(Outbox outbox)
    {
        this.outbox = outbox;
    }

    public IReadOnlyList<string>? LatestReceipt()
    {
        string? payload = outbox.LatestSalePayload();

        if (payload is null)
        {
            return null;
        }

        using JsonDocument document = JsonDocument.Parse(payload);

        // A payload without "receiptLines" gives null, and null array entries become empty
        // strings.
        return document.RootElement.TryGetProperty("receiptLines", out JsonElement lines)
            ? lines.EnumerateArray().Select(it => it.GetString() ?? "").ToList()
            : null;
    }

    public IReadOnlyList<string>? LatestTerminalReceipt()
    {
        foreach (LocalSale sale in outbox.RecentSales(50))
        {
            using JsonDocument document = JsonDocument.Parse(sale.Payload);

            if (!document.RootElement.TryGetProperty("payments", out JsonElement payments) ||
                payments.ValueKind != JsonValueKind.Array)
            {
                continue;
            }

            // Within one sale, the last payment whose TerminalReceipt is a non-blank string wins.
            string? receipt = payments
                .EnumerateArray()
                .Select(it => it.TryGetProperty("TerminalReceipt", out JsonElement value) && value.ValueKind == JsonValueKind.String
                    ? value.GetString()
                    : null)
                .LastOrDefault(it => !string.IsNullOrWhiteSpace(it));

            if (receipt is null)
            {
                continue;
            }

            // Dropping carriage returns and trailing newlines turns "A\r\nB\r\n" into ["A","B"],
            // with no empty last line.
            string[] lines = receipt.Replace("\r", "").TrimEnd('\n').Split('\n');

            return [.. lines, "{cut}"];
        }

        // Reached when no fetched sale holds a terminal receipt.
        return null;
    }
}
