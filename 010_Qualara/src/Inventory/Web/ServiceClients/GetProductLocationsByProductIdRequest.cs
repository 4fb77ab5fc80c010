using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Locations of one product; omitting OrganizationalUnitIds returns them across all units.
    /// </summary>
    public class GetProductLocationsByProductIdRequest : IRequest
    {
        /// <summary> Ids of the organizational units. </summary>
        /// <remarks> The product locations which are attached to the provided organizational units are returned. If not provided all the product locations are returned regardless of the organizational unit. </remarks>
        public Optional<IList<int>> OrganizationalUnitIds { get; set; }

        /// <summary>
        /// Product whose locations are returned.
        /// </summary>
        public required int ProductId { get; set; }
    }
}
