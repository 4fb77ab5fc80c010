/*
 * Links a metadata record to a list of organizational unit ids, with a multi-record mode flag.
 */
using System.Collections.Generic;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class StockMetadataRecordDefinitionScope
    {
        public StockMetadataRecordDefinitionScope()
        {
            // Starts empty rather than null.
            OrganizationUnitIds = new List<int>();
        }

        public bool IsMultiRecordMode { get; set; }

        public StockMetadataRecord MetadataRecord { get; set; } = default!;

        public IList<int> OrganizationUnitIds { get; set; }
    }
}
