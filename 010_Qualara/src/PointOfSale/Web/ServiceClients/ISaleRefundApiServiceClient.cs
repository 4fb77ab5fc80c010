/*
 * Blocking sale refund client. Discard and reprint return Response<Unit>, a single refund comes
 * inside a GetResult, and every member is marked MustUseReturnValue.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.PointOfSale.Web.ServiceClients;

public interface ISaleRefundApiServiceClient
{
    [MustUseReturnValue]
    Response<Unit> DiscardSaleRefund(DiscardSaleRefundCommand command);

    [MustUseReturnValue]
    Response<GetResult<SaleRefund>> GetSaleRefund(GetSaleRefundRequest request);

    /// <summary>
    /// The only member here that returns ResponseList, with one KeyedResult per int key.
    /// </summary>
    [MustUseReturnValue]
    ResponseList<KeyedResult<int, SaleRefund>> GetSaleRefunds(GetSaleRefundsRequest request);

    [MustUseReturnValue]
    Response<Unit> ReprintSaleRefundReceipt(ReprintSaleRefundReceiptCommand command);
}
