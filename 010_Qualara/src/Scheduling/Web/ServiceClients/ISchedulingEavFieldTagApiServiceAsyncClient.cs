/*
 * Adds awaitable create, read, list, update and delete calls for EAV field tags to the synchronous
 * client it extends. Each call keeps the argument and payload of its blocking twin.
 */
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.EavFieldTags;
using Qualara.Core.Contract.Api.EavFields.Entities;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Scheduling.Web.ServiceClients
{
	public interface ISchedulingEavFieldTagApiServiceAsyncClient : ISchedulingEavFieldTagApiServiceClient
	{
		/// <summary>
		/// Creation yields a CreateResult, while update and delete carry only Unit.
		/// </summary>
		[MustUseReturnValue]
		Task<Response<CreateResult>> CreateEavFieldTagAsync(CreateEavFieldTagCommand command);

		[MustUseReturnValue]
		Task<Response<Unit>> DeleteEavFieldTagAsync(DeleteEavFieldTagCommand command);

		[MustUseReturnValue]
		Task<Response<GetResult<EavFieldTag>>> GetEavFieldTagAsync(GetEavFieldTagRequest request);

		[MustUseReturnValue]
		Task<Response<GetListResult<EavFieldTag>>> GetEavFieldTagsAsync(GetEavFieldTagsRequest request);

		[MustUseReturnValue]
		Task<Response<Unit>> UpdateEavFieldTagAsync(UpdateEavFieldTagCommand command);
	}
}
