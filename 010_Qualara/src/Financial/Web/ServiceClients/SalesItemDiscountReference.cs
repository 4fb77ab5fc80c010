/*
 * Links a discount id to the record's own Id, which DebuggerDisplay shows in the debugger.
 */
using System.Diagnostics;

namespace Qualara.Financial.Web.ServiceClients;

[DebuggerDisplay("SalesItemDiscountReference Id={Id}")]
public class SalesItemDiscountReference
{
	public int DiscountId { get; set; }

	public int Id { get; set; }
}
