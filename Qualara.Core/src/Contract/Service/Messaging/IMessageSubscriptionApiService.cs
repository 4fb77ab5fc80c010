/*
 * Messaging-feature API with a single subscribe command that returns Response<Unit>. It allows
 * incomplete tenants, skips generation for gateway, service and UI clients, and suppresses proxy
 * generation, the same attribute set used by the diagnostic and system services.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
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
	public interface IMessageSubscriptionApiService
	{
		[MustUseReturnValue]
		Response<Unit> SubscribeToMessage(SubscribeToMessageCommand command);
	}
}
