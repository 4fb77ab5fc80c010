/*
 * Bundles a StockSetup with the per-OU sales price settings and the stock-to-supplier OU mappings
 * so they can be edited together.
 */
using System.Collections.Generic;

namespace Qualara.Inventory.Web.ServiceClients
{

    public class StockSetupEditModel
    {
        public IList<SalesPriceOuSettings> SalesPriceOuSettings { get; set; }
        public IList<StockOrganizationalUnitToSupplierOrganizationalUnitMapping> StockOrganizationalUnitToSupplierOrganizationalUnitMappings { get; set; }
        public StockSetup StockSetup { get; set; }

        /// <summary>
        /// Only the two lists are initialised. StockSetup stays null until it is assigned, so read
        /// it only after that.
        /// </summary>
        public StockSetupEditModel()
        {
            SalesPriceOuSettings = new List<SalesPriceOuSettings>();
            StockOrganizationalUnitToSupplierOrganizationalUnitMappings = new List<StockOrganizationalUnitToSupplierOrganizationalUnitMapping>();
        }
    }
}
