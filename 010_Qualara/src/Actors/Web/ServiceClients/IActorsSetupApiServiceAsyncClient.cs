/*
 * Async counterpart of the actors setup client, extending it so both forms are implemented
 * together. It reads the setup and its defined levels, and resets or updates the setup.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.OrganizationalUnits;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Actors.Web.ServiceClients;

public interface IActorsSetupApiServiceAsyncClient : IActorsSetupApiServiceClient
{
	[MustUseReturnValue]
	Task<Response<GetResult<ActorsSetupInfo>>> GetActorsSetupAsync(GetActorsSetupRequest request);

	[MustUseReturnValue]
	Task<Response<DefinedLevelsInfo>> GetActorsSetupDefinedLevelsAsync(GetActorsSetupDefinedLevelsRequest request);

	/// <summary>
	/// Reset and update both return Unit, so neither returns the resulting setup;
	/// GetActorsSetupAsync reads it.
	/// </summary>
	[MustUseReturnValue]
	Task<Response<Unit>> ResetActorsSetupAsync(ResetActorsSetupCommand command);

	[MustUseReturnValue]
	Task<Response<Unit>> UpdateActorsSetupAsync(UpdateActorsSetupCommand command);
}
