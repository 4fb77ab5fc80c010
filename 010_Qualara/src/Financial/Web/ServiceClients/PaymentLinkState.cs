/*
 * Lists payment link states; PaymentBooked has value 4, after Discarded = 3.
 */
namespace Qualara.Financial.Web.ServiceClients;

public enum PaymentLinkState
{
    Active = 1,
    PaymentCompleted = 2,
    Discarded = 3,
    PaymentBooked = 4,
}
