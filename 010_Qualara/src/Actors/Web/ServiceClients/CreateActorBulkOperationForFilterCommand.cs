/*
 * Command to start a bulk operation on the actors matched by an ActorFilter, with
 * CreateBulkOperationResult as its result type. It is the filter-based counterpart of
 * CreateActorBulkOperationForIdsCommand.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.BulkOperations;
using Qualara.Core.Contract.BulkOperations.Models;

namespace Qualara.Actors.Web.ServiceClients
{
    public class CreateActorBulkOperationForFilterCommand : ICommandWithResult<CreateBulkOperationResult>
    {
        public required ActorBulkOperationAction Action { get; set; }

        /// <summary>
        /// Optional count of actors the caller expects the filter to match.
        /// </summary>
        public Optional<int> ExpectedCount { get; set; }

        public required ActorFilter Filter { get; set; }

        public Optional<int> OuId { get; set; }
    }
}
