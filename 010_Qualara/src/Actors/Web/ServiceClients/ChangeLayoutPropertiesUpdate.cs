using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Actors.Web.ServiceClients
{
    /// <summary>
    /// Represents an update for changing layout's properties.
    /// </summary>
    public class ChangeLayoutPropertiesUpdate : IModelUpdateContract<Layout>
    {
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
