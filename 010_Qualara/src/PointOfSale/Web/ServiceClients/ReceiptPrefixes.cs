/*
 * Receipt prefix strings for gift cards, refunds and sales.
 */
namespace Qualara.PointOfSale.Web.ServiceClients
{
	public static class ReceiptPrefixes
	{
		public const string GiftCard = "?G";
		public const string Refund = "?R";
		public const string Sale = "?S";
	}
}
