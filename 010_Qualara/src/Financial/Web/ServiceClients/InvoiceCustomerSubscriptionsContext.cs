/*
 * Flags describing an invoice's subscription side, plus the action code given to new items.
 */
namespace Qualara.Financial.Web.ServiceClients;

public class InvoiceCustomerSubscriptionsContext
{
    public ActionCode ActionCodeForNewItems { get; set; }
    public bool AnyRentals { get; set; }
    public bool AnySubscription { get; set; }
    public bool IsBillwerkPaymentExpected { get; set; }
}
