/*
 * Immutable records for an order's address, reference and store.
 */
using System.Linq;

namespace Qualara.PointOfSale.OfflinePos.Orders;

public sealed record OrderAddress(
    string? Line1,
    string? Line2,
    string? PostalCode,
    string? City,
    string? Country)
{
    public override string ToString()
    {
        // Blank parts are skipped, so null lines and PostalCode with City "Bern" and Country "CH"
        // give "Bern, CH".
        return string.Join(", ", new[] { Line1, Line2, (PostalCode + " " + City).Trim(), Country }
            .Where(it => !string.IsNullOrWhiteSpace(it)));
    }
}

public sealed record OrderReference(int Id, string Identifier, string Text);

public sealed record OrderStore(int Id, string Name);
