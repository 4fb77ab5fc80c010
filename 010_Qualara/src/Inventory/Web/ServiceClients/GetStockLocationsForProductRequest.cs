using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Returns all stock locations which are relevant for booking the product
    /// </summary>
    public class GetStockLocationsForProductRequest : IRequest
    {
        /// <summary>
        /// The product whose bookable stock locations are requested; required, so the object cannot
        /// be built without setting it.
        /// </summary>
        public required int ProductId { get; set; }
    }
}
