/*
 * Blocking receipt client contract covering create, paged retrieval, removal and update. Commands
 * drive the changes while the page call takes a request, and each member returns its own result
 * type inside Response.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;

namespace Qualara.Accounting.Web.ServiceClients
{
    public interface IReceiptApiServiceClient
    {
        [MustUseReturnValue]
        Response<ReceiptCreationResult> CreateReceipt(CreateReceiptCommand command);

        [MustUseReturnValue]
        Response<GetReceiptsPageResult> GetReceiptsPage(GetReceiptsPageRequest request);

        [MustUseReturnValue]
        Response<RemoveReceiptResult> RemoveReceipt(RemoveReceiptCommand command);

        [MustUseReturnValue]
        Response<UpdateReceiptResult> UpdateReceipt(UpdateReceiptCommand command);
    }
}
