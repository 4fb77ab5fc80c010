/*
 * Communication workflow record that links an organizational unit, a product instance, a state and
 * a workflow type, with an id and a creation date.
 */
using System.Diagnostics;

namespace Qualara.Inventory.Web.ServiceClients;

/// <summary>
/// The debugger text reads ProductInstance.Id and ProductInstance.Identifier, so if ProductInstance
/// is null the debugger shows an evaluation error in those slots instead of values.
/// </summary>
[DebuggerDisplay("CommunicationWorkflow Id={Id} ProductInstanceId={ProductInstance.Id} ProductInstanceIdentifier={ProductInstance.Identifier}")]
public class CommunicationWorkflow
{
    public System.DateTimeOffset CreatedDate { get; set; }
    public int Id { get; set; }
    public int OrganizationalUnitId { get; set; }
    public ProductInstance ProductInstance { get; set; }
    public CommunicationWorkflowState State { get; set; }
    public CommunicationWorkflowType WorkflowType { get; set; }
}
