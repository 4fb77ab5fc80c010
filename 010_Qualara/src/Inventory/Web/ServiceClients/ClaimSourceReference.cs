/*
 * Source reference whose five members are all nullable and default to null.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public class ClaimSourceReference
{
    public int? SourceId { get; set; }
    public string? SourceIdentifier { get; set; }
    public int? SourceItemId { get; set; }
    public string? SourceItemType { get; set; }
    public string? SourceType { get; set; }
}
