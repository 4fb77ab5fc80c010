/*
 * Links a Group to a Trustee and an OrganizationalUnit, with its own Id and creation
 * ModificationInfo.
 */
using Qualara.Core.Contract.Api.Audit;
using System.Diagnostics;

namespace Qualara.Security.Web.ServiceClients
{
    /// <summary>
    /// The debugger text shows id 0 and an empty name when OrganizationalUnit is null, and id 0
    /// when Trustee is null.
    /// </summary>
    [DebuggerDisplay("Membership: Ou={OrganizationalUnit != null? OrganizationalUnit.Id: 0}.{OrganizationalUnit != null? OrganizationalUnit.DisplayName: \"\"} Group={Group.Id}.{Group.Name} Trustee={Trustee != null ? Trustee.Id: 0}")]
    public class Membership
    {
        public ModificationInfo CreatedInfo { get; set; }
        public Group Group { get; set; }
        public int Id { get; set; }
        public OrganizationalUnit OrganizationalUnit { get; set; }
        public Trustee Trustee { get; set; }
    }
}
