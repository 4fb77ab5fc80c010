/*
 * Async counterpart for field tags that extends the synchronous tag client, so implementers supply
 * both forms. Create returns a CreateResult rather than an int, delete and update return Unit, and
 * reads return a GetResult or a GetListResult.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Api.EavFieldTags;
using Qualara.Core.Contract.Api.EavFields.Entities;

namespace Qualara.Actors.Web.ServiceClients;

public interface IActorsEavFieldTagApiServiceAsyncClient : IActorsEavFieldTagApiServiceClient
{
	[MustUseReturnValue]
	Task<Response<CreateResult>> CreateEavFieldTagAsync(CreateEavFieldTagCommand command);

	/// <summary>
	/// Unit carries no payload, so the Response itself is what a caller checks.
	/// </summary>
	[MustUseReturnValue]
	Task<Response<Unit>> DeleteEavFieldTagAsync(DeleteEavFieldTagCommand command);

	[MustUseReturnValue]
	Task<Response<GetResult<EavFieldTag>>> GetEavFieldTagAsync(GetEavFieldTagRequest request);

	[MustUseReturnValue]
	Task<Response<GetListResult<EavFieldTag>>> GetEavFieldTagsAsync(GetEavFieldTagsRequest request);

	[MustUseReturnValue]
	Task<Response<Unit>> UpdateEavFieldTagAsync(UpdateEavFieldTagCommand command);
}
