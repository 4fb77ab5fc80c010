/*
 * Describes a financial attachment type with display and system names, a system flag, and creation
 * and update info; the debugger shows its Id and SystemName.
 */
using System.Diagnostics;
using Qualara.Core.Contract.Api.Audit;

namespace Qualara.Financial.Web.ServiceClients;

[DebuggerDisplay("FinancialAttachmentType Id={Id} SystemName={SystemName}")]
public class FinancialAttachmentType
{
    public ModificationInfo CreatedInfo { get; set; }
    public string DisplayName { get; set; }
    public int Id { get; set; }
    public bool IsSystem { get; set; }
    public string SystemName { get; set; }
    public ModificationInfo UpdatedInfo { get; set; }
}
