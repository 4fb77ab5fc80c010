/*
 * The revenue budget category "PosRevenueBudget" and one setting name within it.
 */
namespace Qualara.PointOfSale.Web.ServiceClients
{
	public static class RevenueBudgetCategory
	{
		public const string IncludeBookedInvoicesToRevenueBudget = "IncludeBookedInvoicesToRevenueBudget";
		public const string Name = "PosRevenueBudget";
	}
}
