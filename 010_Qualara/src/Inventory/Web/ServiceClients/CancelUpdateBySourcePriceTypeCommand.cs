/*
 * Command naming one sales price type through its required SalesPriceTypeId.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients;

public class CancelUpdateBySourcePriceTypeCommand
    : ICommand
{
    public required int SalesPriceTypeId { get; set; }
}
