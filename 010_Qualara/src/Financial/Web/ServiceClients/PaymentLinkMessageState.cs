/*
 * Lists the states of a payment link message: enqueued, sent or sending failed.
 */
namespace Qualara.Financial.Web.ServiceClients;

public enum PaymentLinkMessageState
{
    Enqueued = 1,
    Sent = 2,
    SendingFailed = 3,
}
