/*
 * Partial update of an agent profile's payment terminal settings. ApiKind and the company id wrap
 * nullable types, so null can be sent as a value inside the Optional.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class AgentProfileFlatpaySettingsUpdate : Qualara.Core.Contract.Api.Commands.IModelUpdateContract<ISettingChangeSet>
    {
        public Optional<PaymentsFlatpayApiKind?> ApiKind { get; set; }
        public Optional<int?> FlatpayCompanyId { get; set; }
        public Optional<bool> IsEnabled { get; set; }
        public Optional<string> TerminalSerialNumber { get; set; }
    }
}
