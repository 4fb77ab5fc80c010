/*
 * Links a discount to one customer actor; the debugger shows its Id.
 */
using System.Diagnostics;

namespace Qualara.Financial.Web.ServiceClients;

[DebuggerDisplay("DiscountCustomer Id={Id}")]
public class DiscountCustomer
{
    public int ActorId { get; set; }
    public int Id { get; set; }
}
