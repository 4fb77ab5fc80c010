/*
 * Command reporting that the card reader flow of a settlement failed, with optional status text.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class NotifySettlementCardReaderFlowFailedCommand : ICommand
{
    public required int SettlementId { get; set; }

    public Optional<string> StatusText { get; set; }
}
