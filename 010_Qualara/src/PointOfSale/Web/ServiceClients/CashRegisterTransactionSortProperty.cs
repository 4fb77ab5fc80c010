/*
 * Sort fields for cash register transactions: identifier or date.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public enum CashRegisterTransactionSortProperty
{
    Identifier = 1,
    TransactionDate = 2,
}
