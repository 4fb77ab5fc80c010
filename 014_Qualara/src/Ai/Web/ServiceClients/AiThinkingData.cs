/*
 * Thinking content of a message block: its text and a signature, both nullable.
 */
namespace Qualara.Ai.Web.ServiceClients;

public class AiThinkingData
{
    public string? Signature { get; set; }

    public string? Text { get; set; }
}
