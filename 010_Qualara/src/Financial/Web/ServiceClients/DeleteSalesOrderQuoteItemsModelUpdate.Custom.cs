/*
 * Update for a SalesOrderQuote that lists the ids of quote items to delete.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients
{

    public partial class DeleteSalesOrderQuoteItemsModelUpdate : IModelUpdateContract<SalesOrderQuote>
    {
        public required IReadOnlyList<int> IdsToDelete { get; set; }
    }
}
