/*
 * A tool-use request: tool name, input string and a tool-use id.
 */
namespace Qualara.Ai.Web.ServiceClients;

public class AiToolUseRequest
{
    public string? Input { get; set; }

    public string? Name { get; set; }

    public string? ToolUseId { get; set; }
}
