/*
 * Returns a result code and two nullable ids, one for a created approval request and one for an
 * existing one.
 */
namespace Qualara.Financial.Web.ServiceClients;

public class RequestMyDayApprovalResult
{
    public CreateMyDayApprovalResultCode Code { get; set; }

    public int? CreatedApprovalRequestId { get; set; }

    public int? ExistedApprovalRequestId { get; set; }
}
