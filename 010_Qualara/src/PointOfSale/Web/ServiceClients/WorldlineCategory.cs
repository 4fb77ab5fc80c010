/*
 * Every value, Name included, begins with Name's string, which keeps IsEnabled and
 * PrintAsOneReceipt distinct from other categories' keys. IsApiVersion2Enabled is a separate
 * switch.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public static class WorldlineCategory
{
    public const string IntegrationId = "WorldlineIntegrationId";

    public const string IsApiVersion2Enabled = "WorldlineIsApiVersion2Enabled";

    public const string IsEnabled = "WorldlineIsEnabled";

    public const string Name = "Worldline";

    public const string PrintAsOneReceipt = "WorldlinePrintAsOneReceipt";

    public const string PrintTerminalReceipt = "WorldlinePrintTerminalReceipt";

    public const string TerminalIpAddress = "WorldlineTerminalIpAddress";
}
