/*
 * Command with no result that identifies a stock draft by its required id.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients;

public class BookStockDraftCommand : ICommand
{
    public required int StockDraftId { get; set; }
}
