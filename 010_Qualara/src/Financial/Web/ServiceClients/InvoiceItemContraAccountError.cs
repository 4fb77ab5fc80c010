/*
 * Pairs an invoice item and action code with the contra-account settings result code reported for
 * it.
 */
namespace Qualara.Financial.Web.ServiceClients;

public class InvoiceItemContraAccountError
{
    public ActionCode ActionCode { get; set; }
    public InvoiceItem Item { get; set; }
    public GetContraAccountSettingsResultCode ResultCode { get; set; }
}
