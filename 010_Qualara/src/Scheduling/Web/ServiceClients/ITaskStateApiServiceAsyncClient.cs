/*
 * Adds awaitable versions of every task state call to the synchronous client it extends, with the
 * same argument and payload types. The reads come in three shapes. An IList of TaskState holds all
 * states, a GetResult holds a single state, and a ResponseList holds batches keyed by int or
 * fetched by system names.
 */
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

using System.Collections.Generic;

namespace Qualara.Scheduling.Web.ServiceClients
{
	public interface ITaskStateApiServiceAsyncClient : ITaskStateApiServiceClient
	{
		/// <summary>
		/// Returns only a bool, like IsStateUsedAsync and IsTaskStateDisplayNameUniqueAsync.
		/// </summary>
		[MustUseReturnValue]
		Task<Response<bool>> CheckTaskStateSystemNameUniqueAsync(CheckTaskStateSystemNameUniqueRequest request);

		[MustUseReturnValue]
		Task<Response<CreateResult>> CreateTaskStateAsync(CreateTaskStateCommand command);
		
		[MustUseReturnValue]
		Task<Response<IList<TaskState>>> GetAllTaskStatesAsync(GetAllTaskStatesRequest request);

		[MustUseReturnValue]
		Task<Response<GetResult<TaskStateEntityResourceEditModel>>> GetTaskStateAsync(GetTaskStateRequest request);

		/// <summary>
		/// Returns TaskState, while GetTaskStateAsync returns TaskStateEntityResourceEditModel and
		/// the system-name lookup returns TaskStateEntity.
		/// </summary>
		[MustUseReturnValue]
		Task<Response<GetResult<TaskState>>> GetTaskStateByIdAsync(GetTaskStateByIdRequest request);

		[MustUseReturnValue]
		Task<Response<GetResult<TaskStateEntity>>> GetTaskStateBySystemNameAsync(
			GetTaskStateBySystemNameRequest request);

		[MustUseReturnValue]
		Task<ResponseList<KeyedResult<int, TaskStateEntityResourceEditModel>>> GetTaskStatesAsync(
			GetTaskStatesRequest request);

		[MustUseReturnValue]
		Task<ResponseList<TaskStateEntity>> GetTaskStatesBySystemNamesAsync(GetTaskStatesBySystemNamesRequest request);
		
		[MustUseReturnValue]
		Task<Response<bool>> IsStateUsedAsync(IsStateUsedRequest request);

		[MustUseReturnValue]
		Task<Response<bool>> IsTaskStateDisplayNameUniqueAsync(IsTaskStateDisplayNameUniqueRequest request);
		
		[MustUseReturnValue]
		Task<Response<Unit>> RemoveTaskStateAsync(RemoveTaskStateCommand command);

		[MustUseReturnValue]
		Task<Response<Unit>> UpdateTaskStateAsync(UpdateTaskStateCommand command);
	}
}
