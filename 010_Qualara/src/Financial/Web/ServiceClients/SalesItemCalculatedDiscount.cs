/*
 * Pairs a nullable amount after calculation with its DiscountAmountKind.
 */
namespace Qualara.Financial.Web.ServiceClients;

public class SalesItemCalculatedDiscount
{
	public decimal? AmountAfterCalculation { get; set; }

	public DiscountAmountKind Kind { get; set; }
}
