using System;
using System.Diagnostics;
using System.Linq;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// The debugger display shows only the Id, so inspecting a list of drafts shows which draft
    /// each one is without expanding it.
    /// </summary>
    [DebuggerDisplay($"StockDraft Id={{{nameof(Id)}}}")]
    public class StockDraft
    {
        public string? AccountingDraftIdentifier { get; set; }

        public InventoryNumberSeries? AppendixNumberSeries { get; set; }

        public int? ContraAccountNumber { get; set; }

        public string? Description { get; set; }

        public string DisplayName { get; set; } = default!;

        public DateTimeOffset? EndDate { get; set; }

        public bool GenerateAccountingEntries { get; set; }

        public int Id { get; set; }

        /// <summary>
        /// Auto book is possible when all entries do not refer to external documents or external stock entry nodes.
        /// </summary>
        public bool IsAutoBookPossible { get; set; }

        public bool IsExemptVat { get; set; }

        public bool IsHidden { get; set; }

        /// <summary>
        /// Controls whether an entry in this draft may carry a negative count; it is separate from
        /// the zero-count flag below.
        /// </summary>
        public bool IsNegativeCountInEntryAllowed { get; set; }

        /// <summary>
        /// Governs the resulting stock level, not the entry count: an entry can be positive while
        /// the stock it affects still goes below zero.
        /// </summary>
        public bool IsNegativeStockAllowed { get; set; }

        /// <summary>
        /// If true, then it is possible to reset product that are counted in another draft.
        /// If false, then it is impossible to reset product that are counted in another draft
        /// However nothing prevents from altering the count in the draft that has the item.
        /// </summary>
        public bool IsResetAllowedIfProductIsCountedInAnotherDraft { get; set; }

        public bool IsSettlement { get; set; }

        public bool IsZeroCountInEntryAllowed { get; set; }

        public StockDraftKind Kind { get; set; }

        public int MetadataRecordId { get; set; }

        public int? Number { get; set; }

        public int? OrganizationalUnitId { get; set; }

        /// <summary>
        /// Initialised with default! to satisfy nullable analysis; it is expected to be filled by
        /// deserialisation and is never null-checked here.
        /// </summary>
        public ProductLocation ProductLocation { get; set; } = default!;

        public DateTimeOffset? StartDate { get; set; }

        public int? UsedContraAccountNumber { get; set; }
    }
}
