/*
 * Declares synchronous creation of rental exclusions and retrieval of rental availability for a
 * period.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients;

public interface IRentalsAvailabilityApiServiceClient
{
    [MustUseReturnValue]
    Response<Unit> CreateRentalExclusion(CreateRentalExclusionCommand command);

    [MustUseReturnValue]
    Response<RentalsAvailabilityForPeriod> GetRentalsAvailability(GetRentalsAvailabilityRequest request);
}
