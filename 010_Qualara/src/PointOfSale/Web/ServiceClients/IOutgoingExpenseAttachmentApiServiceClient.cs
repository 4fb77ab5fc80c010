/*
 * Declares the blocking outgoing expense attachment client. It offers a paged query, a single
 * lookup wrapped in GetResult, create, update and delete, each returning its payload inside a
 * Response.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.PointOfSale.Web.ServiceClients;

public interface IOutgoingExpenseAttachmentApiServiceClient
{
    [MustUseReturnValue]
    Response<OutgoingExpenseAttachmentPagedResult> GetOutgoingExpenseAttachmentPage(
        GetOutgoingExpenseAttachmentPageRequest request);

    [MustUseReturnValue]
    Response<GetResult<OutgoingExpenseAttachment>> GetOutgoingExpenseAttachment(
        GetOutgoingExpenseAttachmentRequest request);

    /// <summary>
    /// Create yields an int payload, update yields Unit and delete yields a DeleteResultCode, so
    /// each write has a different result shape.
    /// </summary>
    [MustUseReturnValue]
    Response<int> CreateOutgoingExpenseAttachment(CreateOutgoingExpenseAttachmentCommand command);

    [MustUseReturnValue]
    Response<Unit> UpdateOutgoingExpenseAttachment(UpdateOutgoingExpenseAttachmentCommand command);

    [MustUseReturnValue]
    Response<DeleteResultCode> DeleteOutgoingExpenseAttachment(DeleteOutgoingExpenseAttachmentCommand command);
}
