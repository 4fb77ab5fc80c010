/*
 * Adds awaitable forms of creating a rental exclusion and reading rental availability for a
 * period. Implementers must also supply the synchronous methods it extends.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients;

public interface IRentalsAvailabilityApiServiceAsyncClient : IRentalsAvailabilityApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<Unit>> CreateRentalExclusionAsync(CreateRentalExclusionCommand command);

    [MustUseReturnValue]
    Task<Response<RentalsAvailabilityForPeriod>> GetRentalsAvailabilityAsync(GetRentalsAvailabilityRequest request);
}
