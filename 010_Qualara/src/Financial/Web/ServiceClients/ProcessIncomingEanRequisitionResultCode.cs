/*
 * Gives the outcomes for an incoming EAN requisition: processed, already processed, bad format, or
 * no invoice built.
 */
namespace Qualara.Financial.Web.ServiceClients;

public enum ProcessIncomingEanRequisitionResultCode
{
    Processed = 1,
    AlreadyProcessed = 2,
    IncorrectFormat = 3,
    CannotBuildInvoice = 4,
}
