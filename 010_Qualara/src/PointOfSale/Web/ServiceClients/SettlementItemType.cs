/*
 * Sales, sale refunds and outgoing expenses, numbered 1 to 3. Zero is undefined.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public enum SettlementItemType
{
    Sale = 1,
    SaleRefund = 2,
    OutgoingExpense = 3
}
