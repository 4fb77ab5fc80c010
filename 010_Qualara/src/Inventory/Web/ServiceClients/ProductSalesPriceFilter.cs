/*
 * Filters the product sales prices of one sales price type in one organizational unit. The amount
 * range and the update date criterion are both optional.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Application model of <see cref="Qualara.Inventory.Model.ProductSalesPriceFilter"/>
    /// </summary>
    public class ProductSalesPriceFilter
    {
        #region Instantiation

        #endregion

        #region Public properties

        /// <summary>
        /// The range bounds are nullable decimals, so either end can hold null.
        /// </summary>
        public Optional<Range<decimal?>> Amount { get; set; }

        public int OuId { get; set; }

        public int SalesPriceTypeId { get; set; }

        public Optional<NullableDateRangeFilter> UpdatedAt { get; set; }

        #endregion
    }
}
