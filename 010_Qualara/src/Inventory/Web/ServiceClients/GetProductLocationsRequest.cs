using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Leaving Ids unset fetches every product location, so a large result is possible.
    /// </summary>
    public class GetProductLocationsRequest : IRequest
    {
        /// <summary> Ids of the product locations to be fetched. </summary>
        /// <remarks> If not provided, all the product locations are returned. </remarks>
        public Optional<IList<int>> Ids { get; set; }
    }
}
