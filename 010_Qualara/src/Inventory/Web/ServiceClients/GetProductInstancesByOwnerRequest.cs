using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Caps at MaxOptions the number of instances an owner lookup returns.
    /// </summary>
    public class GetProductInstancesByOwnerRequest : IRequest
    {
        /// <summary>
        /// Maximum amount of product instances in response.
        /// </summary>
        public required int MaxOptions { get; set; }

        /// <summary>
        /// Product instance owner id.
        /// </summary>
        public required int OwnerId { get; set; }
    }
}
