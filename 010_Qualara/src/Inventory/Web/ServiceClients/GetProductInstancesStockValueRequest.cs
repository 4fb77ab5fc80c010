using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Stock values for a set of instances.
    /// </summary>
    public class GetProductInstancesStockValueRequest : IRequest
    {
        /// <summary> Product instance ids to fetch stock value. </summary>
        public required IList<int> InstanceIds { get; set; }
    }
}
