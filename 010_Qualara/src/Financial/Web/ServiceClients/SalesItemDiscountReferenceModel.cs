/*
 * Carries only a discount id, without the record Id that SalesItemDiscountReference has.
 */
namespace Qualara.Financial.Web.ServiceClients;

public class SalesItemDiscountReferenceModel
{
	public int DiscountId { get; set; }
}
