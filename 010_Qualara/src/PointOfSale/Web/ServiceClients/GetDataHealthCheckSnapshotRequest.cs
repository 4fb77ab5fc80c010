/*
 * Asks for one data health check snapshot by its required SnapshotId.
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.PointOfSale.Web.ServiceClients;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class GetDataHealthCheckSnapshotRequest : IRequest
    {
        public required int SnapshotId { get; set; }
    }
}
