/*
 * Push payload carrying an intermediate assistant reply text for a chat; both members are
 * required.
 */
using System.Text.Json.Serialization;

using Qualara.Core.Contract.Api.Push;

namespace Qualara.Insights.Web.ServiceClients;

public class AssistantIntermediateReplyMessagePayload : IPushMessagePayload
{
    public required int ChatId { get; set; }

    public required string Text { get; set; }
}
