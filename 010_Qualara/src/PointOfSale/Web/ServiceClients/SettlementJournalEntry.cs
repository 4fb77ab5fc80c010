using System;
using System.Diagnostics;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    /// <summary>
    /// The debugger display shows only Id, so entries that have not been saved yet will all show
    /// the same Id.
    /// </summary>
    [DebuggerDisplay("SettlementJournalEntry Id={Id}")]
    public class SettlementJournalEntry
    {
        public int? ActorId { get; set; }

        public decimal Amount { get; set; }

        public int? CustomVatTypeId { get; set; }

        public string? Description { get; set; }

        public DateTimeOffset? DueDate { get; set; }

        /// <summary>
        /// A plain int account number with no range check; zero is a valid value at this level.
        /// </summary>
        public int FinancialAccountNumber { get; set; }

        public DateTimeOffset FinancialDate { get; set; }

        public int Id { get; set; }

        public string? InvoiceIdentifier { get; set; }

        /// <summary>
        /// Hvis salget har flere tilsvarende entries kan kun op til én have true her
        /// </summary>
        public bool IsExemptVat { get; set; }

        /// <summary>
        /// Hvis salget har flere tilsvarende entries kan kun op til én have true her
        /// </summary>
        public bool IsVatEntry { get; set; }

        public Accounting.Web.ServiceClients.EntryKind Kind { get; set; }

        /// <summary>
        /// A back-reference to the owning appendix, which makes the object graph cyclic when
        /// serialized.
        /// </summary>
        public SettlementAppendix Owner { get; set; } = null!;

        public Accounting.Web.ServiceClients.ProductInstanceEntryKind? ProductInstanceEntryKind { get; set; }

        public int? ProductInstanceId { get; set; }
    }
}
