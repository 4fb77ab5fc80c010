namespace Qualara.PointOfSale.Kernel.Signing;

/// <summary>
/// Types of signed transactions.
/// </summary>
public static class SignedTransactionTypes
{
    /// <summary>
    /// ForSale returns this whenever there are no return items, even when the sale has no items
    /// either.
    /// </summary>
    public const string CashSale = "CASH_SALE";
    /// <summary>
    /// ForSale never returns this value.
    /// </summary>
    public const string OutgoingExpense = "OUTGOING_EXPENSE";
    public const string CashSaleAndReturn = "CASH_SALE_AND_RETURN";
    public const string ReturnProducts = "RETURN_PRODUCTS";

    /// <summary>
    /// Derives the type of a signed transaction from the state of a sale.
    /// </summary>
    public static string ForSale(bool hasItems, bool hasReturnItems) =>
        !hasReturnItems
            ? CashSale
            : !hasItems
                ? ReturnProducts
                : CashSaleAndReturn;
}
