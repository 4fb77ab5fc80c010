/*
 * My-day approval results: Created is 1 and HasApprovalRequestLater is 2.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public enum CreateMyDayApprovalResultCode
    {
        Created = 1,
        HasApprovalRequestLater
    }
}
