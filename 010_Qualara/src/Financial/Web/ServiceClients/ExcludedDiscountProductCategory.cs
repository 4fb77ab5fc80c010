/*
 * Marks one product category as excluded from a discount, with a display value; the debugger shows
 * its Id.
 */
using System.Diagnostics;

namespace Qualara.Financial.Web.ServiceClients;

[DebuggerDisplay("ExcludedDiscountProductCategory Id={Id}")]
public class ExcludedDiscountProductCategory
{
    public string DisplayValue { get; set; }
    public int Id { get; set; }
    public int ProductCategoryId { get; set; }
}
