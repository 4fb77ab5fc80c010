/*
 * Command to start a bulk operation on an explicit list of actor ids instead of a filter, with an
 * optional OuId.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.BulkOperations;
using Qualara.Core.Contract.BulkOperations.Models;

namespace Qualara.Actors.Web.ServiceClients
{
    public class CreateActorBulkOperationForIdsCommand : ICommandWithResult<CreateBulkOperationResult>
    {
        public required ActorBulkOperationAction Action { get; set; }

        /// <summary>
        /// Required, but an empty list is still a valid value.
        /// </summary>
        public required IList<int> Ids { get; set; }

        public Optional<int> OuId { get; set; }
    }
}
