/*
 * Carries the data string of a redacted thinking block, which may be null.
 */
namespace Qualara.Ai.Web.ServiceClients;

public class AiRedactedThinkingData
{
    public string? Data { get; set; }
}
