using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Actors.Web.ServiceClients
{
    /// <summary>
    /// Represents an update for changing actors setup.
    /// </summary>
    public class ChangeActorsSetupUpdate : IModelUpdateContract<ActorsSetup>
    {
        /// <summary>
        /// Actors Metadata Record Id.
        /// </summary>
        public Optional<int> MetadataRecordId { get; set; }
    }
}
