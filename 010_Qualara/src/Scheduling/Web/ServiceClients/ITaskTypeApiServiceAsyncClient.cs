/*
 * Extends the synchronous task type client with awaitable archive, create, read, list, uniqueness
 * check and update calls. Each call keeps the argument and payload of its blocking twin.
 */
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

using System.Collections.Generic;

namespace Qualara.Scheduling.Web.ServiceClients
{
	public interface ITaskTypeApiServiceAsyncClient : ITaskTypeApiServiceClient
	{
		/// <summary>
		/// Archiving returns a TaskTypeArchiveResultCode rather than Unit, so the outcome comes
		/// back as a code.
		/// </summary>
		[MustUseReturnValue]
		Task<Response<TaskTypeArchiveResultCode>> ArchiveTaskTypeAsync(ArchiveTaskTypeCommand command);

		[MustUseReturnValue]
		Task<Response<int>> CreateTaskTypeAsync(CreateTaskTypeCommand command);

		[MustUseReturnValue]
		Task<Response<GetResult<TaskType>>> GetTaskTypeAsync(GetTaskTypeRequest request);

		[MustUseReturnValue]
		Task<Response<GetResult<TaskType>>> GetTaskTypeBySystemNameAsync(GetTaskTypeBySystemNameRequest request);

		[MustUseReturnValue]
		Task<Response<IReadOnlyList<TaskType>>> GetTaskTypesAsync(GetTaskTypesRequest request);

		/// <summary>
		/// Keyed by string here, unlike the int-keyed ResponseList results of the task state and
		/// task priority clients.
		/// </summary>
		[MustUseReturnValue]
		Task<ResponseList<KeyedResult<string, TaskType>>> GetTaskTypesBySystemNamesAsync(
			GetTaskTypesBySystemNamesRequest request);

		[MustUseReturnValue]
		Task<Response<bool>> IsTaskTypeSystemNameUniqueAsync(IsTaskTypeSystemNameUniqueRequest request);
		
		[MustUseReturnValue]
		Task<Response<Unit>> UpdateTaskTypeAsync(UpdateTaskTypeCommand command);
	}
}
