/*
 * Records an item's conversion source and its parent source with nullable ids and kinds, plus a
 * separate IsEmpty flag.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class SaleItemConvertSource {
    public bool IsEmpty { get; set; }
    public int? ParentSourceId { get; set; }
    public string? ParentSourceIdentifier { get; set; }
    public SaleConvertSourceKind? ParentSourceKind { get; set; }
    public int? SourceId { get; set; }
    public SaleItemConvertSourceKind? SourceKind { get; set; }

    public SaleItemConvertSource() { }

}
