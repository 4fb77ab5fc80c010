/*
 * Result codes for creating an EAN invoice requisition. Success is 1 and EanSendingDisabled is 8.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public enum CreateInvoiceEanRequisitionResultCode
    {
        Success = 1,
        InvoiceIsNotBooked,
        CustomerIsMissing,
        NoEan,
        NoItemsToExport,
        NoCvr,
        InvalidEanRequisites,
        EanSendingDisabled
    }
}
