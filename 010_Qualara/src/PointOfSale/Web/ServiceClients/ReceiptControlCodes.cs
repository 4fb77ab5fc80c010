/*
 * Paired start and end markup tags for receipt text: bold, center and large, each one letter
 * inside angle brackets.
 */
namespace Qualara.PointOfSale.Web.ServiceClients
{
	public static class ReceiptControlCodes
	{
		public const string BoldEnd = "</b>";
		public const string BoldStart = "<b>";
		public const string CenterEnd = "</c>";
		public const string CenterStart = "<c>";
		public const string LargeEnd = "</l>";
		public const string LargeStart = "<l>";
	}
}
