/*
 * Setup for the Aiia integration. It holds protected client id and client secret strings, a return
 * URL, a sandbox environment switch, a resync lookback counted in days, and creation and update
 * audit info. The debugger shows it by Id.
 */
using Qualara.Core.Contract.Api.Audit;
using System.Diagnostics;

namespace Qualara.Accounting.Web.ServiceClients;
[DebuggerDisplay("AiiaIntegrationSetup Id={Id}")]
public class AiiaIntegrationSetup {
    public ModificationInfo CreatedInfo { get; set; }
    public int Id { get; set; }
    public string ProtectedClientId { get; set; }
    public string ProtectedClientSecret { get; set; }
    public int ResyncLookbackDays { get; set; }
    public string ReturnUrl { get; set; }
    public bool ShouldUseSandboxEnvironment { get; set; }
    public ModificationInfo UpdatedInfo { get; set; }
}
