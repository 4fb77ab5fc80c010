/*
 * Each method takes a command and returns Response<Unit>. Together they switch request, response
 * or EF audit logging on or off, run a runtime console command, or reset caches. The attributes
 * place the service under the System feature, allow calls for an incomplete tenant, skip
 * generation for gateway, service and UI clients, and suppress proxy generation.
 */
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Service;
using Qualara.Core.Features;
using Qualara.Core.Roslyn;
using Qualara.Core.Server.Roslyn;
using Qualara.Core.Tenant;

namespace Qualara.Core.Contract.Service.Diagnostic
{
	[ApiService]
	[ApiServiceGeneration(ApiClient = ApiClient.Gateway | ApiClient.Service | ApiClient.Ui, SkipGeneration = BooleanOption.True)]
	[Feature(FeaturesSystemNames.System)]
	[AllowsIncompleteTenant]
	[SuppressGenerateApiServiceProxy]
	public interface IDiagnosticApiService
	{
		/// <summary>
		/// The request logging toggles are synchronous, while the response and EF audit toggles,
		/// and the cache reset, return a Task.
		/// </summary>
		[MustUseReturnValue]
		Response<Unit> TurnRequestLoggingOn(TurnRequestLoggingOnCommand command);

		[MustUseReturnValue]
		Response<Unit> TurnRequestLoggingOff(TurnRequestLoggingOffCommand command);

		[MustUseReturnValue]
		Task<Response<Unit>> TurnResponseLoggingOnAsync(TurnResponseLoggingOnCommand command);

		[MustUseReturnValue]
		Task<Response<Unit>> TurnResponseLoggingOffAsync(TurnResponseLoggingOffCommand command);

		[MustUseReturnValue]
		[SuppressApiServiceMethodNamingPolicyCheck]
		Response<Unit> RunRuntimeConsoleCommand(RunRuntimeConsoleCommand command);

		[MustUseReturnValue]
		Task<Response<Unit>> TurnEfAuditLoggingOnAsync(TurnEfAuditLoggingOnCommand command);

		[MustUseReturnValue]
		Task<Response<Unit>> TurnEfAuditLoggingOffAsync(TurnEfAuditLoggingOffCommand command);

		[MustUseReturnValue]
		Task<Response<Unit>> ResetCachesAsync(ResetCachesCommand command);
	}
}
