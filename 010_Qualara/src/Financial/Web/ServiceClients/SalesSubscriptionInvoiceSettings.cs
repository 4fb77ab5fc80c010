/*
 * Stores the invoice settings attached to a sales subscription: an id and the state to give the
 * invoices it creates. InvoiceState is a non-nullable enum, so an unset value is the enum's zero
 * member.
 */
using System.Diagnostics;
using Qualara.Core.Contract.Documentation.Attributes;

namespace Qualara.Financial.Web.ServiceClients;

[Description("Describes settings of sales subscription invoicing as part of a sales subscription.")]
[DebuggerDisplay("SalesSubscriptionInvoiceSettings Id={Id}")]
public class SalesSubscriptionInvoiceSettings
{
    [Description("""
    The unique id of the invoice settings.
    """)]
    public int Id
    {
        get;
        set;
    }
    [Description("""
    Defines the state of invoices/the invoicing workflow to be set on created invoices.
    """)]
    public SalesSubscriptionInvoiceState InvoiceState
    {
        get;
        set;
    }
}
