/*
 * Gives result codes for booking a purchase invoice, numbered 1 to 18 without gaps. Success is 1,
 * and the rest name distinct refusals or failures, such as a missing or closed-period invoice
 * date, mismatched metadata, a missing attachment, an unbooked original invoice, a duplicate
 * supplier reference, or missing approval.
 */
namespace Qualara.Financial.Web.ServiceClients;

public enum PurchaseInvoiceBookResultCode
{
    Success = 1,
    NotExists = 2,
    AlreadyBooked = 3,
    NotReady = 4,
    FailedToCreateStockDraftEntries = 5,
    TotalNotMetExpected = 6,
    FailedToUpdateSalesPrice = 7,
    InvoiceDateIsNotFilled = 8,
    InvoiceDateIsInClosedOrAbsentPeriod = 9,
    DifferentAccountingMetadataRecordsAreUsed = 10,
    DifferentInventoryMetadataRecordsAreUsed = 11,
    ProductCategoryPreventsBooking = 12,
    AttachmentNotExists = 13,
    BookOriginalInvoiceFirst = 14,
    SupplierReferenceDuplicateNotAllowed = 15,
    FinancialAccountPreventsBooking = 16,
    NotApproved = 17,
    ClaimedItemNotFullyCovered = 18,
}
