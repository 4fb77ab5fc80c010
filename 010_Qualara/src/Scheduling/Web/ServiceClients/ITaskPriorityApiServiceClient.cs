/*
 * Declares one blocking lookup that returns task priorities as int-keyed results inside a
 * ResponseList.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Scheduling.Web.ServiceClients
{
	public interface ITaskPriorityApiServiceClient
	{
		[MustUseReturnValue]
		ResponseList<KeyedResult<int, TaskPriorityEntity>> GetTaskPriorities(GetTaskPrioritiesRequest request);
	}
}
