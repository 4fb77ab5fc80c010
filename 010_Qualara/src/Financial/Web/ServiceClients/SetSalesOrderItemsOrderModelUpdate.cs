/*
 * Model update for a SalesOrder that carries a required list of ItemIdToOrder entries, which set
 * the order of its items.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients
{
    public class SetSalesOrderItemsOrderModelUpdate : IModelUpdateContract<SalesOrder>
    {
        public required IList<ItemIdToOrder> Orders { get; set; }
    }
}
