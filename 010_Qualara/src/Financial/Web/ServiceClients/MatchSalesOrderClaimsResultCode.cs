/*
 * Gives result codes for matching sales order claims against purchase invoice items, numbered 1 to
 * 18 without gaps. Success is 1, and every other value names one specific check on quantities,
 * products, suppliers, accounts, metadata or document state.
 */
namespace Qualara.Financial.Web.ServiceClients;

public enum MatchSalesOrderClaimsResultCode
{
    Success = 1,
    ClaimActionCodeNotDefined = 2,
    PurchaseInvoiceDiscarded = 3,
    PurchaseInvoiceItemNotNegative = 4,
    ItemHasOtherActionCode = 5,
    ItemIsNotClaim = 6,
    PurchaseInvoiceItemQuantityExceeded = 7,
    SalesOrderItemQuantityExceeded = 8,
    ContraAccountNotResolved = 9,
    ProductMismatch = 10,
    DifferentAccountingMetadataRecordsAreUsed = 11,
    SalesOrderDiscarded = 12,
    PurchaseInvoiceIsBeingProcessed = 13,
    ItemCannotBeChanged = 14,
    ClaimChanged = 15,
    PurchaseInvoiceItemNotFullyClaimed = 16,
    PurchaseInvoiceItemHasContraAccount = 17,
    SupplierMismatch = 18,
}
