/*
 * Contra-account settings for a sale: nullable account numbers and ids for the action code, the
 * contra customer and the cost product instance, a cost-only flag and a display name.
 */
namespace Qualara.Financial.Web.ServiceClients;

public class SaleContraAccountSettings
{
	public int? ActionCodeId { get; set; }

	public int? ContraAccountNumber { get; set; }

	public int? ContraCustomerId { get; set; }

	public string CostProductInstanceDisplayName { get; set; }

	public int? CostProductInstanceId { get; set; }

	public bool IsCostOnly { get; set; }

	public int? PartSaleStockAccountNumber { get; set; }
}
