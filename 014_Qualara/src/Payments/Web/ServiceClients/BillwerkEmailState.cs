/*
 * Email delivery states from Pending to Other, numbered from 1, so the default value 0 is unnamed.
 */
namespace Qualara.Payments.Web.ServiceClients;

public enum BillwerkEmailState
{
    Pending = 1,
    Delivered = 2,
    Rejected = 3,
    Sent = 4,
    Other = 5,
}
