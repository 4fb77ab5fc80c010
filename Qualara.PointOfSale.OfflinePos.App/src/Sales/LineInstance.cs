using System.Linq;

namespace Qualara.PointOfSale.OfflinePos.App.Sales;

/// <summary>
/// Trade-in unit attached to an exchange leg.
/// <see cref="Identifier"/> is the inventory code, <see cref="DisplayName"/>
/// is the human-friendly name, <see cref="SerialNumber"/> is the unit serial.
/// </summary>
public sealed record LineInstance(
    int Id,
    string? SerialNumber,
    string? Identifier,
    string? DisplayName)
{
    public string LineName(string productName)
    {
        // Parts are joined with single spaces in this fixed order, and null or whitespace parts
        // are dropped, so code "A1", product "Phone", serial "X9" gives "A1 Phone (X9)".
        var lineName = string.Join(" ", new[]
        {
            Identifier,
            productName,
            DisplayName,
            SerialNumber is { Length: > 0 } sn ? $"({sn})" : null
        }.Where(it => !string.IsNullOrWhiteSpace(it)));

        return lineName;
    }
}
