/*
 * Describes one reserved quantity by its source id, identifier and type, with an optional
 * description.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
    public class StockItemReservedSummaryDetails
    {
        public string? Description { get; set; }

        public decimal ReservedQuantity { get; set; }

        public int? SourceId { get; set; }

        public string? SourceIdentifier { get; set; }

        public string? SourceType { get; set; }
    }
}
