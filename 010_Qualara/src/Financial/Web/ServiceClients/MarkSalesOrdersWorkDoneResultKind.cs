/*
 * Gives result kinds for marking sales orders work-done, with a separate MarkedBulk outcome.
 */
namespace Qualara.Financial.Web.ServiceClients;

public enum MarkSalesOrdersWorkDoneResultKind
{
    Success = 1,
    MarkedBulk = 2,
    AlreadyDone = 3,
    IncompatibleState = 4,
}
