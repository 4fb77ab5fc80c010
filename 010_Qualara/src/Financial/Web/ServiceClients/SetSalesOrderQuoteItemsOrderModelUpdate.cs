/*
 * Model update for a SalesOrderQuote that carries a required list of ItemIdToOrder entries, which
 * set the order of the quote's items.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients
{
    public class SetSalesOrderQuoteItemsOrderModelUpdate : IModelUpdateContract<SalesOrderQuote>
    {
        public required IList<ItemIdToOrder> Orders { get; set; }
    }
}
