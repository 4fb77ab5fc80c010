/*
 * Four results numbered from 1; default(GenerateInvoicePaymentLinkResultKind) is 0 and names none
 * of them.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public enum GenerateInvoicePaymentLinkResultKind
    {
        Success = 1,
        PaymentAlreadyCompleted = 2,
        ActorMissingCommunicationInfo = 3,
        InvoiceInvalidState = 4
    }
}
