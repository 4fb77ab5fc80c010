/*
 * Gives result codes for rebooking invoice accounting. Generation errors are split into a plain
 * error and an error after repair, and metadata mismatches into accounting and stock.
 */
namespace Qualara.Financial.Web.ServiceClients;

public enum RebookInvoiceAccountingResultCode
{
    Success = 1,
    IncorrectState = 2,
    FinancialGenerationError = 3,
    RebookDispatchesFailed = 4,
    FinancialGenerationErrorAfterRepair = 5,
    DifferentAccountingMetadataRecordsAreUsed = 6,
    DifferentStockMetadataRecordsAreUsed = 7,
}
