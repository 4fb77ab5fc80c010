using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Actors.Web.ServiceClients
{
    /// <summary>
    /// Represents an update for changing layout role.
    /// </summary>
    public class ChangeLayoutRoleUpdate : IModelUpdateContract<LayoutRole>
    {
        /// <summary>
        /// Optional. The id of the layout to add the role to.
        /// </summary>
        public Optional<int> LayoutId { get; set; }
    }
}
