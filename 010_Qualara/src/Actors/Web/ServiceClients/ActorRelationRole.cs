using Qualara.Core.Contract.Api.Localization;
using System.Diagnostics;

namespace Qualara.Actors.Web.ServiceClients
{
    /// <summary>
    /// Represents an actor relation role entity.
    /// </summary>
    [DebuggerDisplay("ActorRelationRole Id={Id} SystemName={SystemName}")]
    public class ActorRelationRole : LocalizableBase<ActorRelationRoleResource>
    {
        /// <summary>
        /// Gets the localized display name of the role, if available.
        /// Falls back to a non-localized value if no localization is found.
        /// </summary>
        public string DisplayName => GetLocalizedOrDefault()?.DisplayName;

        /// <summary>
        /// Gets or sets the unique identifier of the role.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Indicates whether the role is a system-defined role and thus not editable by users.
        /// </summary>
        public bool IsSystem { get; set; }

        /// <summary>
        /// Gets or sets the system name of the role.
        /// This is a unique, non-editable identifier used internally for referencing the role.
        /// </summary>
        public string SystemName { get; set; }
    }
}
