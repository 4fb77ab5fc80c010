/*
 * Declares two blocking existence checks. One yields a List of SchedulingDataExistenceResult for a
 * CheckSchedulingRelatedDataRequest, and the other yields a bool.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;

using System.Collections.Generic;

namespace Qualara.Scheduling.Web.ServiceClients
{
	public interface ISchedulingDataExistenceApiServiceClient
	{
		[MustUseReturnValue]
		Response<List<SchedulingDataExistenceResult>> CheckSchedulingRelatedData(
			CheckSchedulingRelatedDataRequest request);

		[MustUseReturnValue]
		Response<bool> CheckTaskWorklogExistence(CheckTaskWorklogExistenceRequest request);
	}
}
