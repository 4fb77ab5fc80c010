/*
 * Partial update of an agent profile's card payment settings, with every member an Optional. The
 * account id and fee members wrap nullable types, so null can be carried as a value, distinct from
 * the Optional's default state.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class AgentProfileStripeSettingsUpdate : Qualara.Core.Contract.Api.Commands.IModelUpdateContract<ISettingChangeSet>
    {
        public Optional<int?> AccountId { get; set; }
        public Optional<decimal?> AppFee { get; set; }
        public Optional<string> AppFeeAccountId { get; set; }
        public Optional<decimal?> AppFeeInPercentage { get; set; }
        public Optional<bool> IsEnabled { get; set; }
        public Optional<bool> IsSimulatorEnabled { get; set; }
        public Optional<bool> IsTapToPayEnabled { get; set; }
        public Optional<string> LocationId { get; set; }
        public Optional<string> TerminalId { get; set; }
    }
}
