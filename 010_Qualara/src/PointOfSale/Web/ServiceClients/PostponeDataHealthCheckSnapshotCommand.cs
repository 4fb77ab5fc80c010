/*
 * Command that postpones the data health check snapshot with the given id by a required interval
 * kind.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
namespace Qualara.PointOfSale.Web.ServiceClients;

public class PostponeDataHealthCheckSnapshotCommand : ICommand
{
    public required DataHealthCheckPostponeIntervalKind PostponeIntervalKind { get; set; }
    public required int SnapshotId { get; set; }
}
