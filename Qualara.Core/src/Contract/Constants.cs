/*
 * Shared string constants: a configuration key for the external gateway URL, and a gateway name.
 */
namespace Qualara.Core.Contract
{
    public class Constants
    {
        public const string ExternalGatewayConfigKey = "ExternalGatewayUrl";
        public const string Gateway = "Gateway";
    }
}
