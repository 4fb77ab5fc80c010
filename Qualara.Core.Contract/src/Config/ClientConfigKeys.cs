/*
 * Names the configuration key under which a gateway address is stored.
 */
namespace Qualara.Core.Contract.Config
{
    public static class ClientConfigKeys
    {
        public static string GatewayConfigKey { get; } = "GatewayUrl";
    }
}
