/*
 * Synchronous account attachment client whose three calls each take one command or request object
 * and return a Response; the async interface extends it with Task-returning twins.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Api.Attributes;

namespace Qualara.Accounting.Web.ServiceClients
{
    public partial interface IAccountAttachmentApiServiceClient
    {
        [MustUseReturnValue]
        Response<CreateResult> CreateAccountAttachment(
            CreateAccountAttachmentCommand command);

        [MustUseReturnValue]
        Response<DeleteResultCode> DeleteAccountAttachment(
            DeleteAccountAttachmentCommand command);

        [MustUseReturnValue]
        Response<GetListResult<AccountAttachment>> GetAccountAttachments(
            GetAccountAttachmentsRequest request);
    }
}
