/*
 * Declares the blocking client contract for My Day operations. It covers approving a day or an
 * approval request, requesting or deleting approval, reading the last approval request and a day
 * summary, and creating or filling task worklogs for a period. Each call returns a Response, with
 * Unit where no data comes back.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients
{
    public interface IMyDayApiServiceClient
    {
        [MustUseReturnValue]
        Response<Unit> ApproveMyDayApprovalRequest(ApproveMyDayApprovalRequestCommand command);

        [MustUseReturnValue]
        Response<Unit> ApproveMyDay(ApproveMyDayCommand command);

        [MustUseReturnValue]
        Response<WorklogsCreationResult> CreateTaskWorklogsForPeriod(CreateTaskWorklogsForPeriodCommand command);

        [MustUseReturnValue]
        Response<Unit> DeleteMyDayApprovalRequest(DeleteMyDayApprovalRequestCommand command);

        [MustUseReturnValue]
        Response<WorklogsCreationResult> FillMissingTaskWorklogsForPeriod(FillMissingTaskWorklogsForPeriodCommand command);

        [MustUseReturnValue]
        Response<GetResult<MyDayApprovalRequest>> GetLastMyDayApprovalRequest(GetLastMyDayApprovalRequestRequest request);

        [MustUseReturnValue]
        Response<MyDaySummary> GetMyDaySummary(GetMyDaySummaryRequest request);

        /// <summary>
        /// Returns a RequestMyDayApprovalResult rather than Unit, unlike the other approval
        /// commands.
        /// </summary>
        [MustUseReturnValue]
        Response<RequestMyDayApprovalResult> RequestMyDayApproval(RequestMyDayApprovalCommand command);
    }
}
