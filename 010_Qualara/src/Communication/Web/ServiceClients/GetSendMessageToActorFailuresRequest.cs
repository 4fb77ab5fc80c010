/*
 * Request for the send failures recorded under the required SessionId Guid.
 */
using System;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Communication.Web.ServiceClients;

public class GetSendMessageToActorFailuresRequest : IRequest
{
    public required Guid SessionId { get; set; }
}
