/*
 * Outcome of an invoice action-state lookup: success flag, result code and the state.
 */
namespace Qualara.Financial.Web.ServiceClients;

public class InvoiceActionsStateResult
{
	public bool IsSuccess { get; set; }

	public InvoiceActionsStateResultCode ResultCode { get; set; }

	public InvoiceActionsState State { get; set; } = default!;
}
