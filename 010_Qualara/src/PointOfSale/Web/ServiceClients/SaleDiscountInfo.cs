/*
 * Holds one discount's numeric id together with its display name and system name, as a plain
 * settable data object.
 */
using System.Diagnostics;

namespace Qualara.PointOfSale.Web.ServiceClients;

[DebuggerDisplay("SaleDiscountInfo Id={Id}")]
public class SaleDiscountInfo {
    public int DiscountId { get; set; }
    public string DisplayName { get; set; }
    public string SystemName { get; set; }

    public SaleDiscountInfo() { }

}
