/*
 * Messaging API whose synchronous PushMessages returns a PushMessageResult. It extends
 * IMessagingApiServiceAsync, so an implementation must also provide that interface's members. Its
 * attributes match the subscription service: Messaging feature, incomplete tenants allowed,
 * generation skipped for all three clients, and proxy generation suppressed.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Service;
using Qualara.Core.Contract.Service.Messaging.Commands;
using Qualara.Core.Features;
using Qualara.Core.Roslyn;
using Qualara.Core.Tenant;

namespace Qualara.Core.Contract.Service.Messaging
{
	[ApiService]
	[ApiServiceGeneration(ApiClient = ApiClient.Gateway | ApiClient.Service | ApiClient.Ui, SkipGeneration = BooleanOption.True)]
	[Feature(FeaturesSystemNames.Messaging)]
	[AllowsIncompleteTenant]
	[SuppressGenerateApiServiceProxy]
	public interface IMessagingApiService : IMessagingApiServiceAsync
	{
		[MustUseReturnValue]
		Response<PushMessageResult> PushMessages(PushMessagesCommand command);
	}
}
