/*
 * Asynchronous vehicle lookup. It extends the synchronous contract, so implementers provide both
 * LookupVehicle and LookupVehicleAsync.
 */
using System.Threading.Tasks;

using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;

namespace Qualara.Dmr.Web.ServiceClients
{
    public interface IDmrLookupApiServiceAsyncClient : IDmrLookupApiServiceClient
    {
        [MustUseReturnValue]
        Task<Response<DmrVehicle>> LookupVehicleAsync(
            LookupVehicleRequest request);
    }
}
