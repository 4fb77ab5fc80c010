/*
 * Carries only the result kind of capturing a sales order payment.
 */
namespace Qualara.Financial.Web.ServiceClients;

public class CaptureSalesOrderPaymentResult
{
    public CaptureSalesOrderPaymentResultKind ResultKind { get; set; }
}
