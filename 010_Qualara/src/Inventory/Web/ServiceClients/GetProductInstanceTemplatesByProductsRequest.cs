using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Instance templates for several products in one call.
    /// </summary>
    public class GetProductInstanceTemplatesByProductsRequest : IRequest
    {
        /// <summary> Product ids whose product instance templates will be fetched. </summary>
        public required IList<int> ProductIds { get; set; }
    }
}
