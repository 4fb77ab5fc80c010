/*
 * Extends the synchronous task priority client with one awaitable lookup that returns
 * TaskPriorityEntity values keyed by int in a ResponseList.
 */
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Scheduling.Web.ServiceClients
{
	public interface ITaskPriorityApiServiceAsyncClient : ITaskPriorityApiServiceClient
	{
		[MustUseReturnValue]
		Task<ResponseList<KeyedResult<int, TaskPriorityEntity>>> GetTaskPrioritiesAsync(
			GetTaskPrioritiesRequest request);
	}
}
