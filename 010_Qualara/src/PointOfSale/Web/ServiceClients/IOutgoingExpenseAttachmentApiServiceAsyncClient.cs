/*
 * Declares the Task-returning outgoing expense attachment client, extending the blocking interface
 * so an implementation supplies both forms. It offers paging, single lookup, create, update and
 * delete. Each takes the same argument type as its blocking twin and wraps the same payload in a
 * Task.
 */
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.PointOfSale.Web.ServiceClients;

public interface IOutgoingExpenseAttachmentApiServiceAsyncClient : IOutgoingExpenseAttachmentApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<OutgoingExpenseAttachmentPagedResult>> GetOutgoingExpenseAttachmentPageAsync(
        GetOutgoingExpenseAttachmentPageRequest request);

    [MustUseReturnValue]
    Task<Response<GetResult<OutgoingExpenseAttachment>>> GetOutgoingExpenseAttachmentAsync(
        GetOutgoingExpenseAttachmentRequest request);

    /// <summary>
    /// Creation returns a bare int inside the Response, unlike the outgoing expense client, whose
    /// create returns CreateResult.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<int>> CreateOutgoingExpenseAttachmentAsync(CreateOutgoingExpenseAttachmentCommand command);

    [MustUseReturnValue]
    Task<Response<Unit>> UpdateOutgoingExpenseAttachmentAsync(UpdateOutgoingExpenseAttachmentCommand command);

    /// <summary>
    /// Delete reports a DeleteResultCode instead of Unit, so callers receive a code describing the
    /// outcome.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<DeleteResultCode>> DeleteOutgoingExpenseAttachmentAsync(DeleteOutgoingExpenseAttachmentCommand command);
}
