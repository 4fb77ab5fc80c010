// ReSharper disable once CheckNamespace
namespace Qualara.PointOfSale.Web.ServiceClients;

/// <summary>
/// Numbering starts at 1, so a default zero value matches no kind.
/// </summary>
public enum SaleSupplementKind
{
    MainItem = 1,
    
    Supplement = 2,
}
