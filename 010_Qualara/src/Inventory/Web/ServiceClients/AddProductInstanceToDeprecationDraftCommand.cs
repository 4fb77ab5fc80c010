/*
 * Command naming one product instance and the stock draft that receives it; both ids are required.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients;

public class AddProductInstanceToDeprecationDraftCommand : ICommand
{
    public required int InstanceId { get; set; }
    public required int StockDraftId { get; set; }
}
