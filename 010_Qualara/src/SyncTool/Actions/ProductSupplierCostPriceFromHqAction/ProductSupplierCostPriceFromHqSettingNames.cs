/*
 * Four read-only string keys, each equal to its own field name, for the settings named by those
 * fields: a headquarters org unit display name, a headquarters supplier identifier, a VAT rate
 * percent and target org unit display names.
 */
using Qualara.Actors.Web.ServiceClients;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Properties;
using Qualara.SyncTool.Sync.BaseClasses;

namespace Qualara.SyncTool.Actions.ProductSupplierCostPriceFromHqAction
{
    public static class ProductSupplierCostPriceFromHqSettingNames
    {
        public static readonly string HeadQuarterOrgUnitDisplayName = "HeadQuarterOrgUnitDisplayName";
        public static readonly string HeadQuarterSupplierIdentifier = "HeadQuarterSupplierIdentifier";
        public static readonly string VatRatePercent = "VatRatePercent";
        public static readonly string TargetOrgUnitDisplayNames = "TargetOrgUnitDisplayNames";
    }
}
