/*
 * Counts of candidate product instances in the stock location and in the other locations of the
 * stock organizational unit, with an optional delivery cost price.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    ///     Application model of <see cref="ProductInstancesCandidatesInfo" />
    /// </summary>
    public class ProductInstancesCandidatesInfo
    {
        #region Instantiation

        #endregion

        #region Public properties

        public int CountInOtherLocationsOfStockOrganizationalUnit { get; set; }

        public int CountInStockLocation { get; set; }

        /// <summary>
        /// This price is Optional and is not always supplied.
        /// </summary>
        public Optional<decimal> DeliveryCostPrice { get; set; }

        #endregion
    }
}
