/*
 * Command reporting that the card reader flow of a settlement completed.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class NotifySettlementCardReaderFlowCompletedCommand : ICommand
{
    public required int SettlementId { get; set; }
}
