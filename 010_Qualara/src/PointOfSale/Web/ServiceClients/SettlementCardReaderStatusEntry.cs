/*
 * One card reader status line of a settlement: its text and audit info for creation and update.
 */
using Qualara.Core.Contract.Api.Audit;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;
using System.Diagnostics;

namespace Qualara.PointOfSale.Web.ServiceClients {
    [DebuggerDisplay("SettlementCardReaderStatusEntry Id={Id}")]
    public class SettlementCardReaderStatusEntry {
        /// <summary>
        /// CreatedInfo and UpdatedInfo are separate ModificationInfo values, either of which may be
        /// null.
        /// </summary>
        public ModificationInfo CreatedInfo { get; set; }
        public int Id { get; set; }
        public string StatusText { get; set; }
        public ModificationInfo UpdatedInfo { get; set; }
    }
}
