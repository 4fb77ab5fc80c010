/*
 * Partial update of an agent profile's terminal settings: the integration id, the API version 2
 * flag, the enabled flag and the terminal IP address.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class AgentProfileWorldlineSettingsUpdate : Qualara.Core.Contract.Api.Commands.IModelUpdateContract<ISettingChangeSet>
    {
        public Optional<int?> IntegrationId { get; set; }
        public Optional<bool> IsApiVersion2Enabled { get; set; }
        public Optional<bool> IsEnabled { get; set; }
        public Optional<string> TerminalIpAddress { get; set; }
    }
}
