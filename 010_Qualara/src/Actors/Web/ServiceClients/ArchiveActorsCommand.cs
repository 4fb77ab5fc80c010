using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Actors.Web.ServiceClients
{
    /// <summary>
    /// Represents a request command to archive actors.
    /// </summary>
    public class ArchiveActorsCommand : ICommandWithResult<Unit>
    {
        /// <summary>
        /// Gets the ids of the actors to archive.
        /// </summary>
        public required IList<int> Ids { get; set; }
    }
}
