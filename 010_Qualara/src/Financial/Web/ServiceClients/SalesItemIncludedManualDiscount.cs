/*
 * Holds a discount id plus the record's own Id, which DebuggerDisplay shows in the debugger.
 */
using System.Diagnostics;

namespace Qualara.Financial.Web.ServiceClients;

[DebuggerDisplay("SalesItemIncludedManualDiscount Id={Id}")]
public class SalesItemIncludedManualDiscount
{
    public int DiscountId { get; set; }

    public int Id { get; set; }
}
