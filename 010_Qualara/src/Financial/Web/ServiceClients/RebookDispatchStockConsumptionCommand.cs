// Generated
#nullable disable

using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Requests that stock consumption be rebooked for the one dispatch named by DispatchId.
/// </summary>
public class RebookDispatchStockConsumptionCommand : ICommand
{
    public required int DispatchId { get; set; }
}
