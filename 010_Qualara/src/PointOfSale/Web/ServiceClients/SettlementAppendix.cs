/*
 * An accounting appendix of a settlement, holding journal entries and optional draft and number
 * ids.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;
using System.Diagnostics;
using System.Collections.Generic;

namespace Qualara.PointOfSale.Web.ServiceClients {
    [DebuggerDisplay("SettlementAppendix Id={Id}")]
    public class SettlementAppendix {
        public int? AccountingAppendixDraftId { get; set; }
        public int? AccountingAppendixNo { get; set; }
        public List<SettlementJournalEntry> Entries { get; set; }
        public int Id { get; set; }
        /// <summary>
        /// Owner points back to the settlement, and Settlement.Appendicies lists these. Nothing
        /// here keeps the two sides in step.
        /// </summary>
        public Settlement Owner { get; set; }

        /// <summary>
        /// Entries starts as an empty list.
        /// </summary>
        public SettlementAppendix() {
            Entries = new List<SettlementJournalEntry>();
        }
    }
}
