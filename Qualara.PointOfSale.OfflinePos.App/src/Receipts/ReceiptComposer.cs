/*
 * Builds a receipt as a list of text lines for a sale, a refund coupon or a gift card. Each public
 * compose method clears the shared line buffer, appends sections in a fixed order and returns a
 * copy of the buffer, so calls on one instance must not overlap. Column rows go through the
 * three-column AddLine, and free text is wrapped by SmartSplit to the layout widths. Control tags
 * such as cut, large-text and barcode markers are emitted as plain lines.
 */
using System.Globalization;
using System.Text.RegularExpressions;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;

namespace Qualara.PointOfSale.OfflinePos.App.Receipts;

public sealed class ReceiptComposer
{
    public const string OfflineSalePrefix = "?X";
    public const string OldOfflineSalePrefix = "?O";
    private static readonly CultureInfo Danish = CultureInfo.GetCultureInfo("da-DK");
    private readonly ReceiptLayout _layout;
    /// <summary>
    /// Working buffer reused by every compose call; it holds only the lines of the current receipt.
    /// </summary>
    private readonly List<string> _lines;

    public ReceiptComposer(ReceiptLayout layout)
    {
        _layout = layout;
        _lines = new List<string>();
    }

    public const string RefundCouponPrefix = "?R";

    public const string GiftCardPrefix = "?G";

    /// <summary>
    /// Sections are added in this order: header, items, returns, invoices, totals, payments, note
    /// and footer.
    /// </summary>
    public IReadOnlyList<string> Compose(ReceiptSale sale, DateTimeOffset printedAt)
    {
        _lines.Clear();
        AddHeader(sale, printedAt);
        AddItems(sale);
        AddReturnItems(sale);
        AddInvoices(sale);
        AddTotal(sale);
        AddPayments(sale);
        AddNote(sale.PublicNote);
        AddFooter(sale.Number);
        return [.. _lines];
    }

    public IReadOnlyList<string> ComposeRefundCoupon(ReceiptSale sale, string couponNumber, decimal amount,
        DateTimeOffset printedAt)
    {
        _lines.Clear();
        AddLine("{cut}");
        AddHeader(sale, printedAt);
        AddEmptyLines(2);
        AddLine("<l>");
        AddLine(Texts.LCF("Tilgodeseddelnr.: {0}", couponNumber));
        AddLine(Texts.LCF("Tilgodeseddel kr.: {0}", Money(amount)));
        AddLine("</l>");
        AddEmptyLines(3);
        AddTextField(_layout.RefundCouponText);
        AddEmptyLines(2);
        AddLine("{barcode:" + RefundCouponPrefix + couponNumber + "}");
        AddEmptyLines(2);
        return [.. _lines];
    }

    public IReadOnlyList<string> ComposeGiftCard(ReceiptSale sale, long number, string typeName, decimal amount,
        DateTimeOffset printedAt)
    {
        _lines.Clear();
        AddLine("{cut}");
        AddHeader(sale, printedAt);
        AddEmptyLines(2);
        AddLine("<l>");
        AddLine(Texts.LCF("Gavekortnr.: {0}", number));
        AddLine(Texts.LCF("{0} kr.: {1}", typeName, Money(Math.Abs(amount))));
        AddLine("</l>");
        AddEmptyLines(3);
        AddTextField(_layout.GiftCardText);
        AddEmptyLines(2);
        AddLine($"{{barcode:{GiftCardPrefix}{number}}}");
        AddEmptyLines(2);
        return [.. _lines];
    }

    private void AddHeader(ReceiptSale sale, DateTimeOffset printedAt)
    {
        AddTextField(_layout.ShopInfoTop);
        AddEmptyLines(1);
        var soldAt = Texts.LC("Salgsdato:");
        var printedOn = Texts.LC("Udskrevet d.:");
        var receiptNumber = Texts.LC("Kvitteringsnummer:");
        var employee = Texts.LC("Medarbejder:");
        // Each label is padded to the longest label's length plus one, so the values line up. For
        // labels of 10, 13, 18 and 12 characters, every value starts at column 19.
        var padding = new[] { soldAt, printedOn, receiptNumber, employee }.Max(it => it.Length) + 1;
        AddLine(soldAt.PadRight(padding) + Date(sale.CompletedAt));
        AddLine(printedOn.PadRight(padding) + Date(printedAt));
        AddLine(receiptNumber.PadRight(padding) + sale.Number);
        AddLine(employee.PadRight(padding) + sale.Operator);
        AddEmptyLines(1);
        if (string.IsNullOrWhiteSpace(sale.CustomerName)) return;
        // The customer name is cut at the first comma. For example, "Hansen, Acme" prints as
        // "Hansen". A name that starts with a comma prints whole.
        var comma = sale.CustomerName.IndexOf(',');
        AddTextField(comma > 0 ? sale.CustomerName.Substring(0, comma) : sale.CustomerName);
        if (!string.IsNullOrWhiteSpace(sale.CustomerAddress)) AddLine(sale.CustomerAddress);
        if (sale.LoyaltyPoints is { } loyalty)
        {
            AddLine(Texts.LCF("Point før køb: {0:N0}", loyalty.Balance));
            if (loyalty.Earned > 0) AddLine(Texts.LCF("Point for dette køb: {0:N0}", loyalty.Earned));
        }

        AddEmptyLines(1);
    }

    private void AddItems(ReceiptSale sale)
    {
        foreach (var item in sale.Items)
        {
            var name = _layout.PrintProductIdentifier && item.Identifier != null
                ? item.Identifier + " " + item.Name
                : item.Name;
            AddItemLines(name, item.Quantity, item.Amount);
            // Ordering by the flag Quantity == 0 puts supplements with a quantity first and the
            // dashed zero-quantity ones last, keeping their original order within each group.
            foreach (var supplement in (item.Supplements ?? Array.Empty<ReceiptSupplement>()).OrderBy(it => it.Quantity == 0))
            {
                var supplementName = supplement.Quantity == 0 ? "- " + supplement.Name :
                    supplement.ShowQuantity ? $"{supplement.Name} {supplement.Quantity}" : supplement.Name;
                AddLine("", supplementName, supplement.Amount > 0 ? Money(supplement.Amount) : "");
            }
            if (item.Quantity > 1)
                AddLine("", Texts.LCF("a {0}", Money(item.Price)), "");
            // The discount is the rounded list price minus the charged amount. For 3 × 19.99 =
            // 59.97 charged at 50, the discount is 9.97 and the rate is 9.97 / 59.97 × 100 ≈ 16.62
            // %.
            var discountAmount = Round(item.Quantity * item.Price) - item.Amount;
            if (discountAmount != 0)
            {
                // A zero list price would divide by zero, so the rate is shown as 100 %.
                var discount = item.Amount + discountAmount == 0 ? 100 :
                    discountAmount / (item.Amount + discountAmount) * 100;
                AddLine("", Texts.LCF("Rabat: {0} ({1} %)", Money(discountAmount), Money(discount)), "");
            }
        }
    }

    private void AddInvoices(ReceiptSale sale)
    {
        foreach (var invoice in sale.Invoices)
        {
            AddLine("", Texts.LCF("Faktura: #{0}", invoice.Number), Money(invoice.AmountToPay));
            // A second line appears only for a partial payment, such as "500,00/1.200,00 betalt".
            if (invoice.AmountToPay != invoice.TotalAmount)
                AddLine("", Texts.LCF("{0}/{1} betalt", Money(invoice.AmountToPay), Money(invoice.TotalAmount)), "");
        }
        if (sale.DebtorSettlement is { } settlement)
            AddLine("", Texts.LC("Udligning af debitorkonto"), Money(settlement));
        if (sale.Deposit is { } deposit)
            AddLine("", Texts.LC("Depositum"), Money(deposit));
    }

    private void AddReturnItems(ReceiptSale sale)
    {
        foreach (var item in sale.ReturnItems)
        {
            // The amount is negated so returns print as negative. The identifier and name are
            // joined and trimmed, so a null identifier leaves just the name.
            AddItemLines((item.Identifier + " " + item.Name).Trim(), item.Quantity, -item.Amount);
            if (item.Quantity > 1)
                AddLine("", Texts.LCF("a {0}", Money(-item.Price)), "");
            var discount = item.Price * item.Quantity - item.Amount;
            if (discount != 0)
                AddLine("", Texts.LCF("Rabat: {0}", Money(discount)), "");
        }
    }

    private void AddTotal(ReceiptSale sale)
    {
        AddEmptyLines(1);
        if (sale.Total != sale.TotalWithDiscount)
        {
            var discount = sale.Total - sale.TotalWithDiscount;
            // For a total of 200 and 150 after discount, the discount is 50 and the rate is 25 %.
            // A zero total shows 100 %.
            var discountRate = sale.Total != 0 ? discount / sale.Total * 100 : 100;
            AddLine("", Texts.LC("Ialt før rabat.: "), Money(sale.Total));
            AddLine("", Texts.LCF("Rabat: {0} ({1} %)", Money(discount), Money(discountRate)), "");
            AddEmptyLines(1);
        }
        // The printed total adds invoice payments, the debtor settlement and the deposit to the
        // discounted total, with null amounts counting as zero.
        AddLine("", Texts.LC("Ialt kr.: "), Money(sale.TotalWithDiscount + sale.Invoices.Sum(it => it.AmountToPay)
            + (sale.DebtorSettlement ?? 0) + (sale.Deposit ?? 0)));
        AddEmptyLines(1);
        if (sale.Vat <= 0) return;
        AddLine("", Texts.LC("Heraf moms kr.:"), "");
        // Whole VAT rates print without decimals ("25"), and others in money format ("12,50"). A
        // null rate adds no suffix.
        var vatRateText = sale.VatRate switch
        {
            { } rate => " (" + (rate % 1 == 0 ? rate.ToString("0", CultureInfo.InvariantCulture) : Money(rate)) + " %)",
            _ => ""
        };
        AddLine("", Money(sale.Vat) + vatRateText + " ", "");
    }

    private void AddPayments(ReceiptSale sale)
    {
        AddEmptyLines(1);
        var sum = 0m;
        // Payments are summed in list order. Each time the running sum is negative after a
        // payment, a change label line is printed before that payment.
        foreach (var (name, value) in sale.Payments)
        {
            sum += value;
            if (sum < 0)
                AddLine("", Texts.LC("Byttepenge"), "");
            // Long payment names are wrapped to the normal width of the second column. The amount
            // goes on the last piece, which always exists because SmartSplit yields at least one
            // string.
            var lines = SmartSplit(name + " kr.", _layout.SecondColumnLength - 3).ToList();
            foreach (var line in lines.SkipLast(1))
                AddLine("", line, "");
            AddLine("", lines[^1] + " ", Money(value));
        }
        if (sale.CashBack != 0)
            AddLine("", Texts.LC("Byttepenge kr.: "), Money(sale.CashBack));
        if (sale.Rounding != 0)
            AddLine("", Texts.LC("Afrundning kr.: "), Money(sale.Rounding));
    }

    private void AddNote(string note)
    {
        if (string.IsNullOrWhiteSpace(note)) return;
        AddEmptyLines(1);
        AddTextField(note);
        AddEmptyLines(1);
    }

    private void AddFooter(string number)
    {
        AddEmptyLines(2);
        // Every "{barcode}" placeholder in the bottom shop text, matched case-insensitively,
        // becomes a barcode tag made of the offline-sale prefix and the sale number.
        AddTextField(Regex.Replace(_layout.ShopInfoBottom, "{barcode}", "{barcode:" + OfflineSalePrefix + number + "}",
            RegexOptions.IgnoreCase));
    }

    private void AddItemLines(string name, decimal quantity, decimal amount)
    {
        // The wrap width of SecondColumnLength − 3 matches the second column's width when the
        // amount fits its column.
        var lines = SmartSplit(name, _layout.SecondColumnLength - 3).ToList();
        // Whole quantities print as "3", and fractional ones in money format, such as "1,50".
        AddLine(quantity % 1 == 0 ? quantity.ToString("0", Danish) : Money(quantity), lines[0], Money(amount));
        foreach (var text in lines.Skip(1))
            AddLine("", text, "");
    }

    private void AddLine(string first, string second, string third)
    {
        // A third value that is too long widens its column, and the second column shrinks by the
        // same amount, so rows stay the same width. With widths 3/30/10 and a 12-character amount,
        // the second column is 30 + 10 − 12 − 3 = 25.
        var thirdColumnLength = Math.Max(_layout.ThirdColumnLength, third.Length);
        var totalWidth = _layout.FirstColumnLength + _layout.SecondColumnLength + thirdColumnLength;
        if (thirdColumnLength > _layout.ThirdColumnLength)
            totalWidth -= thirdColumnLength - _layout.ThirdColumnLength;
        var secondColumnLength = totalWidth - _layout.FirstColumnLength - thirdColumnLength - 3;
        _lines.Add($"{PadLeftTrim(first, _layout.FirstColumnLength)} {PadRightTrim(second, secondColumnLength)} {PadLeftTrim(third, thirdColumnLength)}");
    }

    private void AddLine(string line) => _lines.Add(line);

    private void AddEmptyLines(int count)
    {
        for (var i = 0; i < count; i++)
            _lines.Add("");
    }

    private void AddTextField(string text)
    {
        // Windows line endings are normalised first. Each source line is then wrapped to the full
        // width, and empty lines are kept.
        foreach (var line in text.Replace("\r\n", "\n").Split('\n'))
            foreach (var part in SmartSplit(line, _layout.TotalWidth))
                AddLine(part);
    }

    /// <summary>
    /// Wraps text to the given width, preferring to break at a space, then after punctuation, then
    /// with a hard cut. A width of zero or less returns the text unchanged.
    /// </summary>
    internal static IEnumerable<string> SmartSplit(string text, int width)
    {
        if (text.Length <= width || width <= 0)
        {
            yield return text;
            yield break;
        }
        var start = 0;
        while (text.Length - start > width)
        {
            // One character beyond the width is examined so that a space just past the boundary
            // still counts as a break. For "Kaffe med mælk" at width 8, it breaks at the space:
            // "Kaffe", then "med mælk".
            var take = text.Substring(start, width + 1);
            var space = take.LastIndexOf(' ');
            var punctuation = take.Substring(0, width).LastIndexOfAny(new[] { ',', '.', '-', ';', ':' });
            // Matches at index 0 are ignored so that each step advances. A space wins when it
            // falls at or after the last punctuation mark.
            if (space > 0 && space >= punctuation)
            {
                yield return text.Substring(start, space).TrimEnd();
                start += space + 1;
            }
            else if (punctuation > 0)
            {
                // The punctuation mark stays at the end of the emitted piece.
                yield return text.Substring(start, punctuation + 1);
                start += punctuation + 1;
            }
            else
            {
                yield return text.Substring(start, width);
                start += width;
            }
            while (start < text.Length && text[start] == ' ') start++;
        }
        if (start < text.Length)
            yield return text.Substring(start);
    }

    /// <summary>
    /// Right-aligns the value to exactly the given length, cutting off the excess from the end.
    /// </summary>
    private static string PadLeftTrim(string value, int length) => value.Length <= length ? value.PadLeft(length) : value.Substring(0, length);

    private static string PadRightTrim(string value, int length) => value.Length <= length ? value.PadRight(length) : value.Substring(0, length);

    /// <summary>
    /// Danish number format, for example 1234.5 becomes "1.234,50".
    /// </summary>
    private static string Money(decimal value) => value.ToString("N2", Danish);

    /// <summary>
    /// Converted to the machine's local time before formatting.
    /// </summary>
    private static string Date(DateTimeOffset value) => value.ToLocalTime().ToString("dd-MM-yyyy HH:mm:ss", CultureInfo.InvariantCulture);

    /// <summary>
    /// Rounds to two decimals with banker's rounding, so 0.125 becomes 0.12.
    /// </summary>
    private static decimal Round(decimal value) => decimal.Round(value, 2, MidpointRounding.ToEven);
}

public sealed record ReceiptInvoice(long Number, decimal AmountToPay, decimal TotalAmount);

/// <summary>
/// Amount is the charged line amount. AddItems compares it with Quantity × Price to derive the
/// discount, and treats null Supplements as empty.
/// </summary>
public sealed record ReceiptItem(string? Identifier, string Name, decimal Quantity, decimal Price, decimal Amount,
    IReadOnlyList<ReceiptSupplement>? Supplements = null);
