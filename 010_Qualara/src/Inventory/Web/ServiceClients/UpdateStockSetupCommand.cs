/*
 * Command returning an UpdateStockSetupResult that changes the stock setup. Every member is
 * Optional: the global appendix and draft number series, the supplier organizational unit
 * mappings, the sales price and stock organizational unit settings, the shadow inventory tenant
 * and the shadow supplier updates.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class UpdateStockSetupCommand : ICommandWithResult<UpdateStockSetupResult>
    {
        public Optional<int> GlobalAppendixNumberSeriesId { get; set; }
        public Optional<int> GlobalDraftNumberSeriesId { get; set; }
        public Optional<IList<StockOrganizationalUnitToSupplierOrganizationalUnitMappingUpdate>> ProductSupplierOrganizationalUnitMappingUpdates { get; set; }
        public Optional<IList<SalesPriceOuSettingsUpdate>> SalesPriceOuSettingUpdates { get; set; }
        public Optional<string> ShadowInventoryTenant { get; set; }
        /// <summary>
        /// These updates target StockSetup itself, not a separate supplier type.
        /// </summary>
        public Optional<IList<IModelUpdateContract<StockSetup>>> ShadowSupplierUpdates { get; set; }
        public Optional<IList<StockOuSettingUpdate>> StockOuSettingUpdates { get; set; }
    }
}
