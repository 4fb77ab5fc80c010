/*
 * Carries just the invoice state used when invoice settings are supplied for a subscription.
 */
namespace Qualara.Financial.Web.ServiceClients;

public class SalesSubscriptionInvoiceSettingsSource
{
    public SalesSubscriptionInvoiceState InvoiceState
    {
        get;
        set;
    }
}
