/*
 * Synchronous contract to read, reset and update the actors setup and to read its defined levels.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.OrganizationalUnits;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Actors.Web.ServiceClients;

public interface IActorsSetupApiServiceClient
{
    [MustUseReturnValue]
    Response<GetResult<ActorsSetupInfo>> GetActorsSetup(GetActorsSetupRequest request);

    /// <summary>
    /// Returns DefinedLevelsInfo directly in the Response, without the GetResult wrapper that
    /// GetActorsSetup uses.
    /// </summary>
    [MustUseReturnValue]
    Response<DefinedLevelsInfo> GetActorsSetupDefinedLevels(GetActorsSetupDefinedLevelsRequest request);

    [MustUseReturnValue]
    Response<Unit> ResetActorsSetup(ResetActorsSetupCommand command);

    [MustUseReturnValue]
    Response<Unit> UpdateActorsSetup(UpdateActorsSetupCommand command);
}
