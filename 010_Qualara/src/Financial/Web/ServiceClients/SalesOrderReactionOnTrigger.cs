/*
 * Holds a list of sales order actions, empty at construction.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public class SalesOrderReactionOnTrigger
    {
        public List<ISalesOrderAction> Actions { get; set; }

        public SalesOrderReactionOnTrigger()
        {
            Actions = [];
        }
    }
}
