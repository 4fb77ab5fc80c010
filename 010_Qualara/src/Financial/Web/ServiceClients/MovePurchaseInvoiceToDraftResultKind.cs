/*
 * Gives the outcomes of moving a purchase invoice back to draft; both failures concern its stock.
 */
namespace Qualara.Financial.Web.ServiceClients;

public enum MovePurchaseInvoiceToDraftResultKind
{
    Success = 1,
    StockCannotBeReverted = 2,
    StockAppendixDoesNotExist = 3,
}
