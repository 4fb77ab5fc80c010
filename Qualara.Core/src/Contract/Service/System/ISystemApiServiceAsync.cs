/*
 * Async part of the system API, in which each method returns a Task<Response<...>>.
 */
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Commands;
using Qualara.Core.Contract.Requests;
using Qualara.Core.Contract.Service.System.Heartbeat;

namespace Qualara.Core.Contract.Service.System
{
	public interface ISystemApiServiceAsync
	{
		/// <summary>
		/// Generation is skipped only for this method; ResendOutgoingMessageAsync carries no
		/// method-level generation attribute.
		/// </summary>
		[MustUseReturnValue]
		[ApiMethodGeneration(SkipGeneration = BooleanOption.True)]
		Task<Response<HeartbeatResult>> HeartbeatAsync(HeartbeatRequest request);

		[MustUseReturnValue]
		Task<Response<Unit>> ResendOutgoingMessageAsync(ResendOutgoingMessageCommand command);
	}
}
