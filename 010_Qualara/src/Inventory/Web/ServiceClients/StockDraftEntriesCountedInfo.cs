/*
 * Pairs a counted quantity with its product, optional variant and optional serial number.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
    public class StockDraftEntriesCountedInfo
    {
        public decimal Count { get; set; }

        public int ProductId { get; set; }

        public string? SerialNumber { get; set; }

        public int? VariantId { get; set; }
    }
}
