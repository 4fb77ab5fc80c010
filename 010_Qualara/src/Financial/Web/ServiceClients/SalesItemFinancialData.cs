/*
 * Account numbers and VAT data for a sales item. The sale and discount account numbers are
 * non-nullable integers, while the allocation kind, the VAT account numbers and both the plain and
 * used VAT rates are nullable.
 */
using Qualara.Accounting.Web.ServiceClients;

namespace Qualara.Financial.Web.ServiceClients;

public class SalesItemFinancialData
{
	public AccountingAllocationKind? AllocationKind { get; set; }

	public int DiscountAccountNumber { get; set; }

	public int SaleFinancialAccountNumber { get; set; }

	public int? UsedVatFinancialAccountNumber { get; set; }

	public decimal? UsedVatRate { get; set; }

	public int? VatAccountNumber { get; set; }

	public decimal? VatRate { get; set; }
}
