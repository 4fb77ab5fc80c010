using System.Text.RegularExpressions;
using Qualara.PointOfSale.OfflinePos.JalbeZa;

namespace Qualara.PointOfSale.OfflinePos.Orders;

/// <summary>
/// Sapera keeps the customer in a free-text "Customer/Actor" field. Customers that
/// entered the system as a lead can carry a street, a postal code and a city on the
/// same field, separated by commas.
/// </summary>
public sealed partial record CustomerLines(string? Number, string Name, string? City)
{
    /// <summary>
    /// Splits on commas, so a comma inside a name starts a new part. The first part is always taken
    /// as the name, and the postal code is looked for only from the second part on.
    /// </summary>
    public static CustomerLines From(string actorText)
    {
        var parts = actorText.Split(',', StringSplitOptions.TrimEntries | StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0)
            return new CustomerLines(null, actorText.Trim(), null);
        // "1234 Hansen" gives number "1234" and name "Hansen". A first part with no space after
        // the digits keeps the whole text as the name.
        var first = NumberAndName().Match(parts[0]);
        string? number = null;
        var name = parts[0];
        if (first.Success)
        {
            number = first.Groups[1].Value;
            name = first.Groups[2].Value;
        }
        // the city is the part that follows the postal code
        var postalIndex = Array.FindIndex(parts, 1, part => PostalCode().IsMatch(part));
        // For "Hansen, Storgade 4, 8000, Aarhus" the city is "8000 Aarhus". A postal code that is
        // the last part gives no city.
        var city = postalIndex > 0 && postalIndex + 1 < parts.Length
            ? $"{parts[postalIndex]} {parts[postalIndex + 1]}" : null;
        return new CustomerLines(number, name, city);
    }

    [GeneratedRegex(@"^(\d[\d-]*)\s+(.+)$")]
    private static partial Regex NumberAndName();

    [GeneratedRegex(@"^\d{3}\s?\d{0,2}$")]
    private static partial Regex PostalCode();
}
