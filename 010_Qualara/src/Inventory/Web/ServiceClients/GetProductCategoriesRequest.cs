using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Every filter is Optional, so an unset member applies no restriction; leaving all of them
    /// unset asks for every non-abstract, non-disabled standard category.
    /// </summary>
    public class GetProductCategoriesRequest: IRequest
    {
        /// <summary>
        /// If specified, the result is restricted only to product categories with given primary keys.
        /// </summary>
        public Optional<IList<int>> Ids { get; set; }

        /// <summary>
        /// If specified, the result is restricted only to product categories whose IDs are not on the list.
        /// </summary>
        public Optional<IList<int>> IdsToExclude { get; set; }

        /// <summary>
        /// If true, also abstract categories are included. By default, such categories are excluded.
        /// </summary>
        public Optional<bool> IncludeAbstract { get; set; }

        /// <summary>
        /// If true, also disabled categories are included. By default, such categories are excluded.
        /// </summary>
        public Optional<bool> IncludeDisabled { get; set; }

        /// <summary>
        /// If true, shadow product categories are processed. Otherwise standard categories are used.
        /// </summary>
        public Optional<bool> InShadow { get; set; }

        /// <summary>
        /// Specifies what product category data should be sent.
        /// </summary>
        public Optional<ProductCategoryProperties> PropertiesToLoad { get; set; }

        /// <summary>
        /// If specified, the result is restricted only to product categories matching a search pattern.
        /// </summary>
        public Optional<string> SearchPattern { get; set; }
    }
}
