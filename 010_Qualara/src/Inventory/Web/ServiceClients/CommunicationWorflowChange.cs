/*
 * Pair of nullable workflow type ids, current and previous, both defaulting to null.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public class CommunicationWorflowChange
{
    public int? CommunicationWorkflowTypeId { get; set; }
    public int? PreviousCommunicationWorkflowTypeId { get; set; }
}
