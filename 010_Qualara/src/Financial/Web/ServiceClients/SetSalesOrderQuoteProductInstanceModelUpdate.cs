/*
 * Model update for a SalesOrderQuote that holds one required SalesProductInstanceReference naming
 * the product instance to set on the quote.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients
{
    public class SetSalesOrderQuoteProductInstanceModelUpdate : IModelUpdateContract<SalesOrderQuote>
    {
        public required SalesProductInstanceReference ProductInstance { get; set; }
    }
}
