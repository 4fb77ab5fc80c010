/*
 * Result codes for applying a dispatch. Success is 1, and the metadata and account failures follow
 * as 2 to 6.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public enum ApplyDispatchResultCode
    {
        Success = 1,
        Failed,
        AutomaticInvoiceEPayCapturingFailed,
        DifferentStockMetadataRecordsAreUsed,
        DifferentAccountingMetadataRecordsAreUsed,
        FinancialAccountPreventsBooking
    }
}
