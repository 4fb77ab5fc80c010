/*
 * Command that checks the entries of one stock draft against the required appendix or filter
 * criteria.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class ValidateStockDraftEntriesCommand : ICommand
    {
        public required AppendixOrFilter Criteria { get; set; }
        public required int StockDraftId { get; set; }
    }
}
