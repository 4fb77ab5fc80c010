/*
 * Reference to a stock entry source by nullable id and nullable type.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public class ExternalStockEntryReference
{
    public int? SourceId { get; set; }
    public string? SourceType { get; set; }
}
