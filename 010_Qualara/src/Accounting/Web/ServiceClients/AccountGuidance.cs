/*
 * Guidance text tied to one account, with creation and update audit info. The debugger shows it by
 * Id.
 */
using Qualara.Core.Contract.Api.Audit;
using System.Diagnostics;

namespace Qualara.Accounting.Web.ServiceClients;
[DebuggerDisplay("AccountGuidance Id={Id}")]
public class AccountGuidance {
    public IAccount Account { get; set; }
    public ModificationInfo CreatedInfo { get; set; }
    public int Id { get; set; }
    public string Text { get; set; }
    public ModificationInfo UpdatedInfo { get; set; }
}
