/*
 * Runs the jobs that call the e-bike dealer API and the accounting API against ConsoleHost's
 * in-process servers, then checks what was sent. The dealer server exposes the bodies it received
 * under /received/{method}; the accounting export is checked through the CSV files it writes. Two
 * tests go through the console. The product export builds its processor from a ModelController and
 * sets the connection by hand.
 */
using System.Text.Json.Nodes;
using Qualara.EBikeConnectClient.Http.Models;
using Qualara.SyncTool.Actions.EBike;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Sync.BaseClasses;

namespace Qualara.SyncTool.Console.Tests;

/// <summary>
/// The SyncTool jobs that call EBikeConnect and e-conomic, run against their stand-ins (stubs/WebApis); what was sent is read back from the stand-ins.
/// </summary>
public class StandInTests
{
    private readonly string _folder = ConsoleHost.NewFolder();

    /// <summary>
    /// Fetches, synchronously through .Result, the JSON array of bodies received for method. The
    /// tests take Last(), because earlier runs in the process may have sent the same call.
    /// </summary>
    private static JsonArray EBikeConnectReceived(string method) =>
        JsonNode.Parse(new HttpClient().GetStringAsync($"{ConsoleHost.EBikeConnectStandIn.Urls.Single()}/received/{method}").Result)!.AsArray();

    private void Login() =>
        Assert.Equal(0, ConsoleHost.Run(_folder, "Login", "-environment=local", "-tenant=demo", "-user=demo", "-password=demo").Code);

    [Fact]
    public void TestEBikeConnectInteraction_reports_a_sell_out_and_the_partner_stock()
    {
        // Run without a login or options, so the connection comes from the KeyValues that
        // ConsoleHost wrote.
        var (code, output) = ConsoleHost.Run(_folder, "TestEBikeConnectInteraction");

        Assert.True(code == 0, output);
        var sellOut = EBikeConnectReceived("ZAPI_SELL_OUT").Last()!;
        Assert.Equal("515913", (string?)sellOut["kunnr"]);
        Assert.Equal(["G1800", "G1796"], sellOut["orders"]![0]!["positions"]!.AsArray().Select(it => (string?)it!["productIdentifier"]));
        var stock = EBikeConnectReceived("ZAPI_PARTNER_STOCK").Last()!["product"]![0]!;
        Assert.Equal(10m, (decimal)stock["quantity"]!);
        Assert.Equal("61412042", (string?)stock["framenumber"]![0]!["framenumber"]);
    }

    [Fact]
    public void The_EBike_product_export_writes_every_product_page_of_the_dealer()
    {
        // The step's connection, as the action reads it (its refresh token comes from the Qualara database, not here).
        var controller = new ModelController(new Model());
        var exportPath = Path.Combine(_folder, "ebike-products.csv");
        // The action reads these values from the active step's parameters; ExportPath sends the
        // CSV into this test's folder.
        foreach (var (name, value) in new[] { ("CompanyCode", "0050"), ("CustomerNumber", "515913"), ("ExportPath", exportPath) })
            controller.Settings.ActiveStepSettings.Parameters.Add(new ParameterInfo { ParameterName = name, ParameterValue = value });
        var connection = controller.Resolve<IEBikeConnectionInfo>();
        var standIn = ConsoleHost.EBikeConnectStandIn.Urls.Single();
        (connection.Oauth2Endpoint, connection.ApiEndpoint, connection.ApiVersion) = ($"{standIn}/oauth", $"{standIn}/api", "v1");
        (connection.ClientId, connection.ClientSecret, connection.RefreshToken) = ("synctool", "demo-secret", "demo-refresh-token");
        var processor = controller.Resolve<EBikeInteractionProcessor>();
        processor.ModelController = controller;

        // Runs ExportProducts through the wrapper that marks the refresh token expired if the API
        // rejects it. The CSV must contain numbers from every page the server serves.
        processor.MarkRefreshTokenExpiredOnRejection(processor.ExportProducts);

        var csv = File.ReadAllText(exportPath);
        Assert.All(new[] { "210108500", "210008300", "G1800" }, number => Assert.Contains(number, csv));
    }

    [Fact]
    public void ExecuteModel_exports_the_e_conomic_agreement_as_csv_files()
    {
        // Only this definition is copied; it writes one CSV per exported table under an economic
        // subfolder.
        File.Copy(Path.Combine(AppContext.BaseDirectory, "examples", "economic-export.ssd"), Path.Combine(_folder, "economic-export.ssd"));
        Login();

        var (code, output) = ConsoleHost.Run(_folder, "ExecuteModel", "-ssdFile=economic-export.ssd");

        Assert.True(code == 0, output);
        Assert.Contains("Skyldig moms", File.ReadAllText(Path.Combine(_folder, "economic", "accounts.csv")));
        Assert.Contains("Salg faktura 1", File.ReadAllText(Path.Combine(_folder, "economic", "entries-2024.csv")));
        // The definition does not export customers, so no customers.csv may appear.
        Assert.False(File.Exists(Path.Combine(_folder, "economic", "customers.csv")));
    }
}
