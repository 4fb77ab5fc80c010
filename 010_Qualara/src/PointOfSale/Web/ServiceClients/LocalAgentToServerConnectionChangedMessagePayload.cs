/*
 * Carries a connected flag along with the terminal app's name and version.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public class LocalAgentToServerConnectionChangedMessagePayload
{
    public bool Connected { get; set; }

    public string TerminalAppName { get; set; }

    public string TerminalAppVersion { get; set; }
}
