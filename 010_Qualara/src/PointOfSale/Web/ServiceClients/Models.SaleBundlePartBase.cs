/*
 * Common data for a sale bundle part: display name, product identifier, stock item reference,
 * quantity per unit and a print flag.
 */
using System.Diagnostics;

namespace Qualara.PointOfSale.Web.ServiceClients;

[DebuggerDisplay("SaleBundlePartBase Id={Id}")]
public class SaleBundlePartBase
{
	public string DisplayName { get; set; } = null!;

	public int Id { get; set; }

	public bool IsPrintNeeded { get; set; }

	public string ProductIdentifier { get; set; } = null!;

	public decimal QuantityPerUnit { get; set; }

	public StockItemReference StockItem { get; set; } = null!;
}
