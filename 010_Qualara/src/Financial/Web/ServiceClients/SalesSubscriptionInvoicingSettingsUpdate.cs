/*
 * Updates how a SalesSubscription invoices: InvoicingMethod is required, while the invoice and
 * sales order settings are Optional wrappers around nullable sources, so null is a value they can
 * hold.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

public class SalesSubscriptionInvoicingSettingsUpdate : IModelUpdateContract<SalesSubscription>
{
    public Optional<SalesSubscriptionInvoiceSettingsSource?> InvoiceSettings
    {
        get;
        set;
    }
    public required SalesSubscriptionInvoicingMethod InvoicingMethod
    {
        get;
        set;
    }
    public Optional<SalesSubscriptionSalesOrderSettingsSource?> SalesOrderSettings
    {
        get;
        set;
    }
}
