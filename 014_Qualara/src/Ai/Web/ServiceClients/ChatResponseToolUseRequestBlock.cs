/*
 * A chat-response block asking for a tool call: tool name, input and tool-use id, all required.
 */
using System.Text.Json.Serialization;

namespace Qualara.Ai.Web.ServiceClients;

public class ChatResponseToolUseRequestBlock : IChatResponseContentBlock
{
    public required string Input { get; set; }

    public ChatResponseContentBlockKind Kind { get; set; }

    public required string Name { get; set; }

    public required string ToolUseId { get; set; }
}
