/*
 * Stores the sales order settings attached to a sales subscription: an id and a
 * SalesSubscriptionSalesOrderState value. SalesOrderState is a non-nullable enum, so an unset
 * value is its zero member.
 */
using System.Diagnostics;
using Qualara.Core.Contract.Documentation.Attributes;

namespace Qualara.Financial.Web.ServiceClients;

[Description("Describes settings of sales subscription invoicing as part of a sales subscription.")]
[DebuggerDisplay("SalesSubscriptionSalesOrderSettings Id={Id}")]
public class SalesSubscriptionSalesOrderSettings
{
    [Description("The unique id of the invoice settings.")]
    public int Id
    {
        get;
        set;
    }
    [Description("Defines the state of invoices/the invoicing workflow to be set on created invoices.")]
    public SalesSubscriptionSalesOrderState SalesOrderState
    {
        get;
        set;
    }
}
