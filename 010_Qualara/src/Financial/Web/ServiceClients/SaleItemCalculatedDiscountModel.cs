/*
 * Pairs one calculated discount with three lists of discount references: all discounts, excluded
 * automatic ones and included manual ones. The constructor starts all three lists empty, while
 * CalculatedDiscount stays null until it is set.
 */
namespace Qualara.Financial.Web.ServiceClients;

public class SaleItemCalculatedDiscountModel
{
	public SalesItemCalculatedDiscount CalculatedDiscount { get; set; }

	public IList<SalesItemDiscountReferenceModel> Discounts { get; set; }

	public IList<SalesItemDiscountReferenceModel> ExcludedAutomaticDiscounts { get; set; }

	public IList<SalesItemDiscountReferenceModel> IncludedManualDiscounts { get; set; }

	public SaleItemCalculatedDiscountModel()
	{
		Discounts = new List<SalesItemDiscountReferenceModel>();
		ExcludedAutomaticDiscounts = new List<SalesItemDiscountReferenceModel>();
		IncludedManualDiscounts = new List<SalesItemDiscountReferenceModel>();
	}
}
