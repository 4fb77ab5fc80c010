/*
 * Sort direction plus a CommunicationWorkflowSortProperty value; no logic.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
    public class CommunicationWorkflowSortInfo
    {
        public Qualara.Core.Contract.Api.SortDirection SortDirection { get; set; }
        public CommunicationWorkflowSortProperty SortProperty { get; set; }
    }
}
