/*
 * Three separate page tests. The first checks the serial-numbered items page with English chosen.
 * The second checks the duration on the My Day task form when its end time is earlier than its
 * start. The third presses ↓ in the journal's new line: it runs the ledger.js key handler under
 * node, collects what the handler dispatches and invokes, and replays those steps on the rendered
 * editor in the same order.
 */
using System.Diagnostics;
using System.Text.Json;
using Microsoft.Extensions.DependencyInjection;
using Qualara.PointOfSale.OfflinePos.App.Bookkeeping;
using Qualara.PointOfSale.OfflinePos.App.Components;
using Qualara.PointOfSale.OfflinePos.Store.Localization;

namespace Qualara.PointOfSale.OfflinePos.App.UiTests;

/// <summary>The serial item page in English, Min dag's time of a log, and ↓ in the journal's new line.</summary>
public sealed class MyDayJournalAndEnglishTests : PosUi
{
    [Fact]
    public void With_English_chosen_a_serial_numbered_item_and_its_tabs_read_in_English()
    {
        Services.GetRequiredService<Texts>().Language = Texts.English;
        Gateway.Answer("/api/inventory/productInstance/getProductInstancePage", """{"entries":[{"id":9,"serialNumber":"SN-100","productId":1}]}""");
        Gateway.Answer("/api/inventory/productInstance/getProductInstanceHistoricRecords", "[]");
        Gateway.Answer("/api/inventory/productInstance/getProductInstancesBookedInfo", "[]");
        Gateway.Answer("/api/actors/actor/getActorsPage", """{"entries":[]}""");
        var page = Render<ProductInstancesPage>();
        // Choosing the selected row adds it to the send selection, so the send button's count
        // reads (1).
        Click(page, ".pos-instance-row");
        Click(page, "button.instance-choose");

        page.WaitForAssertion(() => Assert.Equal("Send message (1)", page.Find("button.instances-send").TextContent));
        Assert.Equal("New serial-numbered item", page.Find(".instances-new").GetAttribute("title"));
        Assert.Equal(["History", "Costs", "Rental", "Sales orders", "Invoices", "Sale", "Purchase orders", "Purchase invoices", "Economy", "Attributes", "Shipments", "Surveys"],
            page.FindAll("button.pos-edit-tab").Select(it => it.TextContent));
    }

    [Fact]
    public void A_logged_time_whose_end_is_before_its_start_reads_0_00()
    {
        // There is one general task, "Kontor", with no work logs. The task lookup answers the same
        // id 31, so the form opened by the double-click edits that task.
        Gateway.Answer("/api/financial/myDay/getMyDaySummary", """{"entries":{"entities":[]},"generalTasks":[{"task":{"id":31,"title":"Kontor"},"workLogs":[]}]}""");
        Gateway.Answer("/api/financial/taskAssigneeOption/getTaskAssigneeOptions", "[]");
        Gateway.Answer("/api/financial/taskAssigneeOption/getTaskAssigneeWorkSchedule", "[]");
        Gateway.Answer("/api/scheduling/calendarTask/getTask", """{"resultCode":0,"value":{"id":31,"title":"Kontor"}}""");
        Gateway.Answer("/api/scheduling/taskWorklog/getTaskWorklogsPage", """{"entries":[]}""");
        var page = Render<MyDayScreen>();
        // The summary loads asynchronously, so the row is found and double-clicked inside the
        // retry.
        page.WaitForAssertion(() => page.FindAll("tr").First(it => it.TextContent.StartsWith("Kontor")).DoubleClick());

        page.WaitForAssertion(() => page.FindAll(".cal-form-when input[type=time]")[0].Change("15:00"));
        // A start of 15:00 and an end of 14:30 would give minus 30 minutes. The form shows 0:00
        // instead of a negative duration.
        page.FindAll(".cal-form-when input[type=time]")[1].Change("14:30");

        page.WaitForAssertion(() => Assert.Equal("0:00", page.Find(".cal-form-when strong").TextContent));
    }

    [Fact]
    public async Task A_text_typed_last_in_the_journals_new_line_and_arrow_down_saves_the_line_with_it()
    {
        Gateway.Answer("/api/accounting/vatType/getAllVatTypes", "[]");
        Gateway.Answer("/api/accounting/financialAccount/getFinancialAccountsSetup", """
            {"metadataRecordIdToFinancialAccounts":[{"key":1,"value":[{"id":2800,"number":2800,"displayName":"Husleje","isEnabled":true}]}]}
            """);
        Gateway.Answer("/api/accounting/draftEntry/getDraftEntriesPage", """{"entries":[]}""");
        Gateway.Answer("/api/accounting/draft/getNextAppendixNumber", """{"nextAppendixNumber":20,"resultCode":1}""");
        var editor = Render<DraftEntriesEditor>(it => it.Add(e => e.Draft, new DraftSummary(3, "Kassekladde", "K", 0, Qualara.Accounting.Web.ServiceClients.EntryKind.Financial, default, false, false)));
        // This retries until the editor has loaded. 2800 is the one account in the setup answer.
        editor.WaitForAssertion(() => editor.Find("input[data-cell=account]").Change("2800"));
        editor.Find("input[data-cell=debit]").Change("6250");

        // ↓ pressed in the new line's text field, through ledger.js in node on a stand-in of the row; what it sends
        // (the field's change, the line done) is then done on the page in its order.
        var ledger = JsonSerializer.Serialize(Path.Combine(AppContext.BaseDirectory, "../../../../../Qualara.PointOfSale.OfflinePos.Shared/wwwroot/ledger.js"));
        // The module is read with fs and imported from a data: URL, so it loads as an ES module.
        // sent collects event types from dispatchEvent and method names from invokeMethodAsync. on
        // keeps the handlers that attach registers on the table.
        var script = "const sent = [], on = {}; const { attach } = await import('data:text/javascript,' + encodeURIComponent(require('fs').readFileSync(" + ledger + ", 'utf8')));"
            + "const field = { type: 'text', dataset: { cell: 'text' }, getClientRects: () => [1], dispatchEvent: e => sent.push(e.type), closest: () => row };"
            + "const row = { dataset: {}, querySelectorAll: () => [field] };"
            + "attach({ tBodies: [{ rows: [row] }], addEventListener: (type, f) => on[type] = f }, { invokeMethodAsync: name => (sent.push(name), Promise.resolve()) });"
            + "on.keydown({ key: 'ArrowDown', target: field, preventDefault() { } }); console.log(sent.join(' '));";
        // Commonjs input keeps require available, and the async wrapper allows the awaits. Node
        // prints sent as one space-separated line on standard output.
        using var node = Process.Start(new ProcessStartInfo("node", ["--input-type=commonjs", "-e", "(async () => { " + script + " })()"]) { RedirectStandardOutput = true })!;
        foreach (var sent in (await node.StandardOutput.ReadToEndAsync()).Split(' ', StringSplitOptions.TrimEntries))
        {
            // The steps are replayed in node's order, so the text change lands before LineDone
            // saves the line the assertion looks for.
            if (sent == "change")
                editor.Find("input[data-cell=text]").Change("Husleje");
            else if (sent == "LineDone")
                await editor.InvokeAsync(editor.Instance.LineDone);
        }

        editor.WaitForAssertion(() => Assert.Contains(Gateway.Requests, it => it.Path.EndsWith("/createDraftEntry") && it.Body.Contains("Husleje")));
    }
}
