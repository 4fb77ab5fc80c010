/*
 * System API covering heartbeat, service info, database update, metadata package body download and
 * upload, tenant metadata update, online and metadata-updated notifications, and running model
 * initializers. Methods that take a command return Response<Unit>, and methods that take a request
 * return data. It extends ISystemApiServiceAsync, which adds an async heartbeat and an outgoing
 * message resend. Its attributes set the System feature, allow incomplete tenants, skip generation
 * for gateway, service and UI clients, and suppress proxy generation.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Commands;
using Qualara.Core.Contract.Requests;
using Qualara.Core.Contract.Service.System.Heartbeat;
using Qualara.Core.Features;
using Qualara.Core.Roslyn;
using Qualara.Core.Tenant;

namespace Qualara.Core.Contract.Service.System
{
	[ApiService]
	[ApiServiceGeneration(ApiClient = ApiClient.Gateway | ApiClient.Service | ApiClient.Ui, SkipGeneration = BooleanOption.True)]
	[Feature(FeaturesSystemNames.System)]
	[AllowsIncompleteTenant]
	[SuppressGenerateApiServiceProxy]
	public interface ISystemApiService : ISystemApiServiceAsync
	{
		/// <summary>
		/// Synchronous twin of HeartbeatAsync in the async base interface.
		/// </summary>
		[MustUseReturnValue]
		Response<HeartbeatResult> Heartbeat(HeartbeatRequest request);

		[MustUseReturnValue]
		Response<ServiceInfo> GetServiceInfo(GetServiceInfoRequest request);

		[MustUseReturnValue]
		Response<Unit> UpdateDatabase(UpdateDatabaseCommand command);

		[MustUseReturnValue]
		Response<string> GetMetadataPackageBody(GetMetadataPackageBodyRequest request);

		[MustUseReturnValue]
		Response<Unit> UploadMetadataPackage(UploadMetadataPackageCommand command);

		[MustUseReturnValue]
		Response<Unit> UpdateTenantsMetadata(UpdateTenantsMetadataCommand command);

		[MustUseReturnValue]
		Response<Unit> NotifyServiceIsOnline(NotifyServiceIsOnlineCommand command);

		[MustUseReturnValue]
		Response<Unit> NotifyServiceMetadataUpdated(NotifyServiceMetadataUpdatedCommand command);

		[MustUseReturnValue]
		Response<Unit> RunModelInitializers(RunModelInitializersCommand command);
	}
}
