/*
 * Awaitable form of the loyalty-points payment client. Both members wrap in a Task the result-code
 * Response of the synchronous member they mirror, and the interface inherits that synchronous
 * form.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using System.Threading.Tasks;

namespace Qualara.PointOfSale.Web.ServiceClients;

public interface ISaleLoyaltyPointsApiServiceAsyncClient : ISaleLoyaltyPointsApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<CreateLoyaltyPointsPaymentResultCode>> CreateLoyaltyPointsPaymentAsync(CreateLoyaltyPointsPaymentCommand command);

    [MustUseReturnValue]
    Task<Response<DiscardLoyaltyPointsPaymentResultCode>> DiscardLoyaltyPointsPaymentAsync(DiscardLoyaltyPointsPaymentCommand command);
}
