/*
 * Partial update of a POS id setting; its nullable Guid lets null travel inside the Optional.
 */
using System;
using Qualara.Core.Contract.Api;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class AgentProfileMobilePaySettingsUpdate : Qualara.Core.Contract.Api.Commands.IModelUpdateContract<ISettingChangeSet>
    {
        public Optional<Guid?> MobilePayPosId { get; set; }
    }
}
