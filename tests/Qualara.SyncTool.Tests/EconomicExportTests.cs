using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Json;
using Qualara.Security.Web.ServiceClients;
using Qualara.SyncTool.Actions.EconomicExportAction;
using Xunit;

namespace Qualara.SyncTool.Tests;

/// <summary>The e-conomic export step: the lists it is asked for are read page by page from e-conomic and written as CSV files.</summary>
public class EconomicExportTests
{
    [Fact]
    public void TheChartOfAccountsIsReadPageByPageAndWrittenAsCsv()
    {
        // e-conomic pages by 20: 21 results means a second page.
        var folder = Directory.CreateTempSubdirectory("synctool-economic").FullName;
        var economic = SyncToolHost.Economic;
        economic.Reply("accounts", _ => economic.Calls.Count(it => it.Path.EndsWith("/accounts")) == 1
            ? """{"collection":[{"accountNumber":1010,"name":"Salg"}],"pagination":{"results":21,"pageSize":20}}"""
            : """{"collection":[{"accountNumber":2010,"name":"Vareforbrug"}],"pagination":{"results":21,"pageSize":20}}""");
        var controller = SyncToolHost.ControllerFor(Path.Combine(folder, "unused.csv"));
        controller.Model.ActiveSessionInfo.Token = "test-token";
        controller.Model.ActiveSessionInfo.OrganizationalUnit = "Main";
        var json = controller.Resolve<IJsonService>();
        SyncToolHost.Gateway.Reply("getOrganizationalUnits", _ => json.Serialize(Response<IList<OrganizationalUnit>>.Create([new OrganizationalUnit { Id = 1, DisplayName = "Main" }])));
        SyncToolHost.Gateway.Reply("createEventLogRecord", _ => json.Serialize(Response<Unit>.Create(Unit.Value)));
        controller.Initialize();
        var action = controller.Model.Actions.Values.OfType<EconomicExportAction>().Single();
        controller.Model.SelectedAction = action;
        var step = controller.Model.Settings.ActiveStepSettings;
        foreach (var parameter in action.GetParameters())
        {
            parameter.ParameterValue = parameter.ParameterName switch
            {
                EconomicExportSettingNames.LocalPath => folder,
                EconomicExportSettingNames.EConomicSecret => "grant-token",
                EconomicExportSettingNames.ExportChartOfAccounts => "true",
                _ when parameter.ParameterName.StartsWith("Export") => "false",
                _ => parameter.ParameterValue,
            };
            step.Parameters.Add(parameter);
        }

        action.Process(CancellationToken.None);

        Assert.Empty(controller.Model.Errors);
        var csv = File.ReadAllText(Path.Combine(folder, "accounts.csv"));
        Assert.Contains("1010", csv);
        Assert.Contains("Vareforbrug", csv);
        Assert.Equal(2, economic.Calls.Count(it => it.Path.EndsWith("/accounts")));
        Assert.False(File.Exists(Path.Combine(folder, "customers.csv")));
    }
}
