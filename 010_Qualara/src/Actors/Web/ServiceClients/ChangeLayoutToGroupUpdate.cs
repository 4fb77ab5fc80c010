using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Actors.Web.ServiceClients
{
    /// <summary>
    /// Represents an update for changing layout's properties in the group.
    /// </summary>
    public class ChangeLayoutToGroupUpdate : IModelUpdateContract<Layout>
    {
        /// <summary>
        /// Required. Id of the link to be updated.
        /// </summary>
        public required int Id { get; set; }

        /// <summary>
        /// Optional. Whether the layout should be collapsed by default.
        /// </summary>
        public Optional<bool> IsCollapsedByDefault { get; set; }

        /// <summary>
        /// Required. Order of the layout.
        /// </summary>
        public required int Order { get; set; }
    }
}
