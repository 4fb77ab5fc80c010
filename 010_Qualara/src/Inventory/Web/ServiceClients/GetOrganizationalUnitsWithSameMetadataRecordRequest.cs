/*
 * Requests organizational units that share a metadata record; its only member,
 * OrganizationalUnitId, is Optional.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
namespace Qualara.Inventory.Web.ServiceClients
{
    public class GetOrganizationalUnitsWithSameMetadataRecordRequest : IRequest
    {
        public Optional<int> OrganizationalUnitId { get; set; }
    }
}
