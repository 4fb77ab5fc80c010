/*
 * Has the same shape as the discount reference: a discount id plus a record Id shown in the
 * debugger.
 */
using System.Diagnostics;

namespace Qualara.Financial.Web.ServiceClients;

[DebuggerDisplay("SalesItemExcludedAutomaticDiscount Id={Id}")]
public class SalesItemExcludedAutomaticDiscount
{
    public int DiscountId { get; set; }

    public int Id { get; set; }
}
