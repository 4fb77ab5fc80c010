namespace Qualara.Ai.Web.ServiceClients;

/// <summary>
/// Which payload field of an AiContentBlock holds its content.
/// </summary>
public enum AiContentBlockKind
{
    Text = 1,
    Thinking = 2,
    RedactedThinking = 3,
    ToolUseRequest = 4,
    ToolUseResult = 5,
}
