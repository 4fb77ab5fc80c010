/*
 * Declares the blocking calls for managing sales order quote attachments. Create returns a
 * CreateResult, delete a DeleteResultCode and update a Unit. Three reads fetch one attachment, a
 * result set or a paged result, each wrapped in Response.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;


namespace Qualara.Financial.Web.ServiceClients;

public interface ISalesOrderQuoteAttachmentApiServiceClient
{
    [MustUseReturnValue]
    Response<CreateResult> CreateSalesOrderQuoteAttachment(CreateSalesOrderQuoteAttachmentCommand command);

    [MustUseReturnValue]
    Response<DeleteResultCode> DeleteSalesOrderQuoteAttachment(DeleteSalesOrderQuoteAttachmentCommand command);

    [MustUseReturnValue]
    Response<GetResult<SalesOrderQuoteAttachment>> GetSalesOrderQuoteAttachment(
        GetSalesOrderQuoteAttachmentRequest request);

    /// <summary>
    /// This read returns a dedicated GetSalesOrderQuoteAttachmentsResult type, not the
    /// GetListResult used by the quote revisions read.
    /// </summary>
    [MustUseReturnValue]
    Response<GetSalesOrderQuoteAttachmentsResult> GetSalesOrderQuoteAttachments(
        GetSalesOrderQuoteAttachmentsRequest request);

    [MustUseReturnValue]
    Response<SalesOrderQuotesAttachmentPagedResult> GetSalesOrderQuotesAttachmentPage(
        GetSalesOrderQuotesAttachmentPageRequest request);

    [MustUseReturnValue]
    Response<Unit> UpdateSalesOrderQuoteAttachment(UpdateSalesOrderQuoteAttachmentCommand command);
}
