/*
 * Holds the text returned by an improvement, which may be null.
 */
namespace Qualara.Ai.Web.ServiceClients;

public class ImproveTextResult
{
    public string? ImprovedText { get; set; }
}
