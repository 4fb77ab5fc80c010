/*
 * Declares the invoice-attachment client in two layers. The first is a blocking interface of
 * commands and queries. The second is an async interface that extends it and adds a Task-returning
 * ...Async member for each operation, taking the same command or request type. An implementer of
 * the async interface must therefore provide both forms of every operation, while callers holding
 * only the base type see just the blocking calls.
 */
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients;

public interface IInvoiceAttachmentApiServiceClient
{
    // Commands

    [MustUseReturnValue]
    Response<CreateResult> CreateInvoiceAttachment( CreateInvoiceAttachmentCommand command );

    /// <summary>
    /// Delete reports a DeleteResultCode rather than Unit, so the outcome of the delete is read
    /// from a code in the payload.
    /// </summary>
    [MustUseReturnValue]
    Response<DeleteResultCode> DeleteInvoiceAttachment( DeleteInvoiceAttachmentCommand command );
    [MustUseReturnValue]
    Response<Unit> UpdateInvoiceAttachment( UpdateInvoiceAttachmentCommand command );

    /// <summary>
    /// The payload here is a CommandResult wrapping a result code, one level deeper than the
    /// payloads of the other commands in this interface.
    /// </summary>
    [MustUseReturnValue]
    Response<CommandResult<EnqueueExportAttachmentToEconomicResultCode>> EnqueueExportInvoiceAttachmentToEconomic( EnqueueExportInvoiceAttachmentToEconomicCommand command );

    // Queries
    [MustUseReturnValue]
    Response<GetResult<InvoiceAttachment>> GetInvoiceAttachment( GetInvoiceAttachmentRequest request );

    [MustUseReturnValue]
    Response<GetListResult<InvoiceAttachment>> GetInvoiceAttachments( GetInvoiceAttachmentsRequest request );

    /// <summary>
    /// The count comes back as a bare int, not wrapped in GetResult as the invoice count is.
    /// </summary>
    [MustUseReturnValue]
    Response<int> GetInvoiceAttachmentsCount( GetInvoiceAttachmentsCountRequest request );

    [MustUseReturnValue]
    Response<InvoiceAttachmentPagedResult> GetInvoiceAttachmentPage( GetInvoiceAttachmentPageRequest request );
}

/// <summary>
/// Each member below mirrors one above and takes the same parameter, so the two lists must be kept
/// in step whenever an operation is added or changed.
/// </summary>
public interface IInvoiceAttachmentApiServiceAsyncClient : IInvoiceAttachmentApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<CreateResult>> CreateInvoiceAttachmentAsync( CreateInvoiceAttachmentCommand command );

    [MustUseReturnValue]
    Task<Response<DeleteResultCode>> DeleteInvoiceAttachmentAsync( DeleteInvoiceAttachmentCommand command );
    [MustUseReturnValue]
    Task<Response<Unit>> UpdateInvoiceAttachmentAsync( UpdateInvoiceAttachmentCommand command );

    [MustUseReturnValue]
    Task<Response<CommandResult<EnqueueExportAttachmentToEconomicResultCode>>> EnqueueExportInvoiceAttachmentToEconomicAsync( EnqueueExportInvoiceAttachmentToEconomicCommand command );

    // Queries
    [MustUseReturnValue]
    Task<Response<GetResult<InvoiceAttachment>>> GetInvoiceAttachmentAsync( GetInvoiceAttachmentRequest request );

    [MustUseReturnValue]
    Task<Response<GetListResult<InvoiceAttachment>>> GetInvoiceAttachmentsAsync( GetInvoiceAttachmentsRequest request );

    [MustUseReturnValue]
    Task<Response<int>> GetInvoiceAttachmentsCountAsync( GetInvoiceAttachmentsCountRequest request );

    [MustUseReturnValue]
    Task<Response<InvoiceAttachmentPagedResult>> GetInvoiceAttachmentPageAsync( GetInvoiceAttachmentPageRequest request );
}
