/*
 * Configuration API under the System feature, with proxy generation suppressed. Unlike the
 * diagnostic, messaging and system services, it has no AllowsIncompleteTenant attribute.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Requests;
using Qualara.Core.Features;
using Qualara.Core.Roslyn;
using Qualara.Core.Versioning;

namespace Qualara.Core.Contract.Service
{
	[ApiService]
	[Feature(FeaturesSystemNames.System)]
	[SuppressGenerateApiServiceProxy]
	public interface IConfigApiService
	{
		/// <summary>
		/// Only this method skips generation for gateway, service and UI clients, because
		/// GetVersionInfo carries no such attribute.
		/// </summary>
		[MustUseReturnValue]
		[ApiMethodGeneration(ApiClient = ApiClient.Gateway | ApiClient.Service | ApiClient.Ui, SkipGeneration = BooleanOption.True)]
		Response<int> GetHeartbitPeriod(GetHeartbitPeriodRequest request);

		[MustUseReturnValue]
		Response<GetResult<VersionInfo>> GetVersionInfo(GetVersionInfoRequest request);
	}
}
