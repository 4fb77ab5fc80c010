/*
 * Carries just the sales order state used when sales order settings are supplied for a
 * subscription.
 */
namespace Qualara.Financial.Web.ServiceClients;

public class SalesSubscriptionSalesOrderSettingsSource
{
    public SalesSubscriptionSalesOrderState SalesOrderState
    {
        get;
        set;
    }
}
