/*
 * Declares the client for invoice EAN requisitions as a blocking interface plus an async extension
 * that repeats every member as a Task-returning ...Async call with the same argument. Commands
 * create, process, send, reset and delete a requisition and refresh its delivery status. Queries
 * fetch one requisition, a page of requisitions, or the generated invoice as a stream with
 * metadata. Nothing in these signatures enforces an order between those steps.
 */
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Api.Streams;

namespace Qualara.Financial.Web.ServiceClients;

public interface IInvoiceEanRequisitionApiServiceClient
{
    /// <summary>
    /// Create, Process and RefreshDeliveryStatus return their own result types, while Delete, Reset
    /// and Send return Unit.
    /// </summary>
    [MustUseReturnValue]
    Response<CreateInvoiceEanRequisitionResult> CreateInvoiceEanRequisition( CreateInvoiceEanRequisitionCommand command );

    [MustUseReturnValue]
    Response<Unit> DeleteEanRequisition( DeleteEanRequisitionCommand command );

    [MustUseReturnValue]
    Response<ProcessEanRequisitionResult> ProcessEanRequisition( ProcessEanRequisitionCommand command );

    [MustUseReturnValue]
    Response<Unit> ResetEanRequisition( ResetEanRequisitionCommand command );

    [MustUseReturnValue]
    Response<Unit> SendEanRequisition( SendEanRequisitionCommand command );

    [MustUseReturnValue]
    Response<RefreshEanRequisitionDeliveryStatusResult> RefreshEanRequisitionDeliveryStatus( RefreshEanRequisitionDeliveryStatusCommand command );

    [MustUseReturnValue]
    Response<GetResult<InvoiceEanRequisition>> GetInvoiceEanRequisition( GetInvoiceEanRequisitionRequest request );

    [MustUseReturnValue]
    Response<GetInvoiceEanRequisitionsPageResult> GetInvoiceEanRequisitionsPage( GetInvoiceEanRequisitionsPageRequest request );

    /// <summary>
    /// The generated invoice comes back as an IStreamWithMetadata rather than as a result object,
    /// so the caller reads the content from a stream.
    /// </summary>
    [MustUseReturnValue]
    Response<IStreamWithMetadata> GetGeneratedEanInvoice( GetGeneratedEanInvoiceRequest request );
}

/// <summary>
/// Every operation above appears again here under an ...Async name with the same parameter, so both
/// lists have to change together.
/// </summary>
public interface IInvoiceEanRequisitionApiServiceAsyncClient : IInvoiceEanRequisitionApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<CreateInvoiceEanRequisitionResult>> CreateInvoiceEanRequisitionAsync( CreateInvoiceEanRequisitionCommand command );

    [MustUseReturnValue]
    Task<Response<Unit>> DeleteEanRequisitionAsync( DeleteEanRequisitionCommand command );

    [MustUseReturnValue]
    Task<Response<ProcessEanRequisitionResult>> ProcessEanRequisitionAsync( ProcessEanRequisitionCommand command );

    [MustUseReturnValue]
    Task<Response<Unit>> ResetEanRequisitionAsync( ResetEanRequisitionCommand command );

    [MustUseReturnValue]
    Task<Response<Unit>> SendEanRequisitionAsync( SendEanRequisitionCommand command );

    [MustUseReturnValue]
    Task<Response<RefreshEanRequisitionDeliveryStatusResult>> RefreshEanRequisitionDeliveryStatusAsync( RefreshEanRequisitionDeliveryStatusCommand command );

    [MustUseReturnValue]
    Task<Response<GetResult<InvoiceEanRequisition>>> GetInvoiceEanRequisitionAsync( GetInvoiceEanRequisitionRequest request );

    [MustUseReturnValue]
    Task<Response<GetInvoiceEanRequisitionsPageResult>> GetInvoiceEanRequisitionsPageAsync( GetInvoiceEanRequisitionsPageRequest request );

    [MustUseReturnValue]
    Task<Response<IStreamWithMetadata>> GetGeneratedEanInvoiceAsync( GetGeneratedEanInvoiceRequest request );
}
