/*
 * Holds one fixed message text as a literal.
 */
namespace Qualara.PointOfSale.Web.ServiceClients
{
	public static class SaleReceiptConstants
	{
		public const string ReceiptNotPrintedMessage = "Kvittering er ikke printet";
	}
}
