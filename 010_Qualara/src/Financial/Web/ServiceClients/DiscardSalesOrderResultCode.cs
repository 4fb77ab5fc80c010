/*
 * Sales order discard results; only the draft-state failure follows Success.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public enum DiscardSalesOrderResultCode
    {
        Success = 1,
        SalesOrderIsNotInDraftState
    }
}
