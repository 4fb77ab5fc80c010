/*
 * Request for an AI interaction type looked up by its system name.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Ai.Web.ServiceClients;

public class GetAiInteractionTypeBySystemNameRequest : IRequest
{
    public required string SystemName { get; set; }
}
