/*
 * Transaction type codes stored as upper snake case strings, for sales, sales with return,
 * expenses and returns.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public static class CashRegisterTransactionTypes
{
    public const string CashSale = "CASH_SALE";
    public const string CashSaleAndReturn = "CASH_SALE_AND_RETURN";
    public const string OutgoingExpense = "OUTGOING_EXPENSE";
    public const string ReturnProducts = "RETURN_PRODUCTS";
}
