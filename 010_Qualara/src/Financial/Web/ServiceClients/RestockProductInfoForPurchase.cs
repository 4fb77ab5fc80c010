/*
 * Describes one product row for a restock purchase: identifiers, quantities, prices, permission
 * flags and the product's suppliers, whose list the constructor starts empty. Ordered, stock,
 * reserved and recommended quantities are decimals, while the purchase minimum and maximum are
 * nullable integers.
 */
using Qualara.Core.Contract.Api;
using Qualara.Inventory.Web.ServiceClients;

namespace Qualara.Financial.Web.ServiceClients;

public class RestockProductInfoForPurchase
{
	public string DisplayName { get; set; }

	public int Id { get; set; }

	/// <summary>
	/// InstanceId and VariantId are nullable, so a row need not point at either one.
	/// </summary>
	public int? InstanceId { get; set; }

	public bool IsCustomDisplayNameAllowed { get; set; }

	public bool IsFinancialAccountChangeAllowed { get; set; }

	public bool IsFractionalQuantityAllowed { get; set; }

	public bool IsPriceChangeAllowed { get; set; }

	public bool IsUserDefinedPriceAllowed { get; set; }

	public decimal OrderedQuantity { get; set; }

	/// <summary>
	/// The product cost price and the variant cost price are kept apart, and either one may be
	/// null.
	/// </summary>
	public decimal? ProductCostPrice { get; set; }

	public int ProductId { get; set; }

	public string ProductIdentifier { get; set; }

	public ProductKind ProductKind { get; set; }

	public int? PurchaseMaxQuantity { get; set; }

	public int? PurchaseMinQuantity { get; set; }

	public decimal? RecommendedQuantity { get; set; }

	public decimal? ReservedQuantity { get; set; }

	/// <summary>
	/// SalesPrice is non-nullable and defaults to 0, unlike the nullable cost prices and VatRate.
	/// </summary>
	public decimal SalesPrice { get; set; }

	public bool ShouldBeBookedStandalone { get; set; }

	public decimal StockCount { get; set; }

	public IList<ProductSupplierDescriptor> Suppliers { get; set; }

	public decimal? VariantCostPrice { get; set; }

	public int? VariantId { get; set; }

	public decimal? VatRate { get; set; }

	public RestockProductInfoForPurchase()
	{
		Suppliers = new List<ProductSupplierDescriptor>();
	}
}
