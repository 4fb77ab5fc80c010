/*
 * A text content block of a chat response, with required Text.
 */
using System.Text.Json.Serialization;

namespace Qualara.Ai.Web.ServiceClients;

public class ChatResponseTextBlock : IChatResponseContentBlock
{
    public ChatResponseContentBlockKind Kind { get; set; }

    public required string Text { get; set; }
}
