using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Loads one product category by its primary key.
    /// </summary>
    public class GetProductCategoryRequest: IRequest
    {
        /// <summary>
        /// ID of a product category to load.
        /// </summary>
        public required int Id { get; set; }

        /// <summary>
        /// If true, shadow product categories are processed. Otherwise standard categories are used.
        /// </summary>
        public Optional<bool> InShadow { get; set; }
    }
}
