using System.Diagnostics;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Defines a pair of source kind and source type giving the reason for a <see cref="StockDraftEntry"/>.
    /// </summary>
    [DebuggerDisplay($"StockDraftEntrySource Id={{{nameof(Id)}}}")]
    public class StockDraftEntrySource
    {
        public int Id { get; set; }

        /// <summary>
        /// The identifier, can be null. Use <see cref="SourceId"/> for pointing at entity.
        /// </summary>
        public string? Identifier { get; set; }

        public StockDraftEntrySourceKind Kind { get; set; }

        /// <summary>
        /// SourceId is the link to the source entity; Identifier is only descriptive text and may
        /// be null.
        /// </summary>
        public int? SourceId { get; set; }
    }
}
