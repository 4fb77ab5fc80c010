/*
 * Synchronous vehicle lookup contract that returns the found vehicle wrapped in a Response.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;

namespace Qualara.Dmr.Web.ServiceClients
{
    public interface IDmrLookupApiServiceClient
    {
        [MustUseReturnValue]
        Response<DmrVehicle> LookupVehicle(
            LookupVehicleRequest request);        
    }
}
