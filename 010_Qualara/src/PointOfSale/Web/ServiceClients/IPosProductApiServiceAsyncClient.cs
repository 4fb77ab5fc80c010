/*
 * Extends the blocking product usage query with a task-returning form; both yield a
 * PosProductUsagesResult inside a Response, so implementers supply two methods.
 */
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;

namespace Qualara.PointOfSale.Web.ServiceClients;

public interface IPosProductApiServiceAsyncClient : IPosProductApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<PosProductUsagesResult>> GetPosProductUsagesAsync(GetPosProductUsagesRequest request);
}
