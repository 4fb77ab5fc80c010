/*
 * Its one key is Name followed by the suffix _IsEnabled.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public static class VerifonePaymentTerminalCategory
{
    public const string IsEnabled = "PosAgentVerifoneTerminal_IsEnabled";

    public const string Name = "PosAgentVerifoneTerminal";
}
