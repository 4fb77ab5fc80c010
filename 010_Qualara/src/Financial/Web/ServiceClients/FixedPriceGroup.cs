/*
 * Fixed-price group settings: optional number, quantity and line text, plus a one-line flag.
 */
namespace Qualara.Financial.Web.ServiceClients
{
	public class FixedPriceGroup
	{
		public bool AsOneLine { get; set; }
		public string? GroupLineText { get; set; }
		public int? Number { get; set; }
		public decimal? Quantity { get; set; }
	}
}
