/*
 * Turns free counter-search text into a CustomerDraft by peeling recognisable parts off in turn:
 * an email, a DK-prefixed VAT number for company searches, then an eight-digit phone with optional
 * +45 or 0045. Each match is cut from the working string before the next pattern runs, so later
 * steps see only what earlier ones left. Whatever remains becomes either a customer number or a
 * capitalised name.
 */
using System.Globalization;
using System.Text.RegularExpressions;

namespace Qualara.PointOfSale.OfflinePos.Store;

/// <summary>
/// A customer under entry, straight from the counter search box.
/// </summary>
/// <remarks>
/// The search box carries plain text: a name finds the customer, digits find them by phone, and,
/// when the row is a company, a VAT number finds them there.
/// <para>
/// A draft is a form in the making, so every field may still be empty.
/// </para>
/// </remarks>
public sealed record CustomerDraft(
    bool IsCompany,
    string Name,
    string? Phone,
    string? Email,
    string? Cvr,
    string? Number,
    string? Address = null,
    string? PostalCode = null,
    string? City = null);

public static partial class CustomerDraftExtensions
{
    /// <summary>Danish legal forms, kept in these capitals.</summary>
    private static readonly string[] CompanyForms = { "ApS", "A/S", "I/S", "IVS", "K/S", "P/S", "AMBA", "SMBA" };

    public static CustomerDraft ToCustomerDraft(this string search, bool isCompany)
    {
        var remaining = search.Trim();

        string? email = null;
        // The email is taken first so its letters and digits cannot feed the VAT, phone or name
        // steps.
        if (EmailPattern().Match(remaining) is { Success: true } emailMatch)
        {
            email = emailMatch.Value;
            remaining = remaining.Remove(emailMatch.Index, emailMatch.Length);
        }

        var cvr = isCompany && VatPattern().Match(remaining) is { Success: true } cvrMatch
            ? Digits(cvrMatch.Value)
            : null;
        if (cvr is not null)
        {
            // Re-runs the VAT match because cvrMatch is scoped to the conditional expression
            // above.
            remaining = remaining.Remove(VatPattern().Match(remaining).Index, VatPattern().Match(remaining).Length);
        }

        string? phone = null;
        if (PhonePattern().Match(remaining) is { Success: true } phoneMatch)
        {
            var digits = Digits(phoneMatch.Value);
            // The phone pattern allows eight digits plus an optional 45 prefix, so the last eight
            // are the local number: "+45 12 34 56 78" gives "12345678".
            var number = digits[^8..];
            // On a company search with no DK-prefixed VAT, a bare eight digits passing the CVR
            // check is taken as the CVR instead of a phone.
            if (isCompany && cvr is null && digits.Length == 8 && IsCvr(number))
            {
                cvr = number;
            }
            else
            {
                phone = number;
            }
            remaining = remaining.Remove(phoneMatch.Index, phoneMatch.Length);
        }

        var words = remaining.Split(new[] { ' ', ',', ';' }, StringSplitOptions.RemoveEmptyEntries);

        // A single leftover word containing a digit is read as a customer number, and the name
        // stays empty.
        if (words is { Length: 1 } && words[0].Any(char.IsDigit))
        {
            return new CustomerDraft(IsCompany: isCompany, Name: "", Phone: phone, Email: email, Cvr: cvr, Number: words[0]);
        }

        // Leftovers with no letters at all, such as stray punctuation-free digit groups, give an
        // empty name.
        var name = words.Any(static word => word.Any(char.IsLetter)) ? string.Join(' ', words) : "";
        return new CustomerDraft(IsCompany: isCompany, Name: Capitalised(name), Phone: phone, Email: email, Cvr: cvr, Number: null);
    }

    private static bool IsCvr(string digits)
    {
        int[] weights = { 2, 7, 6, 5, 4, 3, 2, 1 };
        // A CVR here is eight digits with no leading zero whose digits, weighted 2,7,6,5,4,3,2,1,
        // sum to a multiple of 11.
        return digits.Length == 8
               && digits[0] != '0'
               && digits.Select((it, index) => (it - '0') * weights[index]).Sum() % 11 == 0;
    }

    private static string Capitalised(string name)
    {
        if (name.Length == 0)
        {
            return name;
        }
        // Word capitals are raised only when the whole name was typed in lower case, so mixed-case
        // input is kept as typed.
        var lowerCase = name == name.ToLower(CultureInfo.CurrentCulture);
        return string.Join(
            ' ',
            name.Split(' ').Select(word =>
            {
                // Legal forms are always rewritten to their listed capitals, so "hansen aps"
                // becomes "Hansen ApS".
                var legalForm = CompanyForms.FirstOrDefault(it => string.Equals(it, word, StringComparison.OrdinalIgnoreCase));
                if (legalForm is null)
                {
                    if (!lowerCase)
                    {
                        return word;
                    }
                    var first = char.ToUpper(word[0], CultureInfo.CurrentCulture);
                    return first + word[1..];
                }
                return legalForm;
            }));
    }

    private static string Digits(string text) => new(text.Where(char.IsDigit).ToArray());

    [GeneratedRegex(@"[^\s@,;]+@[^\s@,;]+\.[^\s@,;]+")]
    private static partial Regex EmailPattern();

    [GeneratedRegex(@"(?<![\dA-Za-z])DK[\s-]?\d{8}(?!\d)", RegexOptions.IgnoreCase)]
    private static partial Regex VatPattern();

    /// <summary>
    /// The lookarounds stop the match from starting or ending inside a longer digit run.
    /// </summary>
    [GeneratedRegex(@"(?<![\d+])(?:(?:\+|00)45[\s-]?)?(?:\d[\s-]?){7}\d(?![\d])")]
    private static partial Regex PhonePattern();
}
