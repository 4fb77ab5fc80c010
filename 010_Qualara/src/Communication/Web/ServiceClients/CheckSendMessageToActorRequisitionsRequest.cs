/*
 * Request identifying, by session GUID, the send-message-to-actor requisitions to check.
 */
using System;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Communication.Web.ServiceClients;

public class CheckSendMessageToActorRequisitionsRequest : IRequest
{
	public required Guid SessionId { get; set; }
}
