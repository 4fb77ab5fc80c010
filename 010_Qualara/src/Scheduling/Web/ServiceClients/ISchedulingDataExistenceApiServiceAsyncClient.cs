/*
 * Extends the synchronous data existence client with awaitable checks. One returns a list of
 * SchedulingDataExistenceResult, and the other returns a single bool for task worklogs.
 */
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;

using System.Collections.Generic;

namespace Qualara.Scheduling.Web.ServiceClients
{
	public interface ISchedulingDataExistenceApiServiceAsyncClient : ISchedulingDataExistenceApiServiceClient
	{
		[MustUseReturnValue]
		Task<Response<List<SchedulingDataExistenceResult>>> CheckSchedulingRelatedDataAsync(
			CheckSchedulingRelatedDataRequest request);

		[MustUseReturnValue]
		Task<Response<bool>> CheckTaskWorklogExistenceAsync(CheckTaskWorklogExistenceRequest request);
	}
}
