/*
 * Declares the blocking task state contract: create, update and remove, three bool checks, and
 * reads that return different model types. TaskState, TaskStateEntity and
 * TaskStateEntityResourceEditModel all appear as payloads, so a caller must pick the method whose
 * payload type it needs.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

using System.Collections.Generic;

namespace Qualara.Scheduling.Web.ServiceClients
{
	public interface ITaskStateApiServiceClient
	{
		[MustUseReturnValue]
		Response<bool> CheckTaskStateSystemNameUnique(CheckTaskStateSystemNameUniqueRequest request);

		/// <summary>
		/// Creation yields a CreateResult, while update and removal yield only Unit.
		/// </summary>
		[MustUseReturnValue]
		Response<CreateResult> CreateTaskState(CreateTaskStateCommand command);
		
		[MustUseReturnValue]
		Response<IList<TaskState>> GetAllTaskStates(GetAllTaskStatesRequest request);

		[MustUseReturnValue]
		Response<GetResult<TaskStateEntityResourceEditModel>> GetTaskState(GetTaskStateRequest request);

		[MustUseReturnValue]
		Response<GetResult<TaskState>> GetTaskStateById(GetTaskStateByIdRequest request);

		[MustUseReturnValue]
		Response<GetResult<TaskStateEntity>> GetTaskStateBySystemName(GetTaskStateBySystemNameRequest request);

		/// <summary>
		/// Results are keyed by int and wrapped in ResponseList rather than Response.
		/// </summary>
		[MustUseReturnValue]
		ResponseList<KeyedResult<int, TaskStateEntityResourceEditModel>> GetTaskStates(
			GetTaskStatesRequest request);

		[MustUseReturnValue]
		ResponseList<TaskStateEntity> GetTaskStatesBySystemNames(GetTaskStatesBySystemNamesRequest request);
		
		[MustUseReturnValue]
		Response<bool> IsStateUsed(IsStateUsedRequest request);

		[MustUseReturnValue]
		Response<bool> IsTaskStateDisplayNameUnique(IsTaskStateDisplayNameUniqueRequest request);
		
		[MustUseReturnValue]
		Response<Unit> RemoveTaskState(RemoveTaskStateCommand command);

		[MustUseReturnValue]
		Response<Unit> UpdateTaskState(UpdateTaskStateCommand command);
	}
}
