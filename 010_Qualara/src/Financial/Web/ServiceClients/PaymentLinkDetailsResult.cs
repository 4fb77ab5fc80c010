/*
 * Pairs payment link details with a kind value that classifies the result.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public class PaymentLinkDetailsResult
    {
        public PaymentLinkDetails Details { get; set; }
        public PaymentLinkDetailsResultKind ResultKind { get; set; }
    }
}
