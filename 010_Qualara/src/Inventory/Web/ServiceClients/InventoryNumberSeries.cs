/*
 * Describes a numbered series with start, next and optional end numbers, a kind and a display
 * name.
 */
using Qualara.Core.Contract.Api;
using System.Diagnostics;

namespace Qualara.Inventory.Web.ServiceClients
{
    [DebuggerDisplay("InventoryNumberSeries Id={Id}")]
    public class InventoryNumberSeries
    {
        public string DisplayName { get; set; }
        /// <summary>
        /// EndNumber is nullable while StartNumber and NextNumber are not, and no range check
        /// between them happens here.
        /// </summary>
        public int? EndNumber { get; set; }
        public int Id { get; set; }
        public int Identifier { get; set; }
        public InventoryNumberSeriesKind Kind { get; set; }
        public int MetadataRecordId { get; set; }
        public int NextNumber { get; set; }
        public int StartNumber { get; set; }
    }
}
