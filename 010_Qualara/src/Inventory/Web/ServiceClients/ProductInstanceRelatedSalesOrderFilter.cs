/*
 * Criteria for selecting sales orders related to a product instance. Each criterion is wrapped in
 * Optional, so the filter can tell whether a criterion was supplied at all, apart from what value
 * it holds.
 */
using Qualara.Core.Contract.Api;
using System;
using System.Collections.Generic;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class ProductInstanceRelatedSalesOrderFilter
    {
        #region Instantiation

        #endregion

        #region Public properties

        /// <summary>
        /// The range bounds are nullable DateTimeOffset values, so either end can hold null.
        /// </summary>
        public Optional<Range<DateTimeOffset?>> Date { get; set; }

        /// <summary>
        /// The DoesNotHave and Has lists are separate criteria, one pair for category ids and one
        /// for product ids.
        /// </summary>
        public Optional<IList<int>> DoesNotHaveProductCategoryIds { get; set; }

        public Optional<IList<int>> DoesNotHaveProductIds { get; set; }

        /// <summary>
        /// ExcludeTypeIds and TypeIds are likewise separate include and exclude lists of type ids.
        /// </summary>
        public Optional<IList<int>> ExcludeTypeIds { get; set; }

        public Optional<IList<int>> HasProductCategoryIds { get; set; }

        public Optional<IList<int>> HasProductIds { get; set; }

        public Optional<IList<RelatedSalesOrderState>> States { get; set; }

        public Optional<IList<int>> TypeIds { get; set; }

        #endregion
    }
}
