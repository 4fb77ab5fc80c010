namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Reports one entry per unit and location, not a sum over all entries there.
    /// </summary>
    public class StockItemAvailabilityOverview
    {
        /// <summary>
        /// The result of StockEntry.Count - StockEntry.ReservedCount for the entry that has most stocked count for
        /// this organizational unit and product location.
        /// </summary>
        public decimal Available { get; set; }

        public int OrganizationalUnitId { get; set; }

        public int ProductId { get; set; }

        public int? ProductInstanceId { get; set; }

        public int ProductLocationId { get; set; }

        public int? ProductVariantId { get; set; }
    }
}
