using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Actors.Web.ServiceClients
{
    /// <summary>
    /// Represents an update for changing actors metadata record.
    /// </summary>
    public class ChangeActorsMetadataRecordUpdate : IModelUpdateContract<ActorsMetadataRecord>
    {
        /// <summary>
        /// Display name for actors metadata record.
        /// </summary>
        public Optional<string> DisplayName { get; set; }
    }
}
