/*
 * List entry for an agent instance: its id, display name and installation id, and whether a
 * physical agent exists.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class AgentInstanceListItem
    {
        public string DisplayName { get; set; }
        public bool HasPhysicalAgent { get; set; }
        public int Id { get; set; }
        public string InstallationId { get; set; }
    }
}
