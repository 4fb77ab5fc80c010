using Qualara.Core.Contract.Api.Localization;
using System.Diagnostics;

namespace Qualara.Actors.Web.ServiceClients
{
    /// <summary>
    /// Represents an actor relation type entity.
    /// </summary>
    [DebuggerDisplay("ActorRelationType Id={Id} SystemName={SystemName}")]
    public class ActorRelationType : LocalizableBase<ActorRelationTypeResource>
    {
        /// <summary>
        /// Gets the localized display name of the relation type, if available.
        /// </summary>
        public string DisplayName => GetLocalizedOrDefault()?.DisplayName;

        /// <summary>
        /// Gets or sets the unique identifier of the relation type.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Indicates whether the relation type is a system-defined type and thus not editable by users.
        /// </summary>
        public bool IsSystem { get; set; }

        /// <summary>
        /// Gets or sets the cardinality type for the left role.
        /// </summary>
        public ActorCardinalityType LeftCardinalityType { get; set; }

        /// <summary>
        /// Gets or sets the left role associated with this relation type.
        /// </summary>
        public ActorRelationRole LeftRole { get; set; }

        /// <summary>
        /// Gets or sets the cardinality type for the right role.
        /// </summary>
        public ActorCardinalityType RightCardinalityType { get; set; }

        /// <summary>
        /// Gets or sets the right role associated with this relation type.
        /// </summary>
        public ActorRelationRole RightRole { get; set; }

        /// <summary>
        /// Gets or sets the system name of the relation type.
        /// This is a unique, non-editable identifier used internally for referencing the relation type.
        /// </summary>
        public string SystemName { get; set; }
    }
}
