/*
 * Command that cancels the postponing of a data health check snapshot, identified by a required
 * snapshot id.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class CancelPostponingDataHealthCheckSnapshotCommand : ICommand, IRequest, IPolymorphicModel
{
    public required int SnapshotId { get; set; }
}
