/*
 * Statistics for a product instance: when it was last added to stock and when it was last sold,
 * with both times nullable, plus its stock info.
 */
using System;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Application model of <see cref="Qualara.Inventory.Model.ProductInstanceStatistics"/>
    /// </summary>
    public class ProductInstanceStatistics
    {
        #region Instantiation

        #endregion

        #region public properties

        public DateTimeOffset? LastAddedOnStockAt { get; set; }

        public DateTimeOffset? LastSoldAt { get; set; }

        public ProductInstanceStockInfo StockInfo { get; set; }

        #endregion
    }
}
