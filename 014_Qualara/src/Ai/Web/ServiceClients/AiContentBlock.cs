/*
 * One block of an AI message: a Kind plus nullable slots for text, thinking, redacted thinking, a
 * tool request or a tool result.
 */
using System.Text.Json.Serialization;

namespace Qualara.Ai.Web.ServiceClients;

public class AiContentBlock
{
    public AiContentBlockKind Kind { get; set; }

    public AiRedactedThinkingData? RedactedThinkingData { get; set; }

    public string? Text { get; set; }

    public AiThinkingData? ThinkingData { get; set; }

    public AiToolUseRequest? ToolUseRequest { get; set; }

    public AiToolUseResult? ToolUseResult { get; set; }
}
