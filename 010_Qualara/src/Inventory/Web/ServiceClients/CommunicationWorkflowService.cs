/*
 * Links a communication workflow type to a main product and related products, with an action code,
 * a main-product flag and audit info; each navigation object sits beside a separate integer id.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// The debugger view shows only the Id.
    /// </summary>
    [DebuggerDisplay("CommunicationWorkflowService Id={Id}")]
    public class CommunicationWorkflowService
    {
        public int ActionCodeId { get; set; }

        public CommunicationWorkflowType CommunicationWorkflowType { get; set; }

        public int CommunicationWorkflowTypeId { get; set; }

        public Qualara.Core.Contract.Api.Audit.ModificationInfo CreatedInfo { get; set; }

        public int Id { get; set; }

        public Product MainProduct { get; set; }

        public int MainProductId { get; set; }

        /// <summary>
        /// Starts as an empty list, so a new instance can take items without a null check, though
        /// the setter can still replace it.
        /// </summary>
        public List<CommunicationWorkflowServiceProduct> RelatedProducts { get; set; }
            = new List<CommunicationWorkflowServiceProduct>();

        public bool ShouldApplyForMainProduct { get; set; }

        public Qualara.Core.Contract.Api.Audit.ModificationInfo UpdatedInfo { get; set; }
    }
}
