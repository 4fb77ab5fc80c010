/*
 * Declares the blocking calls for sales subscription attachments: creating one returns a
 * CreateResult and listing returns a GetListResult of attachments.
 */
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Api.Attributes;

namespace Qualara.Financial.Web.ServiceClients
{
    public interface ISalesSubscriptionAttachmentApiServiceClient
    {
        [MustUseReturnValue]
        Response<CreateResult> CreateSalesSubscriptionAttachment(CreateSalesSubscriptionAttachmentCommand command);
        /// <summary>
        /// Deleting returns a DeleteResultCode, not Unit, so the result carries a code for the
        /// outcome.
        /// </summary>
        [MustUseReturnValue]
        Response<DeleteResultCode> DeleteSalesSubscriptionAttachment(DeleteSalesSubscriptionAttachmentCommand command);
        [MustUseReturnValue]
        Response<GetListResult<SalesSubscriptionAttachment>> GetSalesSubscriptionAttachments(GetSalesSubscriptionAttachmentsRequest request);
    }
}
