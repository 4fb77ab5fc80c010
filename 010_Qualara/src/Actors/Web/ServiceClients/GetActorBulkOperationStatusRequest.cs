/*
 * Request model naming one bulk operation by an integer OperationId, which is required and must be
 * set when the object is created.
 */
using System.Text.Json.Serialization;
using Qualara.Core.Contract.Api;

namespace Qualara.Actors.Web.ServiceClients
{
    public class GetActorBulkOperationStatusRequest : Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel
    {
        public required int OperationId { get; set; }
    }
}
