using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Product locations of the listed organizational units.
    /// </summary>
    public class GetProductLocationsByOrganizationalUnitIdsRequest : IRequest
    {
        /// <summary> Ids of the organizational units whose product locations are requested. </summary>
        public required IList<int> OrganizationalUnitIds { get; set; }
    }
}
