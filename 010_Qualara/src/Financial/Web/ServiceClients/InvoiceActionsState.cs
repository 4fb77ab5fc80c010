/*
 * Flags for paying and EAN requisition creation, plus the invoice they apply to.
 */
namespace Qualara.Financial.Web.ServiceClients;

public class InvoiceActionsState
{
	public bool CanCreateEanRequisition { get; set; }

	public bool CanPay { get; set; }

	public Invoice Invoice { get; set; } = default!;
}
