/*
 * Blocking client with one member that takes a refund receipt assignment command and returns
 * Response<Unit>, which carries no payload.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.PointOfSale.Web.ServiceClients;

public interface ISaleRefundAgentApiServiceClient
{
    [MustUseReturnValue]
    Response<Unit> AssignSaleRefundReceipt(AssignSaleRefundReceiptCommand command);
}
