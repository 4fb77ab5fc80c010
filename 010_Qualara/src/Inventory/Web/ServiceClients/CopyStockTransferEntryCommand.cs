/*
 * Result-less command copying one stock transfer entry by required id.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
    public class CopyStockTransferEntryCommand : Qualara.Core.Contract.Api.Commands.ICommand
    {
        public required int StockTransferEntryId { get; set; }
    }
}
