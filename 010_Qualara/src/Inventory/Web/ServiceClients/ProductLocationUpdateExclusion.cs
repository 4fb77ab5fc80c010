/*
 * Links an exclusion record's id to a stock draft entry id. Both are plain integers, with no
 * loaded objects.
 */
using System.Diagnostics;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Application model of <see cref="Qualara.Inventory.Model.ProductLocationUpdateExclusion"/>
    /// </summary>
    [DebuggerDisplay("ProductLocationUpdateExclusion Id={Id}")]
    public class ProductLocationUpdateExclusion
    {
        public int Id { get; set; }

        public int StockDraftEntryId { get; set; }
    }
}
