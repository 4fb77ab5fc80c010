/*
 * One page of settlement accounting flow links, plus an optional overall count.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;
using System.Collections.Generic;

namespace Qualara.PointOfSale.Web.ServiceClients {
    public class SettlementAccountingFlowRelationPageResult : IPageResult<SettlementAccountingFlowRelation> {
        public IList<SettlementAccountingFlowRelation> Entries { get; set; }
        public int? OverallEntryCount { get; set; }

        /// <summary>
        /// Entries starts empty so an empty page can be iterated without a null check.
        /// </summary>
        public SettlementAccountingFlowRelationPageResult() {
            Entries = new List<SettlementAccountingFlowRelation>();
        }
    }
}
