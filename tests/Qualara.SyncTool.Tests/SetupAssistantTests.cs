using System.Text.Json.Nodes;
using Qualara.ApplicationBuilder.Web.ServiceClients;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Json;
using Qualara.SyncTool.Ai;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Sync.BaseClasses;
using Xunit;

namespace Qualara.SyncTool.Tests;

/// <summary>
/// The setup capability: a tool call of the model runs the setup tool, which reads the tenant's settings through the
/// ApplicationBuilder service client (gateway stand-in) and, as a dry run, plans the change without writing it.
/// </summary>
public class SetupAssistantTests
{
    [Fact]
    public void ADryRunOfASetupToolPlansOnlyWhatDiffersAndWritesNothing()
    {
        var gateway = SyncToolHost.Gateway;
        var controller = new ModelController(new Model());
        controller.Model.ActiveSessionInfo.Token = "test-token";
        controller.Model.ActiveSessionInfo.OrganizationalUnit = "Main";
        var json = controller.Resolve<IJsonService>();
        gateway.Reply("getSettingValues", _ => json.Serialize(Response<List<SettingValue>>.Create(
        [
            new SettingValue { SystemName = "PurchaseInvoiceApprovalFlowEnabled", BoolValue = false },
            new SettingValue { SystemName = "PurchaseInvoiceApprovalPriceTolerance", DecimalValue = 5m },
        ])));
        var pack = new SetupToolPack(new SetupAssistantTools(controller));

        var result = pack.Dispatch(ChatContentBlock.ToolUse("t1", SetupAssistantToolNames.SetPurchaseInvoiceApproval,
            new JsonObject { ["enabled"] = true, ["priceTolerance"] = 5, ["dryRun"] = true }));

        Assert.False(result.IsError, result.Content);
        var fix = JsonNode.Parse(result.Content!)!;
        Assert.True(fix["dryRun"]!.GetValue<bool>());
        // The tolerance is already 5, so only the flow is planned.
        Assert.Equal(["Godkendelsesflow for købsfakturaer: fra → til"], fix["planned"]!.AsArray().Select(it => it!.GetValue<string>()));
        Assert.DoesNotContain(gateway.Calls, it => it.Path.EndsWith("setSettingValue", StringComparison.OrdinalIgnoreCase));
    }
}
