/*
 * One related product of a communication workflow service, holding the parent service, workflow
 * type and product both as objects and as integer ids, plus audit info; nothing here keeps the two
 * forms of each reference in step.
 */
using System.Diagnostics;

namespace Qualara.Inventory.Web.ServiceClients
{
    [DebuggerDisplay("CommunicationWorkflowServiceProduct Id={Id}")]
    public class CommunicationWorkflowServiceProduct
    {
        public CommunicationWorkflowService CommunicationWorkflowService { get; set; }

        public int CommunicationWorkflowServiceId { get; set; }

        public CommunicationWorkflowType CommunicationWorkflowType { get; set; }

        public int CommunicationWorkflowTypeId { get; set; }

        public Qualara.Core.Contract.Api.Audit.ModificationInfo CreatedInfo { get; set; }

        public int Id { get; set; }

        public Product Product { get; set; }

        public int ProductId { get; set; }

        public Qualara.Core.Contract.Api.Audit.ModificationInfo UpdatedInfo { get; set; }
    }
}
