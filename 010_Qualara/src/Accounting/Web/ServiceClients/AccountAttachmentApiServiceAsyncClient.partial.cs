/*
 * Awaitable forms of the account attachment calls: each method takes the same command or request
 * as its synchronous twin in the inherited interface and yields that twin's Response type inside a
 * Task.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using System.Threading.Tasks;

namespace Qualara.Accounting.Web.ServiceClients
{
    /// <summary>
    /// Because this interface inherits the synchronous one, an implementation must supply both call
    /// styles.
    /// </summary>
    public interface IAccountAttachmentApiServiceAsyncClient : IAccountAttachmentApiServiceClient
    {
        [MustUseReturnValue]
        Task<Response<CreateResult>> CreateAccountAttachmentAsync(CreateAccountAttachmentCommand command);

        [MustUseReturnValue]
        Task<Response<DeleteResultCode>> DeleteAccountAttachmentAsync(DeleteAccountAttachmentCommand command);

        [MustUseReturnValue]
        Task<Response<GetListResult<AccountAttachment>>> GetAccountAttachmentsAsync(GetAccountAttachmentsRequest request);
    }
}
