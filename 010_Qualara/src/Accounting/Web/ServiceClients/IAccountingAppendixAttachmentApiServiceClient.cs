/*
 * Synchronous appendix attachment client with an existence check, create, delete, update and three
 * reads. The async interface extends it with Task twins that share each argument and Response
 * type.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Api.Attributes;

namespace Qualara.Accounting.Web.ServiceClients
{
    public partial interface IAccountingAppendixAttachmentApiServiceClient
    {
        [MustUseReturnValue]
        Response<bool> CheckAccountingAppendixAttachmentsExists(
            CheckAccountingAppendixAttachmentsExistsRequest request);

        /// <summary>
        /// Create answers with a plain int in the Response, not a CreateResult.
        /// </summary>
        [MustUseReturnValue]
        Response<int> CreateAccountingAppendixAttachment(
            CreateAccountingAppendixAttachmentCommand command);

        [MustUseReturnValue]
        Response<DeleteResultCode> DeleteAccountingAppendixAttachment(
            DeleteAccountingAppendixAttachmentCommand command);

        [MustUseReturnValue]
        Response<GetResult<AccountingAppendixAttachment>> GetAccountingAppendixAttachment(
            GetAccountingAppendixAttachmentRequest request);

        /// <summary>
        /// The paged read has a dedicated result type, unlike the single read's GetResult and the
        /// list read's own result type below.
        /// </summary>
        [MustUseReturnValue]
        Response<AccountingAppendixAttachmentPagedResult> GetAccountingAppendixAttachmentPage(
            GetAccountingAppendixAttachmentPageRequest request);

        [MustUseReturnValue]
        Response<GetAccountingAppendixAttachmentsResult> GetAccountingAppendixAttachments(
            GetAccountingAppendixAttachmentsRequest request);

        [MustUseReturnValue]
        Response<Unit> UpdateAccountingAppendixAttachment(
            UpdateAccountingAppendixAttachmentCommand command);
    }
}
