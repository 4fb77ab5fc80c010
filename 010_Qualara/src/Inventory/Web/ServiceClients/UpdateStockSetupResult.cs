/*
 * Result of a stock setup update, with a success flag, whether organizational unit mappings
 * changed, the changed mapping items and the unit ids with incorrect stock setups.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
    public class UpdateStockSetupResult
    {
        public bool HasOuMappingChanges { get; set; }
        public IList<int> IncorrectStockOuSetupOuIds { get; set; }
        public bool IsSuccess { get; set; }
        public IList<InventoryOuMappingChange> OuMappingChangeItems { get; set; }


        public UpdateStockSetupResult()
        {
            // Both lists start empty, so a result with nothing to report still has empty lists
            // rather than null.
            IncorrectStockOuSetupOuIds = [];
            OuMappingChangeItems = [];
        }
    }
}
