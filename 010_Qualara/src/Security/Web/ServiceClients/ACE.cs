using System.Collections.Generic;
using System.Diagnostics;

namespace Qualara.Security.Web.ServiceClients
{
    /// <summary>
    /// The debugger display dereferences Trustee, so an entry with no trustee shows an evaluation
    /// error instead of a name.
    /// </summary>
    [DebuggerDisplay("ACE Trustee={Trustee.Name}")]
    public class AccessControlEntry
    {
        /// <summary>
        /// Permissions starts as an empty list, so an entry with no grants reads as empty rather
        /// than null, unless a caller later assigns null.
        /// </summary>
        public AccessControlEntry()
        {
            Permissions = new List<Permission>();
        }

        public int Id { get; set; }

        /// <summary>
        /// A list of zero or more permissions for a trustee.
        /// </summary>
        public IList<Permission> Permissions { get; set; }

        /// <summary>
        /// The trustee for which the permissions in this ACE are granted.
        /// </summary>
        public Trustee Trustee { get; set; }
    }

    [DebuggerDisplay("AccessControlList Id={Id}")]
    public class AccessControlList
    {
        /// <summary>
        /// Both entry lists start empty, so code can add to them at once; Owner and Entity stay
        /// null until set.
        /// </summary>
        public AccessControlList()
        {
            Entries = new List<AccessControlEntry>();
            InheritedEntries = new List<AccessControlEntry>();
        }

        public Entity Entity { get; set; }

        public IList<AccessControlEntry> Entries { get; set; }

        public int Id { get; set; }

        /// <summary>
        /// Kept apart from Entries, which lets explicit and inherited grants be told apart.
        /// </summary>
        public IList<AccessControlEntry> InheritedEntries { get; set; }

        public Trustee Owner { get; set; }
    }
}
