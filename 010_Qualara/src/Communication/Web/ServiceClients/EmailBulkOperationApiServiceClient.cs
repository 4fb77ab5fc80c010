/*
 * Declares the caller-side contract for email bulk operations: creating scheduled-resend and
 * set-sender operations, cancelling one, and reading its BulkOperationStatus. Both create members
 * return CreateBulkOperationResult. The async interface extends the synchronous one and adds a
 * Task-returning twin per member, so implementers supply both.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.BulkOperations.Models;
using System.Threading.Tasks;

namespace Qualara.Communication.Web.ServiceClients
{
    public interface IEmailBulkOperationApiServiceClient
    {
        [MustUseReturnValue]
        Response<CancelBulkOperationResult> CancelEmailBulkOperation(CancelEmailBulkOperationCommand command);

        [MustUseReturnValue]
        Response<CreateBulkOperationResult> CreateScheduleResendEmailBulkOperation(CreateScheduleResendEmailBulkOperationCommand command);

        [MustUseReturnValue]
        Response<CreateBulkOperationResult> CreateSetSenderEmailBulkOperation(CreateSetSenderEmailBulkOperationCommand command);
        
        /// <summary>
        /// The status is wrapped in GetResult, as the single-item reads in the other email clients
        /// are.
        /// </summary>
        [MustUseReturnValue]
        Response<GetResult<BulkOperationStatus>> GetEmailBulkOperationStatus(GetEmailBulkOperationStatusRequest request);
    }

    /// <summary>
    /// Inherits the four synchronous members, so an implementation carries eight in total.
    /// </summary>
    public interface IEmailBulkOperationApiServiceAsyncClient : IEmailBulkOperationApiServiceClient
    {
        [MustUseReturnValue]
        Task<Response<CancelBulkOperationResult>> CancelEmailBulkOperationAsync(CancelEmailBulkOperationCommand command);

        [MustUseReturnValue]
        Task<Response<CreateBulkOperationResult>> CreateScheduleResendEmailBulkOperationAsync(CreateScheduleResendEmailBulkOperationCommand command);

        [MustUseReturnValue]
        Task<Response<CreateBulkOperationResult>> CreateSetSenderEmailBulkOperationAsync(CreateSetSenderEmailBulkOperationCommand command);
        
        [MustUseReturnValue]
        Task<Response<GetResult<BulkOperationStatus>>> GetEmailBulkOperationStatusAsync(GetEmailBulkOperationStatusRequest request);
    }
}
