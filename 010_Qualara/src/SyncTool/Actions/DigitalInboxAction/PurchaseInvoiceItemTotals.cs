/*
 * Computes the rounded price, discount and signed amount of a purchase invoice line, and sums line
 * amounts over item model updates. Calculate builds the discount from the per-unit discount, then
 * uses the discount implied by a parsed line total instead when the two agree within a tolerance.
 */
using Qualara.Core.Contract.Api.Commands;
using Qualara.Financial.Web.ServiceClients;

namespace Qualara.SyncTool.Actions.DigitalInboxAction;

public static class PurchaseInvoiceItemTotals
{
    public readonly struct Result
    {
        public decimal Price { get; init; }

        public decimal Quantity { get; init; }

        public decimal DiscountAmount { get; init; }

        public decimal ItemAmount { get; init; }
    }

    public static Result Calculate(decimal unitPrice, decimal discountItemPrice, decimal quantity, decimal? parsedItemAmount = null)
    {
        decimal price = Math.Round(unitPrice, 2, MidpointRounding.AwayFromZero);
        decimal absoluteQuantity = Math.Abs(quantity);
        // The discount is the per-unit discount times the absolute quantity, rounded to cents; for
        // example, 0.333 × 3 = 0.999, which rounds to 1.00.
        decimal discountAmount = Math.Round(discountItemPrice * absoluteQuantity, 2, MidpointRounding.AwayFromZero);
        decimal? parsedDiscountAmount = DiscountAmountFromParsedItemAmount(price, absoluteQuantity, discountItemPrice, discountAmount, parsedItemAmount);
        if (parsedDiscountAmount is decimal value)
            discountAmount = value;

        // A negative quantity flips the sign of the whole line, so quantity -2 at price 5.00 with
        // no discount gives -10.00.
        decimal itemAmount = Math.Sign(quantity) * (price * absoluteQuantity - discountAmount);

        return new Result
        {
            Price = price,
            Quantity = quantity,
            DiscountAmount = discountAmount,
            ItemAmount = itemAmount,
        };
    }

    public static decimal SumItemAmounts(IEnumerable<IModelUpdateContract<PurchaseInvoice>> modelUpdates)
    {
        // Uses the same signed formula as Calculate; updates of any other type add zero.
        return modelUpdates.Sum(update => update switch
        {
            CreatePurchaseInvoiceItemModelUpdate item => Math.Sign(item.Quantity) * (Math.Abs(item.Quantity) * item.Price - item.DiscountAmount),
            CreatePurchaseInvoiceItemModelUpdateInCurrency item => Math.Sign(item.Quantity) * (Math.Abs(item.Quantity) * item.PriceInCurrency - item.DiscountAmount),
            _ => 0m,
        });
    }

    private static decimal? DiscountAmountFromParsedItemAmount(decimal price, decimal absoluteQuantity, decimal discountItemPrice, decimal discountAmount, decimal? parsedItemAmount)
    {
        if (discountItemPrice == 0 || absoluteQuantity == 0 || parsedItemAmount is null or 0)
            return null;

        // The implied discount is the gross line value minus the magnitude of the parsed total;
        // for example, price 10.00, quantity 3 and a parsed total of 29.01 give 0.99.
        decimal candidate = Math.Round((price * absoluteQuantity) - Math.Abs(parsedItemAmount.Value), 2, MidpointRounding.AwayFromZero);
        if (Math.Sign(candidate) != Math.Sign(discountItemPrice))
            return null;

        // The tolerance is half a cent per unit plus one cent; for quantity 3 it is 0.025, so 0.99
        // against the computed 1.00 is accepted.
        decimal candidateTolerance = (absoluteQuantity * 0.005m) + 0.01m;
        if (Math.Abs(candidate - discountAmount) > candidateTolerance)
            return null;

        return candidate;
    }
}
