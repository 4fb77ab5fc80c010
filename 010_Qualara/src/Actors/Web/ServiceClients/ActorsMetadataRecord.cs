using Qualara.Core.Contract.Api.Audit;
using System.Diagnostics;

namespace Qualara.Actors.Web.ServiceClients
{
    /// <summary>
    /// Represents Actors metadata record entity.
    /// </summary>
    [DebuggerDisplay("ActorsMetadataRecord Id={Id} SystemName={SystemName}")]
    public class ActorsMetadataRecord
    {
        /// <summary>
        /// Details for date of creation and creator of the entity.
        /// </summary>
        public ModificationInfo CreatedInfo { get; set; }
        /// <summary>
        /// Display name for actors metadata record.
        /// </summary>
        public string DisplayName { get; set; }
        /// <summary>
        /// Actors Metadata Record Id.
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// System name for actors metadata record.
        /// </summary>
        public string SystemName { get; set; }
        /// <summary>
        /// Details for date of last update of the entity and the last modifiers.
        /// </summary>
        public ModificationInfo UpdatedInfo { get; set; }
    }
}
