/*
 * API service in the System feature and the global database context that returns background
 * workers status; its attributes suppress generation of an API service proxy.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Data;
using Qualara.Core.Features;
using Qualara.Core.Roslyn;

namespace Qualara.Core.Workers
{
	[ApiService]
	[Feature("System")]
	[GlobalDatabaseContext]
	[SuppressGenerateApiServiceProxy]
	public interface IBackgroundWorkersApiService
	{
		[MustUseReturnValue]
		Response<BackgroundWorkersStatusResult> GetBackgroundWorkersStatus(
			GetBackgroundWorkersStatusRequest request);
	}
}
