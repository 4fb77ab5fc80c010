/*
 * Command that adds products chosen by a filter to a stock draft, with UseStockCount as an
 * Optional flag.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients;

public class AddProductsToStockDraftCommand : ICommand
{
    public required ProductFilterModel Filter { get; set; }
    public required int StockDraftId { get; set; }
    public Optional<bool> UseStockCount { get; set; }
}
