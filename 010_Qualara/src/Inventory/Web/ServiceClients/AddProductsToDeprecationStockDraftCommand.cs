/*
 * Command that adds products chosen by a filter to a deprecation stock draft; all three members,
 * including AvailableOnDate, are required.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients;

public class AddProductsToDeprecationStockDraftCommand : ICommand
{
    public required DateTimeOffset AvailableOnDate { get; set; }
    public required ProductFilterModel Filter { get; set; }
    public required int StockDraftId { get; set; }
}
