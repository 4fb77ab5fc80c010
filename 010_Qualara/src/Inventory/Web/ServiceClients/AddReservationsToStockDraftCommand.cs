/*
 * Command that adds reservations matching a required filter to a stock draft, with an Optional set
 * of selected ids.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients;

public class AddReservationsToStockDraftCommand : ICommand
{
    public required ReservationsFilter Filter { get; set; }
    public Optional<SelectedIds> SelectedIds { get; set; }
    public required int StockDraftId { get; set; }
}
