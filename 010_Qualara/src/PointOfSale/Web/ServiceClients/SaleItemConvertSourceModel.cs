/*
 * Has the same fields as SaleItemConvertSource minus IsEmpty, but the ids and kinds are
 * non-nullable, so unset ids read as 0.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public class SaleItemConvertSourceModel {
    public int ParentSourceId { get; set; }
    public string? ParentSourceIdentifier { get; set; }
    public SaleConvertSourceKind ParentSourceKind { get; set; }
    public int SourceId { get; set; }
    public SaleItemConvertSourceKind SourceKind { get; set; }

    public SaleItemConvertSourceModel() { }
}
