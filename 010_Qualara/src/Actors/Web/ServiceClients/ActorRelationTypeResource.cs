using Qualara.Core.Contract.Api.Localization;
using System.Diagnostics;

namespace Qualara.Actors.Web.ServiceClients
{
    /// <summary>
    /// Represents a localized resource for the <see cref="ActorRelationType"/> entity.
    /// </summary>
    [DebuggerDisplay("ActorRelationTypeResource Id={Id}")]
    public class ActorRelationTypeResource : ResourceBase<ActorRelationTypeResource>
    {
        /// <summary>
        /// Gets or sets the localized display name of the ActorRelationType.
        /// </summary>
        public string DisplayName { get; set; }
    }
}
