/*
 * Describes an agent profile with its tenant, organizational unit and workstation. All eight
 * members are required, so an object initializer that leaves any of them out does not compile.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class AgentProfileDescriptor
    {
        public required bool IsLocalAndroidProfile { get; set; }
        public required int OrganizationalUnitId { get; set; }
        public required string ProfileDisplayName { get; set; }
        public required int ProfileId { get; set; }
        public required string TenantName { get; set; }
        public required string UniqueId { get; set; }
        public required string WorkstationDisplayName { get; set; }
        public required int WorkstationId { get; set; }
    }
}
