/*
 * Loyalty data for a product: its category and the category's amount-to-point rate, its own
 * amount-to-point rate and its search tag ids.
 */
using Qualara.Core.Contract.Api;
using System.Collections.Generic;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Application model of <see cref="Qualara.Inventory.Model.ProductLoyaltyInfo"/>
    /// </summary>
    public class ProductLoyaltyInfo
    {
        public ProductLoyaltyInfo()
        {
            // The tag list starts out empty rather than null.
            SearchTagIds = new List<int>();
        }

        public int CategoryId { get; set; }

        /// <summary>
        /// Both amount-to-point rates are nullable, so either one may be unset.
        /// </summary>
        public int? CategorySellingAmountToPoint { get; set; }

        /// <summary>
        /// <see cref="Product.Id"/>
        /// </summary>
        public int Id { get; set; }

        public IList<int> SearchTagIds { get; set; }

        public int? SellingAmountToPoint { get; set; }
    }
}
