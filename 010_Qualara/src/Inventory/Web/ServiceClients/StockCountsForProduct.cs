/*
 * Holds stock count figures for one product row, keyed by product, optional variant and serial
 * number, at a location and organizational unit.
 */
using System;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class StockCountsForProduct
    {
        public int AppendixId { get; set; }
        public DateTimeOffset CreatedAt { get; set; }

        public int LocationId { get; set; }

        public int OrganizationalUnitId { get; set; }

        public int ProductId { get; set; }

        public int? ProductVariantId { get; set; }

        /// <summary>
        /// The three running counts and the draft count are all nullable, so any of them may be
        /// absent.
        /// </summary>
        public decimal? RunningCount { get; set; }

        public decimal? RunningCountPerLocation { get; set; }

        public decimal? RunningCountPerVariantPerInstance { get; set; }

        public string SerialNumber { get; set; }

        public DateTimeOffset StockDate { get; set; }

        public decimal? StockDraftCount { get; set; }
    }
}
