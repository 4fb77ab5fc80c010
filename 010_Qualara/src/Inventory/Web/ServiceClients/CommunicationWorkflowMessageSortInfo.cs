/*
 * Pairs a sort direction with a CommunicationWorkflowMessageSortProperty value; it holds no logic.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
    public class CommunicationWorkflowMessageSortInfo
    {
        public Qualara.Core.Contract.Api.SortDirection SortDirection { get; set; }
        public CommunicationWorkflowMessageSortProperty SortProperty { get; set; }
    }
}
