/*
 * Command to rebook the settlement with the given required id.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using System.Text.Json.Serialization;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class RebookSettlementCommand : ICommand
{
    public required int SettlementId { get; set; }
}
