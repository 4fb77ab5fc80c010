using Qualara.Core.Contract.Api;
using System;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class StockInfo
    {
        public DateTimeOffset? LastSettlementDate { get; set; }

        /// <summary>
        /// Optional separates a date that was not supplied from one that was.
        /// </summary>
        public Optional<DateTimeOffset> OriginalStockDate { get; set; }

        /// <summary>
        /// The available count in this organizational unit.
        /// </summary>
        public decimal StockAvailableCount { get; set; }

        /// <summary>
        /// The available count in this organizational unit and all descendant organizational units that have stock-usage enabled.
        /// that have not been explicitly excluded.
        /// </summary>
        public decimal StockAvailableCountTotal { get; set; }

        /// <summary>
        /// The available count in all organizational units [P, C1, ..., Ck] where
        /// P is the parent and C1, ... Ck ore the child organizational units that send their stock to
        ///  organizational unit where this product instance is currently available
        /// minus
        ///  this organizational unit.
        /// </summary>
        public decimal StockAvailableInOtherOusCount { get; set; }

        /// <summary>
        /// The stocked count in this organizational unit.
        /// </summary>
        public decimal StockCount { get; set; }

        /// <summary>
        /// The stocked count in this organizational unit and all descendant organizational units that have stock-usage enabled.
        /// that have not been explicitly excluded.
        /// </summary>
        public decimal StockCountTotal { get; set; }

        /// <summary>
        /// Covers this organisational unit only; the Total variant also includes descendant units.
        /// </summary>
        public decimal StockReservedCount { get; set; }

        /// <summary>
        /// The reserved count in this organizational unit and all descendant organizational units that have stock-usage enabled
        /// that have not been explicitly excluded.
        /// </summary>
        public decimal StockReservedCountTotal { get; set; }

        public bool UsesStock { get; set; }
    }
}
