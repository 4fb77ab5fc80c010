/*
 * Declares the blocking task type contract. Creation returns a bare int, update returns Unit and
 * archiving returns a TaskTypeArchiveResultCode.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

using System.Collections.Generic;

namespace Qualara.Scheduling.Web.ServiceClients
{
	public interface ITaskTypeApiServiceClient
	{
		[MustUseReturnValue]
		Response<TaskTypeArchiveResultCode> ArchiveTaskType(ArchiveTaskTypeCommand command);

		[MustUseReturnValue]
		Response<int> CreateTaskType(CreateTaskTypeCommand command);

		/// <summary>
		/// GetTaskType and GetTaskTypeBySystemName both yield a GetResult of TaskType and differ
		/// only in their request type.
		/// </summary>
		[MustUseReturnValue]
		Response<GetResult<TaskType>> GetTaskType(GetTaskTypeRequest request);

		[MustUseReturnValue]
		Response<GetResult<TaskType>> GetTaskTypeBySystemName(GetTaskTypeBySystemNameRequest request);

		/// <summary>
		/// Returns an IReadOnlyList inside Response, while the system-name batch returns
		/// string-keyed results in a ResponseList.
		/// </summary>
		[MustUseReturnValue]
		Response<IReadOnlyList<TaskType>> GetTaskTypes(GetTaskTypesRequest request);

		[MustUseReturnValue]
		ResponseList<KeyedResult<string, TaskType>> GetTaskTypesBySystemNames(GetTaskTypesBySystemNamesRequest request);

		[MustUseReturnValue]
		Response<bool> IsTaskTypeSystemNameUnique(IsTaskTypeSystemNameUniqueRequest request);
		
		[MustUseReturnValue]
		Response<Unit> UpdateTaskType(UpdateTaskTypeCommand command);
	}
}
