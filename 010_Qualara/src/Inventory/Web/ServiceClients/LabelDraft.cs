/*
 * Describes a label draft with a display name, description, hidden flag, nullable organizational
 * unit, and creation and update ModificationInfo. The debugger shows only its Id.
 */
using Qualara.Core.Contract.Api;
using System.Diagnostics;

namespace Qualara.Inventory.Web.ServiceClients
{
    [DebuggerDisplay("LabelDraft Id={Id}")]
    public class LabelDraft
    {
        public Core.Contract.Api.Audit.ModificationInfo CreatedInfo { get; set; }
        public string Description { get; set; }
        public string DisplayName { get; set; }
        public int Id { get; set; }
        public bool IsHidden { get; set; }
        public int? OrganizationalUnitId { get; set; }
        public Core.Contract.Api.Audit.ModificationInfo UpdatedInfo { get; set; }
    }
}
