/*
 * Workflow type that owns its steps and services as lists, both starting empty, plus an approval
 * policy and a nullable report tag id; the debugger view shows Id and SystemName.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace Qualara.Inventory.Web.ServiceClients
{
    [DebuggerDisplay("CommunicationWorkflowType Id={Id} SystemName={SystemName}")]
    public class CommunicationWorkflowType
    {
        public string DisplayName { get; set; }
        public int Id { get; set; }
        public bool IsEnabled { get; set; }
        public CommunicationWorkflowMessageApprovalPolicy MessageApprovalPolicy { get; set; }
        public int? ReportTagId { get; set; }
        public IList<CommunicationWorkflowService> Services { get; set; } = new List<CommunicationWorkflowService>();
        public IList<CommunicationWorkflowStep> Steps { get; set; } = new List<CommunicationWorkflowStep>();
        public string SystemName { get; set; }
    }
}
