/*
 * Gives the outcomes of processing an EAN requisition, including already processed and nothing to
 * process.
 */
namespace Qualara.Financial.Web.ServiceClients;

public enum ProcessEanRequisitionResultCode
{
    Processed = 1,
    AlreadyProcessed = 2,
    FailedToProcess = 3,
    NoItemsToProcess = 4,
}
