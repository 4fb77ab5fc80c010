/*
 * Command carrying the required dispatch id, which object initializers must set.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

public class RepairDispatchAccountingDataCommand : ICommand
{
    public required int DispatchId { get; set; }
}
