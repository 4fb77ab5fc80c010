/*
 * Partial update of two payment settings of an agent profile: a callback QR global id and a
 * nullable sales unit id.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class AgentProfileVippsSettingsUpdate : Qualara.Core.Contract.Api.Commands.IModelUpdateContract<ISettingChangeSet>
    {
        public Optional<string> VippsMerchantCallbackQrGlobalId { get; set; }
        public Optional<int?> VippsSalesUnitId { get; set; }
    }
}
