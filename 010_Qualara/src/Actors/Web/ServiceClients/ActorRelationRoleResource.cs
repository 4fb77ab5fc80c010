using Qualara.Core.Contract.Api.Localization;
using System.Diagnostics;

namespace Qualara.Actors.Web.ServiceClients
{
    /// <summary>
    /// Represents a localized resource for the <see cref="ActorRelationRole"/> entity.
    /// </summary>
    [DebuggerDisplay("ActorRelationRoleResource Id={Id}")]
    public class ActorRelationRoleResource : ResourceBase<ActorRelationRoleResource>
    {
        /// <summary>
        /// Gets or sets the localized display name of the ActorRelationRole.
        /// </summary>
        public string DisplayName { get; set; }
    }
}
