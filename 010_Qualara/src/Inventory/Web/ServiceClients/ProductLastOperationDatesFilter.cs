/*
 * Filters products by the dates of their last addition, purchase, removal and sale.
 */
using Qualara.Core.Contract.Api;
using System;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Application model of <see cref="Qualara.Inventory.Model.ProductLastOperationDatesFilter"/>
    /// </summary>
    public class ProductLastOperationDatesFilter
    {
        #region Public properties

        /// <summary>
        /// Each of the four operations has two optional criteria: a plain Range of nullable dates
        /// and a NullableDateRangeFilter. Either one may be set independently of the other.
        /// </summary>
        public Optional<Range<DateTimeOffset?>> LastAdditionDate { get; set; }

        public Optional<NullableDateRangeFilter> LastAdditionDateFilter { get; set; }

        public Optional<Range<DateTimeOffset?>> LastPurchaseDate { get; set; }

        public Optional<NullableDateRangeFilter> LastPurchaseDateFilter { get; set; }

        public Optional<Range<DateTimeOffset?>> LastRemovalDate { get; set; }

        public Optional<NullableDateRangeFilter> LastRemovalDateFilter { get; set; }

        public Optional<Range<DateTimeOffset?>> LastSaleDate { get; set; }

        public Optional<NullableDateRangeFilter> LastSaleDateFilter { get; set; }

        #endregion
    }
}
