/*
 * Filters product instances by availability within one organizational unit. Every criterion except
 * the unit id is optional, and the count ranges use nullable decimals.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class ProductInstanceStockAvailabilityFilter
    {
        #region Public properties

        public Optional<Core.Contract.Api.Range<decimal?>> AvailableCount { get; set; }

        /// <summary>
        /// An array of availability states, which are matched against the instances.
        /// </summary>
        public Optional<ProductInstanceAvailabilityState[]> AvailableOptions { get; set; }

        public int OgranizationalUnitId { get; set; }

        public Optional<Core.Contract.Api.Range<decimal?>> ReservedCount { get; set; }

        public Optional<Core.Contract.Api.Range<decimal?>> StockCount { get; set; }

        #endregion
    }
}
