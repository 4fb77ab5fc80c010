/*
 * Runs the e-conomic export action with its parameters set so that one chosen list is exported,
 * then reads the CSV files it writes to a temp folder. The exported data comes from replies
 * registered on SyncToolHost.Economic, each of which is raw JSON with a collection and a
 * pagination block. The gateway is only given replies for organizational units and event log
 * records. Parameter names come from EconomicExportSettingNames.
 */
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Json;
using Qualara.Security.Web.ServiceClients;
using Qualara.SyncTool.Actions.EconomicExportAction;
using Qualara.SyncTool.Sync.BaseClasses;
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
        // The reply checks how many accounts calls are recorded. When there is exactly one it
        // returns account 1010, otherwise 2010. With 21 results at page size 20 a second page is
        // needed, and the test expects exactly two requests.
        economic.Reply("accounts", _ => economic.Calls.Count(it => it.Path.EndsWith("/accounts")) == 1
            ? """{"collection":[{"accountNumber":1010,"name":"Salg"}],"pagination":{"results":21,"pageSize":20}}"""
            : """{"collection":[{"accountNumber":2010,"name":"Vareforbrug"}],"pagination":{"results":21,"pageSize":20}}""");
        // No step reads this path; it only gives ControllerFor a file, and the export writes into
        // folder.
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
            // Switch arms are tried from the top, so ExportChartOfAccounts gets "true" before the
            // StartsWith("Export") arm can turn it off. Every other Export switch is set false,
            // and the remaining parameters keep their defaults.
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
        // accounts.csv must hold both pages: 1010 from the first and Vareforbrug from the second.
        var csv = File.ReadAllText(Path.Combine(folder, "accounts.csv"));
        Assert.Contains("1010", csv);
        Assert.Contains("Vareforbrug", csv);
        Assert.Equal(2, economic.Calls.Count(it => it.Path.EndsWith("/accounts")));
        // No customers.csv is written, which shows that the other export switches stayed off.
        Assert.False(File.Exists(Path.Combine(folder, "customers.csv")));
    }

    [Fact]
    public void AForeignCurrencyEntryHasEachAmountUnderItsOwnColumn()
    {
        // 100 EUR booked as 746 DKK: the local-currency column holds 746, the amount column 100.
        var folder = Directory.CreateTempSubdirectory("synctool-economic").FullName;
        var economic = SyncToolHost.Economic;
        // One accounting year, and its value names the entries file read below.
        economic.Reply("accounting-years", _ => """{"collection":[{"year":"2024"}],"pagination":{"results":1,"pageSize":20}}""");
        economic.Reply("entries", _ => """{"collection":[{"entryNumber":1,"date":"2024-03-01","accountNumber":1010,"amount":100,"amountInBaseCurrency":746}],"pagination":{"results":1,"pageSize":20}}""");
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
            // There is no arm for a particular list here, so every parameter whose name starts
            // with Export is set false.
            parameter.ParameterValue = parameter.ParameterName switch
            {
                EconomicExportSettingNames.LocalPath => folder,
                EconomicExportSettingNames.EConomicSecret => "grant-token",
                _ when parameter.ParameterName.StartsWith("Export") => "false",
                _ => parameter.ParameterValue,
            };
            step.Parameters.Add(parameter);
        }
        // The entries export is switched on by a further parameter added after the loop, and
        // entries-2024.csv is expected to be written.
        step.Parameters.Add(new ParameterInfo { ParameterName = EconomicExportSettingNames.ExportEntries, ParameterValue = "true" });

        action.Process(CancellationToken.None);

        Assert.Empty(controller.Model.Errors);
        var lines = File.ReadAllLines(Path.Combine(folder, "entries-2024.csv"));
        // Columns are found by header name, so their order in the file does not matter.
        var header = lines[0].Split(';').ToList();
        var row = lines[1].Split(';');
        Assert.Equal("746", row[header.IndexOf("AmountInLocalCurrency")]);
        Assert.Equal("100", row[header.IndexOf("Amount")]);
    }
}
