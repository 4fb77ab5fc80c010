/*
 * Wraps the invoice state in Optional so an update can carry or omit it.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Financial.Web.ServiceClients;

public class SalesSubscriptionInvoiceSettingsUpdate
{
    public Optional<SalesSubscriptionInvoiceState> InvoiceState
    {
        get;
        set;
    }
}
