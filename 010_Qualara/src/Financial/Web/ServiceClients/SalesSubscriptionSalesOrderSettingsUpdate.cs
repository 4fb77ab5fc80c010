/*
 * Wraps the sales order state in Optional so an update can carry or omit it.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Financial.Web.ServiceClients;

public class SalesSubscriptionSalesOrderSettingsUpdate
{
    public Optional<SalesSubscriptionSalesOrderState> SalesOrderState
    {
        get;
        set;
    }
}
