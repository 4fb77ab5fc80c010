/*
 * Declares the awaitable receipt client, which extends IReceiptApiServiceClient. Implementers must
 * supply the four synchronous receipt operations as well as these Task-returning twins for create,
 * page retrieval, removal and update.
 */
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;

namespace Qualara.Accounting.Web.ServiceClients
{
    public interface IReceiptApiServiceAsyncClient : IReceiptApiServiceClient
    {
        [MustUseReturnValue]
        Task<Response<ReceiptCreationResult>> CreateReceiptAsync(CreateReceiptCommand command);

        [MustUseReturnValue]
        Task<Response<GetReceiptsPageResult>> GetReceiptsPageAsync(GetReceiptsPageRequest request);

        [MustUseReturnValue]
        Task<Response<RemoveReceiptResult>> RemoveReceiptAsync(RemoveReceiptCommand command);

        [MustUseReturnValue]
        Task<Response<UpdateReceiptResult>> UpdateReceiptAsync(UpdateReceiptCommand command);
    }
}
