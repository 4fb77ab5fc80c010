using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Actors.Web.ServiceClients
{
    /// <summary>
    /// Represents an update for changing layout group's properties.
    /// </summary>
    public class ChangeLayoutGroupPropertiesUpdate : IModelUpdateContract<LayoutGroup>
    {
        /// <summary>
        /// Optional. The layout's description to update.
        /// </summary>
        public Optional<string> Description { get; set; }

        /// <summary>
        /// Optional. The layout's display name to update.
        /// </summary>
        public Optional<string> DisplayName { get; set; }

        /// <summary>
        /// Optional. The layout's system name to update.
        /// </summary>
        public Optional<string> SystemName { get; set; }
    }
}
