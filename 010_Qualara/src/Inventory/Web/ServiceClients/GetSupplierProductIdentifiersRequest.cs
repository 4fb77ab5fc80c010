using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Returns the product identifiers used by the supplier with the specified ID.
    /// </summary>
    public class GetSupplierProductIdentifiersRequest : IRequest
    {
        /// <summary>
        /// The OrganizationalUnitId allows to be more specific about the product identifiers. 
        /// In case the supplier candidate doesnt have an explicit product identifier for the specified OrganizationalUnitId a mapping (by overrides defined in the specific organizational units) i done.
        /// </summary>
        public Optional<int> OrganizationalUnitId { get; set; }

        /// <summary>
        /// The Ids of products or product variants (typed <see cref="int"/>) for which identifiers are to be fetched.
        /// </summary>
        public required System.Collections.Generic.IList<int> ProductIds { get; set; }

        /// <summary>
        /// The ID of the supplier.
        /// </summary>
        public required int SupplierActorId { get; set; }
    }
}
