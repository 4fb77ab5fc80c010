/*
 * A tool-use result: content, an error flag and a tool-use id.
 */
namespace Qualara.Ai.Web.ServiceClients;

public class AiToolUseResult
{
    public string? Content { get; set; }

    public bool IsError { get; set; }

    public string? ToolUseId { get; set; }
}
