/*
 * Updates the Aiia integration setup. Client id, client secret, resync lookback days, return url
 * and the sandbox flag are each Optional, and none of them is required.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Accounting.Web.ServiceClients;

public class SetAiiaIntegrationSetupCommand : ICommand
{
    public Optional<string> ClientId { get; set; }
    public Optional<string> ClientSecret { get; set; }
    public Optional<int> ResyncLookbackDays { get; set; }
    public Optional<string> ReturnUrl { get; set; }
    public Optional<bool> ShouldUseSandboxEnvironment { get; set; }
}
