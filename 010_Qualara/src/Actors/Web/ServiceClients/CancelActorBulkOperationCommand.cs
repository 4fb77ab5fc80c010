using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.BulkOperations.Models;

namespace Qualara.Actors.Web.ServiceClients
{
    /// <summary>
    /// Represents a command that cancels a specific actor bulk operation.
    /// </summary>
    public class CancelActorBulkOperationCommand : ICommandWithResult<CancelBulkOperationResult>
    {
        /// <summary>
        /// Gets the bulk operation identifier.
        /// </summary>
        public required int OperationId { get; set; }
    }
}
