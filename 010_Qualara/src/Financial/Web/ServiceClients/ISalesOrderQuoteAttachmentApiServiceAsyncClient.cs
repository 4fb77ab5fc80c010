/*
 * Extends the synchronous attachment client with awaitable versions of creating, deleting,
 * updating and reading sales order quote attachments, singly, as a set or by page. Because of the
 * inheritance, an implementation must provide both sets of members.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;


namespace Qualara.Financial.Web.ServiceClients;

public interface ISalesOrderQuoteAttachmentApiServiceAsyncClient : ISalesOrderQuoteAttachmentApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<CreateResult>> CreateSalesOrderQuoteAttachmentAsync(
        CreateSalesOrderQuoteAttachmentCommand command);

    /// <summary>
    /// Deletion returns a DeleteResultCode rather than Unit, so callers get a code back to inspect,
    /// not just the Response.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<DeleteResultCode>> DeleteSalesOrderQuoteAttachmentAsync(
        DeleteSalesOrderQuoteAttachmentCommand command);

    [MustUseReturnValue]
    Task<Response<GetResult<SalesOrderQuoteAttachment>>> GetSalesOrderQuoteAttachmentAsync(
        GetSalesOrderQuoteAttachmentRequest request);

    [MustUseReturnValue]
    Task<Response<GetSalesOrderQuoteAttachmentsResult>> GetSalesOrderQuoteAttachmentsAsync(
        GetSalesOrderQuoteAttachmentsRequest request);

    [MustUseReturnValue]
    Task<Response<SalesOrderQuotesAttachmentPagedResult>> GetSalesOrderQuotesAttachmentPageAsync(
        GetSalesOrderQuotesAttachmentPageRequest request);

    [MustUseReturnValue]
    Task<Response<Unit>> UpdateSalesOrderQuoteAttachmentAsync(
        UpdateSalesOrderQuoteAttachmentCommand command);
}
