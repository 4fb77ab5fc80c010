/*
 * Builds cash-register receipts as lists of text lines and records payouts in the outbox.
 * RegisterPayout stores a payout payload, optionally with a signed OUTGOING_EXPENSE transaction,
 * and returns its receipt. XReport re-reads today's sale and payout payloads from the outbox,
 * totals them and appends a check of the signed chain. ZReport and ZReprint format a closing from
 * a live model or a stored row. All four share Header, Row, Wrap and Money, which take their width
 * from the layout read once at construction.
 */
using System.Globalization;
using System.Text.Json;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.App.Sales;
using Qualara.PointOfSale.OfflinePos.App.Sync;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;

namespace Qualara.PointOfSale.OfflinePos.App.Receipts;

/// <summary>
/// The cash-register reports as printable texts: the payout receipt prints at once and is
/// put in the outbox as a pending file. The X-report and the Z-reprint are read views.
/// </summary>
public sealed class RegisterReports(Outbox outbox, PosSettings settings, SnapshotCatalog catalog, DeviceSigningKey signingKey, DeviceIdentity identity, TimeProvider time)
{
    /// <summary>
    /// Money is formatted with this culture, so 1234.5 prints as "1.234,50"; counts on the X-report
    /// use it too.
    /// </summary>
    private static readonly CultureInfo Danish = CultureInfo.GetCultureInfo("da-DK");
    /// <summary>
    /// Read once per instance, so the shop header and TotalWidth stay fixed for this object's
    /// lifetime.
    /// </summary>
    private readonly ReceiptLayout _layout = ReceiptLayout.From(catalog.LoadSettings("PosReceiptPrinter"));

    /// <summary>Payout: a pending file plus the printed receipt.</summary>
    public IReadOnlyList<string> RegisterPayout(decimal amount, string description, string paymentOptionSystemName, string paymentOptionDisplayName)
    {
        // The id, number and timestamp are captured once, so the stored payload, the signed
        // transaction and the printed receipt all carry the same values; each payout consumes a
        // new number from identity.
        var id = Guid.NewGuid();
        var number = identity.NextNumber().ToString(CultureInfo.InvariantCulture);
        var createdAt = time.GetLocalNow();
        // SAF-T outgoing expense in the signed chain.
        var transaction = !settings.SignTransactions ? null : new TransactionToSign(
            signingKey.Signer, "signed_transaction",
            (identifier, previous) => new()
            {
                PreviousSignature = previous, Identifier = identifier, TransactionType = "OUTGOING_EXPENSE",
                TransactionDateForSignature = createdAt.LocalDateTime, UserId = identity.OperatorUserId ?? 0,
                Amount = amount, AmountWithoutVat = amount,
                CashRegisterId = identity.CashRegisterId ?? 0, CompanyIdentifier = settings.CompanyIdentifier ?? ""
            });
        // The payload is built inside the callback from the signed result, and its Signed part is
        // null whenever that result is null, as it is when signing is off and transaction is null.
        outbox.Add("payouts", id, createdAt, transaction, signed => JsonSerializer.Serialize(new
        {
            Id = id, Number = number, Date = createdAt, Amount = amount,
            Description = description, PaymentOptionSystemName = paymentOptionSystemName,
            PaymentOptionDisplayName = paymentOptionDisplayName,
            CashRegisterId = identity.CashRegisterId, UserId = identity.OperatorUserId, ByName = identity.OperatorName,
            Signed = signed is null ? null : new { signed.Data, signed.Signature, Certificate = signingKey.CertificateThumbprint }
        }));

        // The description is hard-wrapped to the receipt width before the amount row.
        var lines = Header(Texts.L("Udgift"), number, createdAt);
        lines.AddRange(Wrap(description));
        lines.Add("");
        lines.Add(Row(Texts.LF("{0} kr.:", paymentOptionDisplayName), Money(amount)));
        // The blank lines leave room for a handwritten signature above the closing "{line}" entry.
        lines.AddRange(["", "", Texts.L("Underskrift:"), "", "", "{line}"]);
        return lines;
    }

    /// <summary>The X-report of this cash register's working day (local day).</summary>
    public IReadOnlyList<string> XReport()
    {
        // The report covers payloads since local midnight at the current offset, e.g. at 14:30
        // +02:00 it starts from 00:00 +02:00 today.
        var now = time.GetLocalNow();
        (var sales, var payouts) = outbox.PayloadsSince(new DateTimeOffset(now.Date, now.Offset));
        // The saleCount value counts referenced invoices, not sales, and labels the
        // invoice-payment row.
        decimal total = 0, vat = 0, returns = 0, rounding = 0, cashBack = 0, invoicePayments = 0;
        var saleCount = 0;
        var returnLines = 0;
        var paymentsByType = new SortedDictionary<string, (int Count, decimal Amount, bool IsCash)>();

        foreach (var text in sales)
        {
            using var document = JsonDocument.Parse(text);
            var root = document.RootElement;
            // Sales converted to an unpaid kind add nothing to any total, though they are still
            // included in sales.Count on the "Antal salg" row.
            if (root.TryGetProperty("convertTo", out var convert)
                && convert.ValueKind == JsonValueKind.String
                && SaleSession.IsUnpaidKind(convert.GetString()))
            {
                continue; // unpaid kinds are not cashed
            }
            // GetProperty throws when a field is missing, so one malformed sale payload stops the
            // whole report.
            total += root.GetProperty("totalWithDiscount").GetDecimal();
            rounding += root.GetProperty("roundingPayment").GetDecimal();
            cashBack += root.GetProperty("cashBack").GetDecimal();
            if (root.TryGetProperty("invoices", out var referenced) && referenced.ValueKind == JsonValueKind.Array)
            {
                foreach (var reference in referenced.EnumerateArray())
                {
                    // Each referenced invoice adds its amountToPay and one to the invoice count.
                    invoicePayments += reference.GetProperty("amountToPay").GetDecimal();
                    saleCount += 1;
                }
            }
            foreach (var line in root.GetProperty("lines").EnumerateArray())
            {
                var amount = line.GetProperty("amount").GetDecimal();
                // The amount the customer sees is the line amount minus its share of the global
                // discount; VAT is taken out of this VAT-inclusive figure.
                var visible = amount - line.GetProperty("globalDiscountPart").GetDecimal();
                var rate = line.GetProperty("vatRate").GetDecimal();
                // With visible 99.99 and rate 25, this gives 99.99 / 125 * 25 = 19.998, which
                // rounds to 20.00; VAT is rounded per line, not per sale.
                var lineVat = decimal.Round(visible / (100 + rate) * rate, 2, MidpointRounding.ToEven);
                // Return lines subtract their VAT and add to returns, which is printed negated
                // further down.
                if (line.GetProperty("isReturn").GetBoolean())
                {
                    returns += visible;
                    returnLines += 1;
                    vat -= lineVat;
                }
                else
                {
                    vat += lineVat;
                }
            }
            foreach (var payment in root.GetProperty("payments").EnumerateArray())
            {
                // Payments are grouped by display name, with null becoming ""; the dictionary
                // keeps the groups sorted by name for printing.
                var type = payment.GetProperty("DisplayName").GetString() ?? "";
                var isCash = payment.GetProperty("Kind").GetInt32() == (int)PaymentKind.Cash;
                var summary = paymentsByType.GetValueOrDefault(type);
                // IsCash is overwritten by the latest payment in the group, so mixed kinds under
                // one name take the last one's kind.
                paymentsByType[type] = (summary.Count + 1, summary.Amount + payment.GetProperty("Amount").GetDecimal(), isCash);
            }
        }

        decimal paidOut = 0, cashPaidOut = 0;
        // Every payout counts towards paidOut, but only those with the system name exactly "cash"
        // reduce the drawer.
        foreach (var text in payouts)
        {
            using var document = JsonDocument.Parse(text);
            var amount = document.RootElement.GetProperty("Amount").GetDecimal();
            paidOut += amount;
            if (document.RootElement.GetProperty("PaymentOptionSystemName").GetString() == "cash")
            {
                cashPaidOut += amount;
            }
        }

        // The number field of the header holds the register name and today's date.
        var lines = Header(Texts.L("X-rapport (denne kasse)"), $"{identity.CashRegisterName} {now:dd-MM-yyyy}", now);
        lines.Add(Row(Texts.L("Antal salg:"), sales.Count.ToString(Danish)));
        lines.Add(Row(Texts.L("Omsætning inkl. moms:"), Money(total)));
        lines.Add(Row(Texts.L("Heraf moms:"), Money(vat)));
        lines.Add(Row(Texts.LF("Retur ({0} linjer):", returnLines), Money(- returns)));
        lines.Add(Row(Texts.LF("Fakturabetalinger ({0}):", saleCount), Money(invoicePayments)));
        lines.Add("");
        lines.Add(Texts.L("Betalinger"));
        foreach (var (name, summary) in paymentsByType)
        {
            lines.Add(Row($"  {name} ({summary.Count})", Money(summary.Amount)));
        }
        lines.Add(Row("  " + Texts.L("Byttepenge"), Money(cashBack)));
        lines.Add(Row("  " + Texts.L("Afrundning"), Money(rounding)));
        lines.Add("");
        lines.Add(Row(Texts.LF("Udbetalinger ({0}):", payouts.Count), Money(- paidOut)));
        lines.Add("");
        // Movement is cash payments plus cashBack minus cash payouts, e.g. 500 + 20 - 100 = 420;
        // opening cash and rounding are not included.
        var cashMovement = (paymentsByType.Values.Where(it => it.IsCash).Sum(it => it.Amount) + cashBack - cashPaidOut);
        lines.Add(Row(Texts.L("Kontant i skuffen (bevægelse):"), Money(cashMovement)));
        // SAF-T chain check.
        (var signedCount, var brokenAt) = outbox.VerifySignedChain(signingKey.Signer);
        lines.Add("");
        lines.Add(brokenAt is null
            ? Texts.LF("SAF-T-kæde: {0} signerede, alle i orden", signedCount)
            : Texts.LF("SAF-T-kæde BRUDT ved transaktion {0}!", brokenAt));
        lines.AddRange(["", Texts.L("Dagsafslut (Z-rapport) laves i Sapera,"), Texts.L("når kassen er online."), "{line}"]);
        return lines;
    }

    /// <summary>The ZClosing receipt with its full numbers.</summary>
    public IReadOnlyList<string> ZReport(string number, DateTimeOffset? from, DateTimeOffset to, ClosingModel model, string comment)
    {
        // The header shows the print time, while the covered period is printed separately from
        // from and to.
        var lines = Header(Texts.L("Kasseopgørelse (Z)"), number, time.GetLocalNow());
        lines.Add(Row(Texts.L("Kasse:"), identity.CashRegisterName ?? ""));
        // A missing start prints "–"; both ends are converted to local time.
        lines.Add(Row(Texts.L("Periode:"),
            (from?.ToLocalTime().ToString("dd-MM-yyyy HH:mm", CultureInfo.InvariantCulture) ?? "–")
            + " - " + to.ToLocalTime().ToString("dd-MM-yyyy HH:mm", CultureInfo.InvariantCulture)));
        lines.Add("");
        lines.Add(Texts.L("Kontant"));
        // Denomination lines appear only for counted (not manually totalled) cash, listing each
        // type with a positive count, e.g. 3 x 50 prints 150,00.
        if (!model.UsesManualTotal)
        {
            // The breakdown of the counted denominations.
            foreach (var cashType in model.CashTypes.Where(it => model.Counts.GetValueOrDefault(it.Id) > 0))
            {
                lines.Add(Row($"  {model.Counts[cashType.Id]} x {cashType.Name}", Money(cashType.Value * model.Counts[cashType.Id])));
            }
        }
        lines.Add(Row(Texts.L("Optalt:"), Money(model.CountedCash)));
        lines.Add(Row(Texts.L("Primo i skuffen:"), Money(model.OpeningCash)));
        lines.Add(Row(Texts.L("Forventet:"), Money(model.ExpectedCash)));
        lines.Add(Row(Texts.L("Difference:"), Money(model.CashDifference)));
        lines.Add(Row(Texts.L("Til banken:"), Money(model.TransferToBank)));
        lines.Add(Row(Texts.L("Tilbage i skuffen:"), Money(model.LeftInDrawer)));
        if (model.PaymentLines.Count > 0)
        {
            lines.Add("");
            lines.Add(Texts.L("Øvrige betalinger (optalt / forventet)"));
            foreach (var line in model.PaymentLines)
            {
                // An uncounted payment line prints its counted amount as 0,00.
                lines.Add(Row("  " + line.Name, Money(line.Counted ?? 0) + " / " + Money(line.Expected)));
            }
        }
        // A comment that is empty or only whitespace is left out; any other comment is printed
        // trimmed.
        if (!string.IsNullOrWhiteSpace(comment))
        {
            lines.AddRange(["", comment.Trim()]);
        }
        lines.Add("{line}");
        return lines;
    }

    /// <summary>The ZClosing receipt from a stored closing row (reprint).</summary>
    public IReadOnlyList<string> ZReprint(ClosingRow closing)
    {
        // The reprint falls back to the row id when it has no number, and dates the header with
        // the stored closing date rather than now.
        var lines = Header(Texts.L("Kasseopgørelse (Z) - kopi"), closing.Number ?? closing.Id.ToString(CultureInfo.InvariantCulture), closing.Date.ToLocalTime());
        lines.Add(Row(Texts.L("Kasse:"), identity.CashRegisterName ?? ""));
        lines.Add(Row(Texts.L("Optalt:"), Money(closing.Counted)));
        lines.Add(Row(Texts.L("Primo i skuffen:"), Money(closing.Opening)));
        lines.Add(Row(Texts.L("Forventet:"), Money(closing.Expected)));
        lines.Add(Row(Texts.L("Difference:"), Money(closing.Difference)));
        lines.Add(Row(Texts.L("Til banken:"), Money(closing.TransferToBank)));
        // The amount left in the drawer is recomputed, e.g. counted 2000 minus 1500 to the bank
        // gives 500.
        lines.Add(Row(Texts.L("Tilbage i skuffen:"), Money(closing.Counted - closing.TransferToBank)));
        // Unlike ZReport, any non-null comment is printed, even a blank one.
        if (closing.Comment is { } comment)
        {
            lines.AddRange(["", comment.Trim()]);
        }
        lines.Add("{line}");
        return lines;
    }

    private List<string> Header(string title, string number, DateTimeOffset at)
    {
        var lines = new List<string>();
        // Line breaks are normalised to "\n" so each line of the shop info becomes its own receipt
        // line.
        lines.AddRange(_layout.ShopInfoTop.Replace("\r\n", "\n").Split('\n'));
        lines.Add("");
        lines.Add("<b>" + title + "<\\b>");
        lines.Add(Row(Texts.L("Nummer:"), number));
        lines.Add(Row(Texts.L("Dato:"), at.ToString("dd-MM-yyyy HH:mm:ss", CultureInfo.InvariantCulture)));
        lines.Add(Row(Texts.L("Medarbejder:"), identity.OperatorName ?? ""));
        lines.Add("");
        return lines;
    }

    /// <summary>
    /// Pads the row so the value ends at TotalWidth, e.g. width 32 with "Optalt:" (7) and
    /// "1.234,50" (8) gives 17 spaces; at least one space is kept, so long rows run past the width.
    /// </summary>
    private string Row(string label, string value)
    {
        var width = _layout.TotalWidth;
        var padding = Math.Max(1, width - label.Length - value.Length);
        return label + new string(' ', padding) + value;
    }

    /// <summary>
    /// Cuts the text every width characters without regard to words; empty text yields no lines.
    /// </summary>
    private IEnumerable<string> Wrap(string text)
    {
        var width = _layout.TotalWidth;
        for (var offset = 0; offset < text.Length; offset += width)
        {
            yield return text.Substring(offset, Math.Min(width, text.Length - offset));
        }
    }

    private static string Money(decimal value) => value.ToString("N2", Danish);
}

/// <param name="Name">Navn på supplementet.</param>
/// <param name="Quantity">Antal solgt.</param>
/// <param name="ShowQuantity">Vis antallet i udskrivningen.</param>
/// <param name="Amount">Beløb for salget.</param>
public sealed record ReceiptSupplement(string Name, int Quantity, bool ShowQuantity, decimal Amount);
