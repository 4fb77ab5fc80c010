/*
 * Declares the awaitable form of the payment term client. It inherits every synchronous member of
 * IPaymentTermApiServiceClient and adds one Task-returning method for each of them, with the same
 * argument and the same response type inside the Task.
 */
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients
{
    /// <summary>
    /// Because of this inheritance, an implementer must supply both the blocking members and these
    /// Task-based ones.
    /// </summary>
    public interface IPaymentTermApiServiceAsyncClient : IPaymentTermApiServiceClient
    {
        [MustUseReturnValue]
        Task<Response<int>> CreatePaymentTermAsync(CreatePaymentTermCommand command);

        [MustUseReturnValue]
        Task<Response<DeleteResultCode>> DeletePaymentTermAsync(DeletePaymentTermCommand command);

        [MustUseReturnValue]
        Task<Response<GetResult<PaymentTerm>>> GetPaymentTermAsync(GetPaymentTermRequest request);

        [MustUseReturnValue]
        Task<ResponseList<KeyedResult<int, PaymentTerm>>> GetPaymentTermsAsync(GetPaymentTermsRequest request);

        [MustUseReturnValue]
        Task<Response<bool>> IsPaymentTermIdentifierUniqueAsync(IsPaymentTermIdentifierUniqueRequest request);

        [MustUseReturnValue]
        Task<Response<Unit>> UpdatePaymentTermAsync(UpdatePaymentTermCommand command);
    }
}
