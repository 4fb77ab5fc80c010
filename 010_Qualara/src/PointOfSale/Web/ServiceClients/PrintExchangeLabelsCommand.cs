/*
 * Command to print exchange labels by id for an agent profile, returning
 * PrintExchangeLabelsResult; quantity synchronization is an Optional flag.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class PrintExchangeLabelsCommand : ICommandWithResult<PrintExchangeLabelsResult>
{
    public required int AgentProfileId { get; set; }

    public required List<int> ExchangeLabelIds { get; set; }

    public Optional<bool> SynchronizeQuantities { get; set; }
}
