/*
 * Declares the task-based message push; IMessagingApiService derives from it, so one service
 * offers both this awaitable call and the blocking PushMessages.
 */
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Service.Messaging.Commands;

namespace Qualara.Core.Contract.Service.Messaging
{
	/// <summary>
	/// Unlike its derived interface, it carries no service or feature attributes of its own.
	/// </summary>
	public interface IMessagingApiServiceAsync
	{
		/// <summary>
		/// Generation is skipped for this async variant.
		/// </summary>
		[MustUseReturnValue]
		[ApiMethodGeneration(SkipGeneration = BooleanOption.True)]
		Task<Response<PushMessageResult>> PushMessagesAsync(PushMessagesCommand command);
	}
}
