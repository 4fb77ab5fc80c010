/*
 * Declares a single query that returns RevenueEntriesResult for a GetRevenueEntriesRequest. It
 * comes in sync form and, through the extending async interface, as a Task.
 */
#nullable disable
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;

namespace Qualara.Inventory.Web.ServiceClients;

public interface IRevenueApiServiceClient
{
    [MustUseReturnValue]
    Response<RevenueEntriesResult> GetRevenueEntries(GetRevenueEntriesRequest request);
}

public interface IRevenueApiServiceAsyncClient : IRevenueApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<RevenueEntriesResult>> GetRevenueEntriesAsync(GetRevenueEntriesRequest request);
}
