using System;
using System.Globalization;

namespace Qualara.PointOfSale.OfflinePos.App.Sales;

/// <summary>
/// A sale-scoped control command scanned at the till: the second character
/// after the label start <c>?</c> names the command; the rest is its argument.
/// </summary>
public enum ScannedCommandKind
{
    /// <summary>?L — seller.</summary>
    Seller,
    /// <summary>?B — payment method + amount.</summary>
    Payment,
    /// <summary>?K — verify/close trigger.</summary>
    Ok,
    /// <summary>?O — sales order reference.</summary>
    SalesOrder,
    /// <summary>?I — quote/invoice reference.</summary>
    Invoice,
    /// <summary>?T/?Z — consumed without effect.</summary>
    NotUsed,
}

public sealed record ScannedCommand(ScannedCommandKind Kind, string Argument)
{
    /// <summary>
    /// Parses a scanned code as a sale command. Null for ordinary goods codes.
    /// </summary>
    public static ScannedCommand? TryParse(string code)
    {
        // Empty, single-character and non-question-mark codes are goods codes, not commands.
        if (code.Length < 2 || code[0] != '?')
        {
            return null;
        }
        // Matching ignores case, so "?l" and "?L" both select the seller command.
        var kind = char.ToUpperInvariant(code[1]) switch
        {
            'L' => ScannedCommandKind.Seller,
            'B' => ScannedCommandKind.Payment,
            'K' => ScannedCommandKind.Ok,
            'O' => ScannedCommandKind.SalesOrder,
            'I' => ScannedCommandKind.Invoice,
            'T' or 'Z' => ScannedCommandKind.NotUsed,
            _ => (ScannedCommandKind?)null,
        };
        // An unknown command letter yields null, so such a code falls through as an ordinary goods
        // code.
        return kind is { } k
            ? new ScannedCommand(k, code[2..].Trim())
            : null;
    }

    /// <summary>
    /// Amounts use Danish number format: comma is the decimal separator and period groups
    /// thousands, so "1.234,50" reads as 1234.50.
    /// </summary>
    private static readonly CultureInfo Danish = CultureInfo.GetCultureInfo("da-DK");

    /// <summary>The selector half of a payment command — the part before the first <c>/</c>.</summary>
    public string PaymentOption =>
        Argument.Split('/', 2)[0];

    /// <summary>The amount of a payment command, or null (no or unreadable amount part).</summary>
    public decimal? Amount =>
        Argument.Split('/', 2) is [_, var part]
            && decimal.TryParse(
                part,
                NumberStyles.Number,
                Danish,
                out var amount)
                ? amount
                : null;

    /// <summary>
    /// Whether the selector names the payment method with the given internal system
    /// name. The selector may carry <c>?</c> where the name has an underscore;
    /// comparison accepts either spelling.
    /// </summary>
    public bool IsPaymentOption(string systemName) =>
        string.Equals(PaymentOption, systemName, StringComparison.OrdinalIgnoreCase)
        || string.Equals(PaymentOption, systemName.Replace('_', '?'), StringComparison.OrdinalIgnoreCase);
}
