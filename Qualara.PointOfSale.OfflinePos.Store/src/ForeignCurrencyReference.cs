using System.Globalization;

namespace Qualara.PointOfSale.OfflinePos.Store;

/// <summary>
/// The web's foreign-amount reference, byte for byte:
/// <c>{currencyId};{foreignAmount};{rate};{currencyCode}</c> — foreign
/// amounts and rates as invariant-culture round-trip strings.
/// </summary>
public static class ForeignCurrencyReference
{
    public static string Format(int currencyId, decimal foreignAmount, decimal rate, string currency)
        => string.Join(";",
            currencyId.ToString(CultureInfo.InvariantCulture),
            foreignAmount.ToString(CultureInfo.InvariantCulture),
            rate.ToString(CultureInfo.InvariantCulture),
            currency);

    /// <summary>Parses a reference back; <c>null</c> when it isn't one.</summary>
    public static (int CurrencyId, decimal Amount, decimal Rate, string Currency)? Parse(string? reference)
    {
        // A limit of 4 keeps any further semicolons inside the currency code, so "1;2.5;1.1;A;B"
        // parses with currency "A;B".
        var parts = reference?.Split(';', 4) ?? [];
        // Null, an empty string, fewer than four fields or an unparsable number all give null;
        // NumberStyles.Number accepts a sign and group separators, but not an exponent.
        return parts.Length == 4
            && int.TryParse(parts[0], CultureInfo.InvariantCulture, out int id)
            && decimal.TryParse(parts[1], NumberStyles.Number, CultureInfo.InvariantCulture, out decimal amount)
            && decimal.TryParse(parts[2], NumberStyles.Number, CultureInfo.InvariantCulture, out decimal rate)
            ? (id, amount, rate, parts[3])
            : null;
    }
}
