/*
 * Links a settlement to one accounting flow, recording its kind, state, error text and audit info.
 */
using Qualara.Core.Contract.Api.Audit;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;
using System;
using System.Diagnostics;

namespace Qualara.PointOfSale.Web.ServiceClients {
    [DebuggerDisplay("SettlementAccountingFlowRelation Id={Id}")]
    public class SettlementAccountingFlowRelation {
        public ModificationInfo CreatedInfo { get; set; }
        public String Error { get; set; }
        /// <summary>
        /// FlowId, Kind and State are required, so an object initializer must set them.
        /// SettlementId and Settlement are optional.
        /// </summary>
        public required int FlowId { get; set; }
        public int Id { get; set; }
        public required SettlementAccountingFlowKind Kind { get; set; }
        public Settlement Settlement { get; set; }
        public int SettlementId { get; set; }
        public required AccountingFlowState State { get; set; }
        public ModificationInfo UpdatedInfo { get; set; }
    }
}
