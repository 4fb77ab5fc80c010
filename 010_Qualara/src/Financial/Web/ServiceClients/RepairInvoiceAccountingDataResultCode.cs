/*
 * Gives the repair outcome for invoice accounting data: Success or IncorrectState.
 */
namespace Qualara.Financial.Web.ServiceClients;

public enum RepairInvoiceAccountingDataResultCode
{
    Success = 1,
    IncorrectState = 2,
}
