/*
 * Stock figures for one product instance: available, reserved and stock counts for the unit and as
 * totals, the count available in other units, whether the instance uses stock, and an optional
 * original stock date.
 */
using Qualara.Core.Contract.Api;
using System;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Application model of <see cref="Qualara.Inventory.Model.ProductInstanceStockInfo"/>
    /// </summary>
    public class ProductInstanceStockInfo
    {
        #region Instantiation

        #endregion

        #region Public properties

        /// <summary>
        /// The counts are decimal values, not integers, so quantities may be fractional.
        /// </summary>
        public decimal AvailabilityCount { get; set; }

        public decimal AvailabilityInOtherOuCount { get; set; }

        public decimal AvailableCountTotal { get; set; }

        public Optional<DateTimeOffset> OriginalStockDate { get; set; }

        public int ProductInstanceId { get; set; }

        public decimal ReservedCount { get; set; }

        public decimal ReservedCountTotal { get; set; }

        public decimal StockCount { get; set; }

        public decimal StockCountTotal { get; set; }

        /// <summary>
        /// UsesStock is a separate flag that sits beside the counts.
        /// </summary>
        public bool UsesStock { get; set; }

        #endregion
    }
}
