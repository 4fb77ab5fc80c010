/*
 * Gives result codes for regulating purchase-back overprice. Success is 1, and values 2 to 7 name
 * conditions on the invoice, amount, account and stock entry.
 */
namespace Qualara.Financial.Web.ServiceClients;

public enum RegulatePurchaseBackOverpriceResultCode
{
    Success = 1,
    NotPurchaseBack = 2,
    InvoiceNotBooked = 3,
    AmountExceedsPurchasePrice = 4,
    OverpriceRegulationAccountNotSet = 5,
    PurchaseBackStockEntryNotExists = 6,
    AlreadyRegulated = 7,
}
