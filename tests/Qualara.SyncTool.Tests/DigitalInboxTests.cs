using Qualara.Actors.Web.ServiceClients;
using Qualara.Communication.Web.ServiceClients;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Json;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Sync.BaseClasses;
using Xunit;

namespace Qualara.SyncTool.Tests;

/// <summary>
/// The digital inbox import, run as a step: a pending message whose sender name does not match the step's
/// pattern is not processed automatically but moved to manual processing, with the reason logged on it.
/// </summary>
public class DigitalInboxTests
{
    [Fact]
    public void AMessageFromAnUnexpectedSenderGoesToManualProcessing()
    {
        var gateway = SyncToolHost.Gateway;
        var controller = new ModelController(new Model());
        controller.Model.ActiveSessionInfo.Token = "test-token";
        var json = controller.Resolve<IJsonService>();
        gateway.Reply("getIncomingEmailMessagePage", _ => json.Serialize(Response<IncomingEmailMessagePagedResult>.Create(new IncomingEmailMessagePagedResult
        {
            Entries = [new IncomingEmailMessage { Id = 41, Sender = new IncomingEmailMessageAddress { Email = "a@spam.test", Name = "Spam Shop" } }]
        })));
        gateway.Reply("getActorsByIdentifiers", _ => json.Serialize(Response<IList<KeyedResult<string, Actor>>>.Create(new List<KeyedResult<string, Actor>>())));
        gateway.Reply("markIncomingEmailMessageForManualProcessing", _ => json.Serialize(Response<MarkIncomingEmailMessageForManualProcessingResult>.Create(
            new MarkIncomingEmailMessageForManualProcessingResult { IsSuccess = true })));
        gateway.Reply("addIncomingEmailMessageLogEntry", _ => json.Serialize(Response<Unit>.Create(Unit.Value)));
        gateway.Reply("createEventLogRecord", _ => json.Serialize(Response<Unit>.Create(Unit.Value)));

        controller.Initialize();
        var action = controller.Model.Actions["Digital inbox import"];
        controller.Model.SelectedAction = action;
        var step = controller.Model.Settings.ActiveStepSettings;
        var values = new Dictionary<string, string>
        {
            ["Directory"] = Directory.CreateTempSubdirectory("synctool-inbox").FullName,
            ["SupplierIdentifier"] = "S1",
            ["SupplierEmail"] = "*@spam.test",
            ["SenderNameRegEx"] = "^Trusted Supplier$",
            ["MoveToManualProcessingOnSenderNameNoMatch"] = "true",
            ["AiInvoiceExtractorFallbackEnable"] = "false",
        };
        foreach (var parameter in action.GetParameters())
        {
            if (values.TryGetValue(parameter.ParameterName, out var value)) parameter.ParameterValue = value;
            step.Parameters.Add(parameter);
        }
        controller.Model.OnlyCompare = false;
        action.Process(CancellationToken.None);

        Assert.Empty(controller.Model.Errors);
        var moved = gateway.Calls.Where(it => it.Path.EndsWith("/markIncomingEmailMessageForManualProcessing"))
            .Select(it => json.Deserialize<MarkIncomingEmailMessageForManualProcessingCommand>(it.Body).MessageId);
        Assert.Equal([41], moved);
        var log = gateway.Calls.Where(it => it.Path.EndsWith("/addIncomingEmailMessageLogEntry"))
            .Select(it => json.Deserialize<AddIncomingEmailMessageLogEntryCommand>(it.Body)).Single();
        Assert.Equal(41, log.MessageId);
        Assert.Contains("moved to manual processing", log.LogMessage);
    }
}
