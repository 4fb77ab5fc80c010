using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Usage of one product category, selected by its primary key.
    /// </summary>
    public class GetProductCategoryUsageRequest: IRequest
    {
        /// <summary>
        /// ID of a product category to load.
        /// </summary>
        public required int Id { get; set; }
    }
}
