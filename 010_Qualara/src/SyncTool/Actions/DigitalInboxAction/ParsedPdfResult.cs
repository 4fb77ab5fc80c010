/*
 * Holds the fields extracted from one parsed invoice document, its line items and a log, and
 * normalises their amounts. AutoFulfill is the entry point: it walks the ParsedItemResult entries,
 * and each one first passes through ReverseAmountsIfCreditMode. It then fills gaps in quantity,
 * unit, net and line amounts, and finally reconciles the three header totals. The credit-mode flag
 * field is the state shared across these per-item calls, so header costs are negated once while
 * every item is negated. ToStringNoLines and ToString render the result as text, and ToString also
 * adds the items and log messages.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Qualara.SyncTool.Actions.DigitalInboxAction
{
    public class ParsedPdfResult
    {
        /// <summary>
        /// Set once ReverseAmountsIfCreditMode has negated the header costs, so later items in the
        /// same AutoFulfill pass do not negate them again.
        /// </summary>
        private bool _creditModeResolved = false;
        public bool Success { get; set; }
        /// <summary>
        /// Items of any ItemResult subtype; only ParsedItemResult entries take part in AutoFulfill.
        /// </summary>
        public List<ItemResult> Items = new();
        public string SupplierInvoiceNumber { get; set; }
        public string SupplierInvoiceNumberPage2 { get; set; }
        public string Subject { get; set; }
        public string Currency { get; set; }
        public decimal? ExpectedTotalBeforeVat { get; set; }
        public decimal? ExpectedTotal { get; set; }
        public decimal? Discount { get; set; }
        public DateTimeOffset? InvoiceDate { get; set; }
        public DateTimeOffset? PaymentDueDate { get; set; }
        public DateTimeOffset? DeliveryDate { get; set; }
        public string PaymentTerms { get; set; }
        public string PaymentMethod { get; set; }
        public string PaymentIdentifier { get; set; }
        public string ForwardInvoiceTo { get; set; }
        public string ForwardCustomerReference { get; set; }
        public decimal? ShippingCost { get; set; }
        public decimal? ShippingCostQuantity { get; set; }
        public string ShippingCostText { get; set; }
        public decimal? MarketingCost { get; set; }
        public string MarketingCostText { get; set; }
        public decimal? MarketingCostQuantity { get; set; }
        public decimal? EnvironmentalFee { get; set; }
        public string EnvironmentalFeeText { get; set; }
        public decimal? ExpressFee { get; set; }
        public decimal? AdditionalFee { get; set; }
        public decimal? EnvironmentalFeeQuantity { get; set; }
        public string ExpressFeeText { get; set; }
        public decimal? ExpressFeeQuantity { get; set; }
        public string CreditMode { get; set; }
        public decimal? VatAmount { get; set; }
        private readonly List<string> _logMessages = new();
        /// <summary>
        /// Messages are joined with the platform newline; the result is an empty string when none
        /// were added.
        /// </summary>
        public string LogMessages => string.Join(Environment.NewLine, _logMessages);
        public bool ToManualProcessing { get; set; }
        public string ManualProcessingReason { get; set; }
        public string Content { get; set; }
        public string DocumentType { get; set; }
        public string ParsedByProvider { get; set; }
        public void AddLogMessage(string msg)
        {
            _logMessages.Add(msg);
        }

        /// <summary>
        /// A null or empty separator falls back to the platform newline, so the default argument
        /// yields one field per line.
        /// </summary>
        public string ToStringNoLines(string separator = "")
        {
            if (string.IsNullOrEmpty(separator))
            {
                separator = Environment.NewLine;
            }
            return $@"ParsedResult:{separator}" +
                    $@"{nameof(SupplierInvoiceNumber)}: {SupplierInvoiceNumber}{separator}" +
                    $@"{nameof(Subject)}: {Subject}{separator}" +
                    $@"{nameof(Currency)}: {Currency}{separator}" +
                    $@"{nameof(CreditMode)}: {CreditMode}{separator}" +
                    $@"{nameof(ExpectedTotalBeforeVat)}: {ExpectedTotalBeforeVat}{separator}" +
                    $@"{nameof(VatAmount)}: {VatAmount}{separator}" +
                    $@"{nameof(ExpectedTotal)}: {ExpectedTotal}{separator}" +
                    $@"{nameof(InvoiceDate)}: {InvoiceDate}{separator}" +
                    $@"{nameof(PaymentDueDate)}: {PaymentDueDate}{separator}" +
                    $@"{nameof(DeliveryDate)}: {DeliveryDate}{separator}" +
                    $@"{nameof(PaymentTerms)}: {PaymentTerms}{separator}" +
                    $@"{nameof(PaymentMethod)}: {PaymentMethod}{separator}" +
                    $@"{nameof(PaymentIdentifier)}: {PaymentIdentifier}{separator}" +
                    $@"{nameof(ShippingCost)}: {ShippingCost}{separator}" +
                    $@"{nameof(MarketingCost)}: {MarketingCost}{separator}" +
                    $@"{nameof(Discount)}: {Discount}{separator}" +
                    $@"{nameof(EnvironmentalFee)}: {EnvironmentalFee}{separator}" +
                    $@"{nameof(AdditionalFee)}: {AdditionalFee}{separator}" +
                    $@"{nameof(ExpressFee)}: {ExpressFee}{separator}" +
                    $@"{nameof(ForwardInvoiceTo)}: {ForwardInvoiceTo}{separator}";
        }
        /// <summary>
        /// Each item's own ToString override is used, so parsed items print all their fields. The
        /// items heading is always present, even with no items, but the log section is appended
        /// only when at least one message exists.
        /// </summary>
        public override string ToString()
        {
            var header = ToStringNoLines(Environment.NewLine) + Environment.NewLine;
            var items = "ParsedItems:" + Environment.NewLine +
                    $@"{string.Join(Environment.NewLine, Items.Select(item => item.ToString()))}" + Environment.NewLine;
            var logs = "LogMessages:" + Environment.NewLine +
                    $@"{string.Join(Environment.NewLine, _logMessages.Select(logMessage => logMessage))}" + Environment.NewLine;
            return header + Environment.NewLine + items + Environment.NewLine + (_logMessages.Any() ? logs : "");
        }

        public void AutoFulfill()
        {
            // Plain ItemResult entries are skipped here, but the Items.Any() test below still
            // counts them.
            var parsedInvoiceItems = Items.OfType<ParsedItemResult>().ToList();

            // Items are completed before the totals. Credit-mode sign changes made per item also
            // negate positive header totals, so those changes must be in place before the totals
            // are derived.
            foreach (var parsedInvoiceItem in parsedInvoiceItems)
            {
                AutoFulfill(parsedInvoiceItem);
            }
            // Both filters exclude null item amounts, and Sum over an empty set yields 0, so sum
            // is never null. It is zero when the items cancel out or are all zero or null.
            decimal? sumNegative = parsedInvoiceItems.Where(item => item.ItemAmount < 0).Sum(item => item.ItemAmount);
            decimal? sumPositive = parsedInvoiceItems.Where(item => item.ItemAmount > 0).Sum(item => item.ItemAmount);

            if (Items.Any())
            {
                var sum = sumNegative + sumPositive;
                if (sum == 0)
                {
                    // The three totals are set to zero only when none of them was parsed, so an
                    // all-zero invoice gets explicit zero totals instead of none.
                    if (ExpectedTotalBeforeVat is null && VatAmount is null && ExpectedTotal is null)
                    {
                        ExpectedTotalBeforeVat = 0;
                        ExpectedTotal = 0;
                        VatAmount = 0;
                    }
                }
            }
            // Example: ExpectedTotal 0 with VatAmount 5 or null leaves VatAmount 0, because a null
            // VatAmount compares as not equal to 0.
            var totalForNoVatAmount = ExpectedTotal ?? ExpectedTotalBeforeVat;
            if (totalForNoVatAmount == 0)
            {
                if (VatAmount != 0)
                {
                    VatAmount = 0;
                }
            }
            // Derives the missing before-VAT total, e.g. ExpectedTotal 121 and VatAmount 21 give
            // 100.
            if (ExpectedTotalBeforeVat == null && VatAmount != null)
            {
                if (ExpectedTotal != null)
                {
                    ExpectedTotalBeforeVat = ExpectedTotal - VatAmount;
                }
            }
            // Mirror case: a before-VAT total of 100 and VAT of 21 give ExpectedTotal 121.
            if (ExpectedTotal == null && VatAmount != null)
            {
                if (ExpectedTotalBeforeVat != null)
                {
                    ExpectedTotal = ExpectedTotalBeforeVat + VatAmount;
                }
            }
            // When only the gross total is known, VAT is taken as zero and the before-VAT total
            // equals the gross, e.g. 50 gives 50 and 0.
            if (ExpectedTotal != null)
            {
                if (VatAmount == null && ExpectedTotalBeforeVat == null)
                {
                    VatAmount = 0;
                    ExpectedTotalBeforeVat = ExpectedTotal;
                }
            }
            // When both totals are known but VAT is not, VAT becomes their difference, e.g. 121
            // and 100 give 21.
            if (ExpectedTotal != null)
            {
                if (VatAmount == null && ExpectedTotalBeforeVat != null)
                {
                    VatAmount = ExpectedTotal - ExpectedTotalBeforeVat;
                }
            }
            if (ExpectedTotal is not null && ExpectedTotalBeforeVat is not null && VatAmount is null)
            {
                var diff = ExpectedTotal - ExpectedTotalBeforeVat;
                if (Math.Abs((decimal)diff) > 0.5m)
                {
                    VatAmount = ExpectedTotal - ExpectedTotalBeforeVat;
                }
            }
        }

        /// <summary>
        /// Completes one item in place after any credit-mode negation. The steps run in this order
        /// because later ones read values that earlier ones fill. At the end UnitPrice and Quantity
        /// are never null.
        /// </summary>
        private void AutoFulfill(ParsedItemResult parsedInvoiceItem)
        {
            decimal defaultVatPercentage = 1;
            decimal creditModeMultiplier = -1;
            ReverseAmountsIfCreditMode(parsedInvoiceItem);
            // A line with an amount but no quantity is treated as one unit; the constant holds 1.
            if (parsedInvoiceItem.ItemAmount != null && parsedInvoiceItem.Quantity == null)
            {
                parsedInvoiceItem.Quantity = defaultVatPercentage;
            }
            if (parsedInvoiceItem.UnitPrice != null)
            {
                // A negative unit price with no quantity becomes a positive price with quantity
                // -1, so the sign moves to the quantity. A zero unit price forces a zero line
                // amount, and positive prices fall through unchanged.
                switch (parsedInvoiceItem.UnitPrice.GetValueOrDefault())
                {
                    case < 0:
                        if (parsedInvoiceItem.Quantity == null)
                        {
                            parsedInvoiceItem.UnitPrice *= creditModeMultiplier;
                            parsedInvoiceItem.Quantity = creditModeMultiplier;
                        }
                        break;
                    case 0.0m:
                        parsedInvoiceItem.ItemAmount = 0;
                        break;
                }
            }
            if (parsedInvoiceItem.ItemAmount < 0)
            {
                if (parsedInvoiceItem.Quantity == null)
                {
                    parsedInvoiceItem.Quantity = creditModeMultiplier;
                }
            }
            // Moves the sign onto the quantity and recomputes the unit price from the amount.
            // Example: amount -20, quantity 2 and no unit price give quantity -2 and unit price
            // 10. The same happens while the unit price is negative: -5 with quantity 3 and amount
            // -15 gives quantity -3 and unit price 5.
            if ((parsedInvoiceItem.ItemAmount < 0 && parsedInvoiceItem.Quantity > 0 && parsedInvoiceItem.UnitPrice == null) || parsedInvoiceItem.UnitPrice < 0)
            {
                parsedInvoiceItem.Quantity = creditModeMultiplier * parsedInvoiceItem.Quantity;
                parsedInvoiceItem.UnitPrice = parsedInvoiceItem.ItemAmount / parsedInvoiceItem.Quantity;
            }
            // A zero line amount with a non-zero or missing unit price sets the net price to zero.
            if (parsedInvoiceItem.ItemAmount == 0)
            {
                if (parsedInvoiceItem.UnitPrice != 0)
                {
                    parsedInvoiceItem.NetPrice = 0;
                }
            }
            // Derives the amount from price times quantity, e.g. 10 times 3 gives 30.
            if (parsedInvoiceItem.ItemAmount == null && parsedInvoiceItem.UnitPrice != null && parsedInvoiceItem.Quantity != null)
            {
                parsedInvoiceItem.ItemAmount = parsedInvoiceItem.UnitPrice * parsedInvoiceItem.Quantity;
            }
            // If the amount still cannot be derived and there is no net price, both default to
            // zero. A null unit price also passes the != 0 test.
            if (parsedInvoiceItem.ItemAmount == null && parsedInvoiceItem.UnitPrice != 0)
            {
                if (parsedInvoiceItem.NetPrice == null)
                {
                    parsedInvoiceItem.ItemAmount = 0;
                    parsedInvoiceItem.NetPrice = 0;
                }
            }
            // The next three blocks make a negative quantity carry the sign: unit and net prices
            // become positive, and a positive amount becomes negative.
            if (parsedInvoiceItem is not null && parsedInvoiceItem.UnitPrice is not null && parsedInvoiceItem.UnitPrice < 0)
            {
                if (parsedInvoiceItem.Quantity is not null && parsedInvoiceItem.Quantity < 0)
                {
                    parsedInvoiceItem.UnitPrice = parsedInvoiceItem.UnitPrice * creditModeMultiplier;
                }
            }
            if (parsedInvoiceItem is not null && parsedInvoiceItem.NetPrice is not null && parsedInvoiceItem.NetPrice < 0)
            {
                if (parsedInvoiceItem.Quantity is not null && parsedInvoiceItem.Quantity < 0)
                {
                    parsedInvoiceItem.NetPrice = parsedInvoiceItem.NetPrice * creditModeMultiplier;
                }
            }
            if (parsedInvoiceItem is not null && parsedInvoiceItem.ItemAmount is not null && parsedInvoiceItem.ItemAmount > 0)
            {
                if (parsedInvoiceItem.Quantity is not null && parsedInvoiceItem.Quantity < 0)
                {
                    parsedInvoiceItem.ItemAmount = parsedInvoiceItem.ItemAmount * creditModeMultiplier;
                }
            }
            // The net price defaults to amount per unit, e.g. -30 over -3 gives 10. With a null
            // quantity, the lifted division leaves it null.
            if (parsedInvoiceItem is not null && parsedInvoiceItem.NetPrice is null && parsedInvoiceItem.Quantity != 0 && parsedInvoiceItem.ItemAmount != 0)
            {
                parsedInvoiceItem.NetPrice = parsedInvoiceItem.ItemAmount / parsedInvoiceItem.Quantity;
            }
            // A unit price still missing at this point is taken from the net price, which gives a
            // zero discount.
            if (parsedInvoiceItem.NetPrice is not null && parsedInvoiceItem.UnitPrice is null)
            {
                parsedInvoiceItem.UnitPrice = parsedInvoiceItem.NetPrice;
            }
            parsedInvoiceItem.UnitPrice ??= 0;
            parsedInvoiceItem.Quantity ??= 0;
            // Example: unit price 10 and net price 8 give a discount price of 2; a null net price
            // counts as 0.
            parsedInvoiceItem.DiscountItemPrice = parsedInvoiceItem.UnitPrice.GetValueOrDefault() - parsedInvoiceItem.NetPrice.GetValueOrDefault();
        }

        /// <summary>
        /// When CreditMode is set, negates one item's quantity and amount, plus the header fees and
        /// discount on the first effective call. If the flag is still clear and the gross total, or
        /// failing that the before-VAT total, is already negative, it returns with nothing changed.
        /// The flag then stays clear, so every item is left as parsed. A null total does not stop
        /// it.
        /// </summary>
        private void ReverseAmountsIfCreditMode(ParsedItemResult parsedInvoiceItem)
        {
            decimal creditModeMultiplier = -1;
            if (string.IsNullOrEmpty(CreditMode)) return;

            if (!string.IsNullOrEmpty(CreditMode) && _creditModeResolved == false)
            {
                if ((ExpectedTotal ?? ExpectedTotalBeforeVat) < 0)
                {
                    return;
                }
            }

            if (_creditModeResolved == false)
            {
                if (ShippingCost != null)
                {
                    ShippingCost *= creditModeMultiplier;
                }
                if (MarketingCost != null)
                {
                    MarketingCost *= creditModeMultiplier;
                }
                if (EnvironmentalFee != null)
                {
                    EnvironmentalFee *= creditModeMultiplier;
                }
                if (ExpressFee != null)
                {
                    ExpressFee *= creditModeMultiplier;
                }
                if (AdditionalFee != null)
                {
                    AdditionalFee *= creditModeMultiplier;
                }
                if (Discount != null)
                {
                    Discount *= creditModeMultiplier;
                }
            }

            // These are negated on every call, once per item; null values stay null.
            parsedInvoiceItem.Quantity *= creditModeMultiplier;
            parsedInvoiceItem.ItemAmount *= creditModeMultiplier;

            // Totals are negated only while positive, so repeated calls for each item leave them
            // negative instead of flipping them back.
            if (ExpectedTotal > 0)
            {
                ExpectedTotal *= creditModeMultiplier;
            }
            if (ExpectedTotalBeforeVat > 0)
            {
                ExpectedTotalBeforeVat *= creditModeMultiplier;
            }
            if (VatAmount > 0)
            {
                VatAmount *= creditModeMultiplier;
            }

            _creditModeResolved = true;
        }
    }
}
