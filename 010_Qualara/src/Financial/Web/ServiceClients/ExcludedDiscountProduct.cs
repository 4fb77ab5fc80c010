/*
 * Marks a product, with an optional variant id, as excluded from a discount; the debugger shows
 * its Id.
 */
using System.Diagnostics;

namespace Qualara.Financial.Web.ServiceClients;

[DebuggerDisplay("ExcludedDiscountProduct Id={Id}")]
public class ExcludedDiscountProduct
{
    public int Id { get; set; }
    public string ProductDisplayValue { get; set; }
    public int ProductId { get; set; }
    public int? VariantId { get; set; }
}
