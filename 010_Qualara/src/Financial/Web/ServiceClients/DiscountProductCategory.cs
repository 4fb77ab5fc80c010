/*
 * Links a discount to one product category by id, with a display value for showing it.
 */
using System.Diagnostics;

namespace Qualara.Financial.Web.ServiceClients;

[DebuggerDisplay("DiscountProductCategory Id={Id}")]
public class DiscountProductCategory
{
    public string DisplayValue { get; set; }
    public int Id { get; set; }
    public int ProductCategoryId { get; set; }
}
