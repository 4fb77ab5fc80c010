/*
 * Links a discount to a product by id, with an optional variant id and a display value.
 */
using System.Diagnostics;

namespace Qualara.Financial.Web.ServiceClients;

[DebuggerDisplay("DiscountProduct Id={Id}")]
public class DiscountProduct
{
    public int Id { get; set; }
    public string ProductDisplayValue { get; set; }
    public int ProductId { get; set; }
    public int? VariantId { get; set; }
}
