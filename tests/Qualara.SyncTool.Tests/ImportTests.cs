using Qualara.Accounting.Web.ServiceClients;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Json;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.Security.Web.ServiceClients;
using Qualara.SyncTool.Actions.PaymentTermsImportAction;
using Xunit;

namespace Qualara.SyncTool.Tests;

/// <summary>
/// The payment-terms import, run as a step: rows of a CSV file become payment terms posted through the
/// Accounting service client to the gateway stand-in.
/// </summary>
public class ImportTests
{
    [Fact]
    public void PaymentTermsFromCsvArePostedThroughTheServiceClient()
    {
        var file = Path.Combine(Directory.CreateTempSubdirectory("synctool-import").FullName, "terms.csv");
        File.WriteAllText(file, "Code;Name;Days;Running\nNET30;Net 30 days;30;false\nCM15;Current month + 15;15;true\n");
        var controller = SyncToolHost.ControllerFor(file,
            (PaymentTermsImportAction.Identifier, "Code"), (PaymentTermsImportAction.DisplayName, "Name"),
            (PaymentTermsImportAction.PaymentDueDays, "Days"), (PaymentTermsImportAction.IsRunningMonth, "Running"));
        var step = controller.Model.Settings.ActiveStepSettings;
        step.Delimiter = ";";
        controller.Model.ActiveSessionInfo.Token = "test-token";
        controller.Model.ActiveSessionInfo.OrganizationalUnit = "Main";
        var json = controller.Resolve<IJsonService>();

        var created = new Dictionary<int, PaymentTerm>();
        var gateway = SyncToolHost.Gateway;
        gateway.Reply("getPaymentTerms", _ => json.Serialize(ResponseList<KeyedResult<int, PaymentTerm>>.Create(new List<KeyedResult<int, PaymentTerm>>())));
        gateway.Reply("createPaymentTerm", body =>
        {
            var command = json.Deserialize<CreatePaymentTermCommand>(body);
            var id = created.Count + 1;
            created[id] = new PaymentTerm { Id = id, Identifier = command.Identifier, DisplayName = command.DisplayName };
            return json.Serialize(Response<int>.Create(id));
        });
        gateway.Reply("getPaymentTerm", body => json.Serialize(Response<GetResult<PaymentTerm>>.Create(
            new GetResult<PaymentTerm>(GetResultCode.Success, created[json.Deserialize<GetPaymentTermRequest>(body).Id]))));
        gateway.Reply("updatePaymentTerm", _ => json.Serialize(Response<Unit>.Create(Unit.Value)));
        gateway.Reply("getOrganizationalUnits", _ => json.Serialize(Response<IList<OrganizationalUnit>>.Create([new OrganizationalUnit { Id = 1, DisplayName = "Main" }])));
        gateway.Reply("getStockSetup", _ => json.Serialize(Response<StockSetup>.Create(new StockSetup { StockOuSettings = [] })));
        gateway.Reply("createEventLogRecord", _ => json.Serialize(Response<Unit>.Create(Unit.Value)));

        // As the program does: every action is found by reflection, the step names the one it runs.
        controller.Initialize();
        var action = controller.Model.Actions["Payment Terms"];
        controller.Model.SelectedAction = action;
        foreach (var parameter in action.GetParameters())
        {
            step.Parameters.Add(parameter); // the action's defaults: AllowCreate, AllowUpdate
        }
        controller.Model.OnlyCompare = false; // an update run, not a comparison
        action.Process(CancellationToken.None);

        Assert.Empty(controller.Model.Errors);
        Assert.Equal(["NET30", "CM15"], created.Values.Select(it => it.Identifier));
        // The create sends identifier and name; the rest follows as an update of the created term.
        var updates = gateway.Calls.Where(it => it.Path.EndsWith("/updatePaymentTerm"))
            .Select(it => json.Deserialize<UpdatePaymentTermCommand>(it.Body).ModelUpdates.OfType<ChangePaymentTermModelUpdate>().Single())
            .ToList();
        Assert.Equal([30, 15], updates.Select(it => it.PaymentDueDays.Value));
        // Only what differs from the created term is sent: NET30 is not a running month, as a new term.
        Assert.Null(updates[0].IsRunningMonth);
        Assert.True(updates[1].IsRunningMonth.Value);
        Assert.All(gateway.Calls, it => Assert.StartsWith("/api/", it.Path));
    }
}
