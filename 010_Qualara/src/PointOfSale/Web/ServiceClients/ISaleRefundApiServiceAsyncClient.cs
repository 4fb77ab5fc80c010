/*
 * Awaitable form of the sale refund client, inheriting the blocking interface and wrapping each of
 * its results in a Task.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using System.Threading.Tasks;

namespace Qualara.PointOfSale.Web.ServiceClients;

public interface ISaleRefundApiServiceAsyncClient : ISaleRefundApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<Unit>> DiscardSaleRefundAsync(DiscardSaleRefundCommand command);

    [MustUseReturnValue]
    Task<Response<GetResult<SaleRefund>>> GetSaleRefundAsync(GetSaleRefundRequest request);

    /// <summary>
    /// Returns ResponseList rather than Response. Its KeyedResult entries pair an int key with a
    /// SaleRefund.
    /// </summary>
    [MustUseReturnValue]
    Task<ResponseList<KeyedResult<int, SaleRefund>>> GetSaleRefundsAsync(GetSaleRefundsRequest request);

    [MustUseReturnValue]
    Task<Response<Unit>> ReprintSaleRefundReceiptAsync(ReprintSaleRefundReceiptCommand command);
}
