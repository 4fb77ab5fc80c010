/*
 * User reference that carries both Id and UserId, with nullable names, unit id and state flags
 * that may be absent; the debugger display shows only Id.
 */
using Qualara.Core.Contract;
using Qualara.Core.Contract.Api.Metadata;
using System.Diagnostics;

namespace Qualara.Actors.Web.ServiceClients
{
    [DebuggerDisplay("UserReference Id={Id}")]
    public class UserReference
    {
        public string? DisplayName { get; set; }
        public int Id { get; set; }
        public bool? IsDeleted { get; set; }
        public bool? IsDisabled { get; set; }
        public bool? IsScrambled { get; set; }
        public string? Name { get; set; }
        public int? OrganizationalUnitId { get; set; }
        public int UserId { get; set; }
    }
}
