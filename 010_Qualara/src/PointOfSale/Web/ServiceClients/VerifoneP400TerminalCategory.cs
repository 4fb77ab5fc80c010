/*
 * Its one key, IsEnabled, is Name followed by the suffix _IsEnabled.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public static class VerifoneP400TerminalCategory
{
    public const string IsEnabled = "PosAgentVerifoneP400Terminal_IsEnabled";

    public const string Name = "PosAgentVerifoneP400Terminal";
}
