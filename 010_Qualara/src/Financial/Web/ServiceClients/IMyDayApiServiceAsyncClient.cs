/*
 * Declares the awaitable client contract for My Day approvals, summaries and worklog creation. It
 * extends IMyDayApiServiceClient, so an implementer provides each operation twice, blocking and
 * Task-returning, with matching parameter and Response payload types.
 */
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients
{
    public interface IMyDayApiServiceAsyncClient : IMyDayApiServiceClient
    {
        [MustUseReturnValue]
        Task<Response<Unit>> ApproveMyDayApprovalRequestAsync(ApproveMyDayApprovalRequestCommand command);

        [MustUseReturnValue]
        Task<Response<Unit>> ApproveMyDayAsync(ApproveMyDayCommand command);

        /// <summary>
        /// Shares WorklogsCreationResult with FillMissingTaskWorklogsForPeriodAsync, so the outcome
        /// of both worklog calls can be handled by the same code.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<WorklogsCreationResult>> CreateTaskWorklogsForPeriodAsync(CreateTaskWorklogsForPeriodCommand command);

        [MustUseReturnValue]
        Task<Response<Unit>> DeleteMyDayApprovalRequestAsync(DeleteMyDayApprovalRequestCommand command);

        [MustUseReturnValue]
        Task<Response<WorklogsCreationResult>> FillMissingTaskWorklogsForPeriodAsync(FillMissingTaskWorklogsForPeriodCommand command);

        /// <summary>
        /// The only lookup here whose payload is wrapped in GetResult.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<GetResult<MyDayApprovalRequest>>> GetLastMyDayApprovalRequestAsync(GetLastMyDayApprovalRequestRequest request);

        [MustUseReturnValue]
        Task<Response<MyDaySummary>> GetMyDaySummaryAsync(GetMyDaySummaryRequest request);

        [MustUseReturnValue]
        Task<Response<RequestMyDayApprovalResult>> RequestMyDayApprovalAsync(RequestMyDayApprovalCommand command);
    }
}
