/*
 * Describes a sale-wide discount by its Type, with a nullable FixedValue and a nullable Percent.
 * Percent is an int, so a value such as 12.5 cannot be stored.
 */
using System.Diagnostics;

namespace Qualara.PointOfSale.Web.ServiceClients;

[DebuggerDisplay("SaleGlobalDiscount Id={Id}")]
public class SaleGlobalDiscount {
    public decimal? FixedValue { get; set; }
    public int Id { get; set; }
    public int? Percent { get; set; }
    public SaleDiscountType Type { get; set; }

    public SaleGlobalDiscount() { }

}
