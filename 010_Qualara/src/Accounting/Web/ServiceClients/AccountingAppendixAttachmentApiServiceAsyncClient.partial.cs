/*
 * Task-returning client for accounting appendix attachments that extends the synchronous interface
 * method for method. It has an existence check, create, delete and update calls, and three read
 * shapes that differ in what they return.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using System.Threading.Tasks;

namespace Qualara.Accounting.Web.ServiceClients
{
    public interface IAccountingAppendixAttachmentApiServiceAsyncClient : IAccountingAppendixAttachmentApiServiceClient
    {
        [MustUseReturnValue]
        Task<Response<bool>> CheckAccountingAppendixAttachmentsExistsAsync(CheckAccountingAppendixAttachmentsExistsRequest request);

        /// <summary>
        /// Create here returns a bare int, whereas the account attachment and account group create
        /// calls return CreateResult.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<int>> CreateAccountingAppendixAttachmentAsync(CreateAccountingAppendixAttachmentCommand command);

        [MustUseReturnValue]
        Task<Response<DeleteResultCode>> DeleteAccountingAppendixAttachmentAsync(DeleteAccountingAppendixAttachmentCommand command);

        [MustUseReturnValue]
        Task<Response<GetResult<AccountingAppendixAttachment>>> GetAccountingAppendixAttachmentAsync(GetAccountingAppendixAttachmentRequest request);

        [MustUseReturnValue]
        Task<Response<AccountingAppendixAttachmentPagedResult>> GetAccountingAppendixAttachmentPageAsync(GetAccountingAppendixAttachmentPageRequest request);

        /// <summary>
        /// This is the third read shape besides the single GetResult and the paged result, and its
        /// payload is a result type of its own.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<GetAccountingAppendixAttachmentsResult>> GetAccountingAppendixAttachmentsAsync(GetAccountingAppendixAttachmentsRequest request);

        [MustUseReturnValue]
        Task<Response<Unit>> UpdateAccountingAppendixAttachmentAsync(UpdateAccountingAppendixAttachmentCommand command);
    }
}
