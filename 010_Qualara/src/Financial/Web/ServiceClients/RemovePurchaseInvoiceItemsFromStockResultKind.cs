/*
 * Has the same values as MovePurchaseInvoiceToDraftResultKind, plus NotInDraftState = 4.
 */
namespace Qualara.Financial.Web.ServiceClients;

public enum RemovePurchaseInvoiceItemsFromStockResultKind
{
    Success = 1,
    StockCannotBeReverted = 2,
    StockAppendixDoesNotExist = 3,
    NotInDraftState = 4,
}
