/*
 * Blocking client for creating and discarding a loyalty-points payment. Each call returns only a
 * result code inside a Response, and both members carry MustUseReturnValue.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;

namespace Qualara.PointOfSale.Web.ServiceClients;

public interface ISaleLoyaltyPointsApiServiceClient
{
    [MustUseReturnValue]
    Response<CreateLoyaltyPointsPaymentResultCode> CreateLoyaltyPointsPayment(CreateLoyaltyPointsPaymentCommand command);

    [MustUseReturnValue]
    Response<DiscardLoyaltyPointsPaymentResultCode> DiscardLoyaltyPointsPayment(DiscardLoyaltyPointsPaymentCommand command);
}
