using Azure.Core;
using Microsoft.PowerBI.Api.Models;
using Qualara.SyncTool.Actions.PowerBiExportAction;
using Qualara.SyncTool.Actions.PowerBiPublishAction;
using Qualara.SyncTool.Ai;
using Xunit;

namespace Qualara.SyncTool.Tests;

public class PowerBiAndInvoiceTests
{
    [Fact]
    public void APowerBiRefreshIsPostedToTheDatasetOfTheNamedWorkspace()
    {
        var powerBi = new GatewayStandIn();
        var workspaceId = Guid.NewGuid();
        powerBi.Reply("groups", _ => $$"""{"value":[{"id":"{{workspaceId}}","name":"Sales BI"}]}""");
        powerBi.Reply("datasets", _ => """{"value":[{"id":"ds-1","name":"MisaviaBI"}]}""");
        // An empty body means the GET of the refresh history, which gets one completed entry. The
        // POST that starts the refresh gets an empty reply.
        powerBi.Reply("refreshes", body => body.Length == 0 ? """{"value":[{"requestId":"r1","status":"Completed"}]}""" : "");
        // The token factory returns a fixed token valid for an hour, so no real sign-in happens.
        using var pbi = new PowerBiServiceClient(new Uri(powerBi.BaseUrl), () => new AccessToken("t", DateTimeOffset.UtcNow.AddHours(1)));

        // The lookup uses "sales bi" against the name "Sales BI", so the test relies on a
        // case-insensitive match.
        var workspace = pbi.FindWorkspace("sales bi");
        var dataset = pbi.Client.Datasets.GetDatasetsInGroup(workspace.Id).Value.Single();
        pbi.Client.Datasets.RefreshDatasetInGroup(workspace.Id, dataset.Id, new DatasetRefreshRequest(NotifyOption.NoNotification, DatasetRefreshType.Full));
        var latest = pbi.Client.Datasets.GetRefreshHistoryInGroup(workspace.Id, dataset.Id, 1).Value.Single();

        Assert.Equal(workspaceId, workspace.Id);
        Assert.Equal("Completed", latest.Status);
        // Only the refresh POST has a body, which is how it is told apart from the history GET.
        var refresh = powerBi.Calls.Single(it => it.Path.EndsWith("/refreshes") && it.Body.Length > 0);
        Assert.Equal($"/v1.0/myorg/groups/{workspaceId}/datasets/ds-1/refreshes", refresh.Path);
        // The enums are sent as their names, not as numbers.
        Assert.Equal("""{"notifyOption":"NoNotification","type":"Full"}""", refresh.Body);
    }

    [Fact]
    public void AnExportedPageBecomesASheetWithItsKeyFiguresAndTables()
    {
        // A unique temp file keeps parallel or repeated runs from sharing a workbook.
        var path = Path.Combine(Path.GetTempPath(), $"pbi-{Guid.NewGuid():N}.xlsx");
        // The second row's amount is null, so it should become an empty cell (row 9) rather than
        // zero.
        var rows = new[] { new object?[] { "Nord", 1200.5m }, new object?[] { "Syd", null } };
        ExcelPageWriter.Write(path, "MisaviaBI", [new ExcelPage("Salg: oversigt", [("Omsætning", 99m)], [new ExcelTable("Pr. region", ["Region", "Beløb"], rows)])]);

        using var workbook = new ClosedXML.Excel.XLWorkbook(path);
        var sheet = workbook.Worksheets.Single();
        // The ':' in the page title, which Excel does not allow in sheet names, comes out as '-'.
        Assert.Equal("Salg- oversigt", sheet.Name);
        // Layout traced from the asserts: key figures start at row 4, the table title is at row 6,
        // its header at row 7 and its data rows at 8 and 9.
        Assert.Equal("Omsætning", sheet.Cell(4, 1).GetString());
        Assert.Equal(99, sheet.Cell(4, 2).GetDouble());
        Assert.Equal("Pr. region", sheet.Cell(6, 1).GetString());
        Assert.Equal("Beløb", sheet.Cell(7, 2).GetString());
        Assert.Equal(1200.5, sheet.Cell(8, 2).GetDouble());
        Assert.True(sheet.Cell(9, 2).IsEmpty());
        File.Delete(path);
    }

    [Fact]
    public void TheInvoiceTheModelAnswersIsReadFromItsJson()
    {
        // The JSON sits in a fenced block after prose. Keys mix casing ("supplierInvoiceNumber"),
        // and the total is a string.
        var data = ChatModelInvoiceExtractor.Parse("""
            Here it is:
            ```json
            {"DocumentType":"invoice","supplierInvoiceNumber":"F-17","ExpectedTotal":"1250.50","Lines":[{"Identifier":"A1","Quantity":2}]}
            ```
            """);

        Assert.Equal(AiDocumentTypes.Invoice, data.DocumentType);
        Assert.Equal("F-17", data.SupplierInvoiceNumber);
        // The string "1250.50" is read as the decimal 1250.50.
        Assert.Equal(1250.50m, data.ExpectedTotal);
        Assert.Equal(2m, data.Lines.Single().Quantity);
        // RawJson starts at the opening brace, so the prose and the fence are not kept.
        Assert.StartsWith("{", data.RawJson);
    }
}
