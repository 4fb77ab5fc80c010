/*
 * Defines the sales order attachment client in two layers. ISalesOrderAttachmentApiServiceClient
 * holds seven blocking calls, and ISalesOrderAttachmentApiServiceAsyncClient inherits it and adds
 * an Async twin for each, with the same parameter type and the same Response<T> wrapped in a Task.
 * Whoever implements the async interface must therefore supply both forms of every call.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

using System.Collections.Generic;
using System.Threading.Tasks;

namespace Qualara.Financial.Web.ServiceClients
{
    /// <summary>
    /// Api client specification
    /// </summary>
    public interface ISalesOrderAttachmentApiServiceAsyncClient : ISalesOrderAttachmentApiServiceClient
    {
        [MustUseReturnValue]
        Task<Response<CreateResult>> CreateSalesOrderAttachmentAsync(CreateSalesOrderAttachmentCommand command);

        /// <summary>
        /// Delete reports a DeleteResultCode inside the Response, whereas update returns Unit.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<DeleteResultCode>> DeleteSalesOrderAttachmentAsync(DeleteSalesOrderAttachmentCommand command);

        /// <summary>
        /// The three reads have different shapes: GetAll returns a bare IList, the dispatch query
        /// returns a GetListResult, and the single lookup returns a GetResult.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<IList<SalesOrderAttachment>>> GetAllSalesOrderAttachmentsAsync(GetAllSalesOrderAttachmentsRequest request);

        [MustUseReturnValue]
        Task<Response<GetResult<SalesOrderAttachment>>> GetSalesOrderAttachmentAsync(GetSalesOrderAttachmentRequest request);

        [MustUseReturnValue]
        Task<Response<GetListResult<SalesOrderAttachment>>> GetSalesOrderAttachmentsByDispatchAsync(GetSalesOrderAttachmentsByDispatchRequest request);

        /// <summary>
        /// This paged query uses its own SalesOrdersAttachmentPagedResult type rather than a list
        /// wrapper.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<SalesOrdersAttachmentPagedResult>> GetSalesOrdersAttachmentPageAsync(GetSalesOrdersAttachmentPageRequest request);

        [MustUseReturnValue]
        Task<Response<Unit>> UpdateSalesOrderAttachmentAsync(UpdateSalesOrderAttachmentCommand command);
    }

    /// <summary>
    /// Api client sync/async specifications
    /// </summary>
    public interface ISalesOrderAttachmentApiServiceClient
    {
        /// <summary>
        /// Blocking counterparts of the calls above; each async method must return the same payload
        /// type as its method here.
        /// </summary>
        [MustUseReturnValue]
        Response<CreateResult> CreateSalesOrderAttachment(CreateSalesOrderAttachmentCommand command);

        [MustUseReturnValue]
        Response<DeleteResultCode> DeleteSalesOrderAttachment(DeleteSalesOrderAttachmentCommand command);

        [MustUseReturnValue]
        Response<IList<SalesOrderAttachment>> GetAllSalesOrderAttachments(GetAllSalesOrderAttachmentsRequest request);

        [MustUseReturnValue]
        Response<GetResult<SalesOrderAttachment>> GetSalesOrderAttachment(GetSalesOrderAttachmentRequest request);

        [MustUseReturnValue]
        Response<GetListResult<SalesOrderAttachment>> GetSalesOrderAttachmentsByDispatch(GetSalesOrderAttachmentsByDispatchRequest request);

        [MustUseReturnValue]
        Response<SalesOrdersAttachmentPagedResult> GetSalesOrdersAttachmentPage(GetSalesOrdersAttachmentPageRequest request);

        [MustUseReturnValue]
        Response<Unit> UpdateSalesOrderAttachment(UpdateSalesOrderAttachmentCommand command);
    }
}
