/*
 * Links a discount to one supplier actor; the debugger shows its Id.
 */
using System.Diagnostics;

namespace Qualara.Financial.Web.ServiceClients;

[DebuggerDisplay("DiscountSupplier Id={Id}")]
public class DiscountSupplier
{
    public int ActorId { get; set; }
    public int Id { get; set; }
}
