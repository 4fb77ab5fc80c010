/*
 * Minimal list entry for an agent profile: its id and display name.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class AgentProfileListItem
    {
        public string DisplayName { get; set; }
        public int Id { get; set; }
    }
}
