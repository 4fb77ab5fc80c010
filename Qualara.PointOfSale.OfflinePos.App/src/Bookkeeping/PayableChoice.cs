using Qualara.PointOfSale.OfflinePos.Store.Localization;

namespace Qualara.PointOfSale.OfflinePos.App.Bookkeeping;

/// <summary>The FIK card type, creditor number and payment identification that accompany a payment.</summary>
public sealed record FikDetails(int Code, string Creditor, string Identification)
{
    /// <summary>
    /// Only these card types pass Problem; any other Code is reported before the creditor or
    /// payment ID is looked at.
    /// </summary>
    public static readonly IReadOnlyList<int> Codes = [1, 4, 15, 71, 73, 75];

    /// <summary>The first fault, or null when the components form a usable payment.</summary>
    public string? Problem => !Codes.Contains(Code)
        ? Texts.L("Vælg FIK-kortart")
        : !IsCreditor(Creditor)
            ? Texts.L("Kreditornummeret er ikke gyldigt (8 cifre)")
            : !IsIdentification(Identification) && !(Code is 1 or 73 && Identification.Length == 0)
                ? Texts.L("Betalings-id er ikke gyldigt (op til 16 cifre)")
                : null;

    /// <summary>
    /// Modulus 11 check: the last digit plus the weighted sum of the others must divide by 11.
    /// </summary>
    private static bool IsCreditor(string number)
    {
        if (number.Length != 8 || !number.All(char.IsAsciiDigit)) return false;
        // The two leading zeros add nothing to the sum, and they let the weights 2 to 7 run from
        // the digit before the check digit leftwards.
        var digits = number.PadLeft(10, '0');
        var sum = 0;
        var weight = 2;
        for (var i = 8; i >= 0; i--)
        {
            sum += (digits[i] - '0') * weight;
            weight = weight == 7 ? 2 : weight + 1;
        }
        return (digits[^1] - '0' + sum) % 11 == 0;
    }

    /// The "Modulo 10" check a payment-identification number carries.
    private static bool IsIdentification(string number)
    {
        if (number.Length == 0 || number.Length > 16 || !number.All(char.IsAsciiDigit)) return false;
        // Padding to 16 puts the last digit at position 16 with weight 1, so doubling always falls
        // on every second digit counting from the right, whatever the length.
        var digits = number.PadLeft(16, '0');
        var sum = 0;
        for (var position = 1; position <= 16; position++)
        {
            // For "18": the 1 at position 15 is doubled to 2, and the 8 at position 16 stays 8, so
            // the sum is 10 and the number is valid.
            var step = (digits[position - 1] - '0') * (1 + position % 2);
            sum += step > 9 ? step - 9 : step;      // the two digits of a step, summed
        }
        return sum % 10 == 0;
    }
}

/// <summary>One payable note awaiting settlement.</summary>
public sealed record PayableEntry(
    int Id,
    int ActorId,
    string? Supplier,
    int OrganizationalUnitId,
    DateTimeOffset Date,
    DateTimeOffset? DueDate,
    string? Invoice,
    string? Description,
    int Appendix,
    decimal ToPay)
{
    /// <summary>True when the note carries an invoice.</summary>
    public bool IsInvoice { get; init; }

    public string? Problem { get; init; }
    public bool HasPaymentDetails { get; init; }
}

/// <summary>
/// A payable together with the invoice number the cashier typed for it, if any.
/// </summary>
public sealed record PayableChoice(PayableEntry Entry, string? TypedInvoice, FikDetails Fik)
{
    /// <summary>True when an invoice number was typed here or the note carries no invoice.</summary>
    public bool IsManual => TypedInvoice is not null || !Entry.IsInvoice;

    /// <summary>
    /// A typed number always wins over the note's own invoice.
    /// </summary>
    public string? Invoice => TypedInvoice ?? Entry.Invoice;
}

/// <summary>A payment file produced for the import into the accounting.</summary>
public sealed record PaymentFile(string FileName, string Content, IReadOnlyList<int> PaymentIds);

/// <summary>The outcome of paying invoices for export.</summary>
public sealed record OutgoingPaymentOutcome(string? Message, bool IsProblem, PaymentFile? File);
