using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary> Request to get product instance usage in other productstructures. </summary>
    public class GetProductInstanceUsageRequest : IRequest
    {
        /// <summary>
        /// Instance whose usage in other product structures is requested.
        /// </summary>
        public required int ProductInstanceId { get; set; }
    }
}
