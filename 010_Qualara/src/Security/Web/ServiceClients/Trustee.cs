/*
 * Trustee data: an id, a Name and a DisplayName, a TrusteeKind, and created and updated
 * ModificationInfo.
 */
using Qualara.Core.Contract.Api.Audit;
using System.Diagnostics;

namespace Qualara.Security.Web.ServiceClients
{
    /// <summary>
    /// Represents the Task, which replaces BenutzerEntity (User) and Group (GroupBase).
    /// </summary>
    [DebuggerDisplay("Trustee Id={Id}")]
    public class Trustee
    {
        public ModificationInfo CreatedInfo { get; set; }
        /// <summary>
        /// DeletedAt is nullable and kept apart from IsDeleted; nothing in this class ties the two
        /// together.
        /// </summary>
        public DateTimeOffset? DeletedAt { get; set; }
        public string DisplayName { get; set; }
        public int Id { get; set; }
        public bool IsDeleted { get; set; }
        public TrusteeKind Kind { get; set; }
        public string Name { get; set; }
        public ModificationInfo UpdatedInfo { get; set; }
    }
}
