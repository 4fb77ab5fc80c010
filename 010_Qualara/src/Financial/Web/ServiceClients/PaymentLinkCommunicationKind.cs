/*
 * Lists the channels for a payment link: email (1) or SMS (2).
 */
namespace Qualara.Financial.Web.ServiceClients;

public enum PaymentLinkCommunicationKind
{
    Email = 1,
    Sms = 2,
}
