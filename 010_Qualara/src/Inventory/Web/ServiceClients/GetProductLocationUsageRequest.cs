using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Asks where one product location is in use.
    /// </summary>
    public class GetProductLocationUsageRequest : IRequest
    {
        /// <summary> Id of the product location. </summary>
        public required int ProductLocationId { get; set; }
    }
}
