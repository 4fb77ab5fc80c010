using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Actors.Web.ServiceClients
{
    /// <summary>
    /// Represents an update for adding layout to the layout group.
    /// </summary>
    public class AddLayoutToGroupUpdate : IModelUpdateContract<Layout>
    {
        /// <summary>
        /// Optional. Whether the layout should be collapsed by default.
        /// </summary>
        public Optional<bool> IsCollapsedByDefault { get; set; }
        /// <summary>
        /// Required. Id of the layout group to add the layout to.
        /// </summary>
        public required int LayoutGroupId { get; set; }

        /// <summary>
        /// Required. Order of the layout.
        /// </summary>
        public required int Order { get; set; }
    }
}
