/*
 * Checks one round trip of the assistant. A first streamed reply asks for the check_comparison
 * tool. The AssistantAgent runs that tool through ImportToolPack and ImportAssistantTools over a
 * comparison CSV and sends the result back in a second request. A second streamed reply then ends
 * the turn with text. The replies are served at anthropic.BaseUrl, and each request body is kept
 * so the tool result and the offered tools can be inspected.
 */
using System.Text.Json.Nodes;
using Qualara.SyncTool.Ai;
using Xunit;

namespace Qualara.SyncTool.Tests;

/// <summary>
/// The AI panel's import capability, built as the panel builds it: the model (a loopback stand-in of the Anthropic
/// Messages API) calls an import tool, the import tools run it on the SyncTool's controller, and the model's answer
/// comes back.
/// </summary>
public class ImportAssistantTests
{
    /// <summary>
    /// Builds a server-sent events body. Each object becomes an "event: x" line, then a "data:"
    /// line with its JSON, then a blank line.
    /// </summary>
    private static string Stream(params object[] events) =>
        string.Concat(events.Select(it => "event: x\ndata: " + System.Text.Json.JsonSerializer.Serialize(it) + "\n\n"));

    [Fact]
    public async Task AnImportToolTheModelCallsRunsAndTheReplyComesBack()
    {
        var compareFile = Path.Combine(Directory.CreateTempSubdirectory("import-assistant").FullName, "Process_1_x.csv");
        // Two rows: A is persisted as new, and B is in Error with "Name missing". The report is
        // therefore expected to count 2 rows and 1 error.
        File.WriteAllText(compareFile, "IsNew;Status;ModifiedInfo;Warning;Error;Identifier\ntrue;Persisted;\"New: Name (A)\";;;A\nfalse;Error;;;\"Name missing\";B\n");
        var anthropic = new GatewayStandIn();
        var requests = new List<JsonObject>();
        // Every request body is kept. The first request gets a tool_use reply and any later one
        // gets a text reply.
        anthropic.Reply("messages", body =>
        {
            requests.Add(JsonNode.Parse(body)!.AsObject());
            return requests.Count == 1
                ? Stream(new { type = "message_start", message = new { content = Array.Empty<object>(), usage = new { input_tokens = 10 } } },
                    new { type = "content_block_start", index = 0, content_block = new { type = "tool_use", id = "t1", name = "check_comparison", input = new { } } },
                    new { type = "content_block_delta", index = 0, delta = new { type = "input_json_delta", partial_json = new JsonObject { ["filePath"] = compareFile }.ToJsonString() } },
                    new { type = "content_block_stop", index = 0 },
                    new { type = "message_delta", delta = new { stop_reason = "tool_use" }, usage = new { output_tokens = 5 } })
                : Stream(new { type = "message_start", message = new { content = Array.Empty<object>(), usage = new { input_tokens = 12 } } },
                    new { type = "content_block_start", index = 0, content_block = new { type = "text", text = "" } },
                    new { type = "content_block_delta", index = 0, delta = new { type = "text_delta", text = "One row failed." } },
                    new { type = "message_delta", delta = new { stop_reason = "end_turn" }, usage = new { output_tokens = 2 } });
        });
        var client = new AnthropicChatClient(new HttpClient(), "test-key", null, anthropic.BaseUrl);
        // ConfirmNonShadowRun returns false, so a run that asks for confirmation would not be
        // confirmed.
        var functions = new ImportAssistantTools(SyncToolHost.ControllerFor(compareFile)) { ConfirmNonShadowRun = () => Task.FromResult(false) };
        var agent = new AssistantAgent(client, [new ImportToolPack(new ImportAssistantAgent(client, functions))], () => false, ImportToolPack.PackId,
            new DocumentReader(null), null);

        var result = await agent.SendAsync("Check the run");

        Assert.Equal("One row failed.", result.ReplyText);
        Assert.Equal(["check_comparison"], result.ToolsCalled);
        // The import tool read the comparison file: its counts and error row went back to the model.
        var toolResult = requests[1]["messages"]!.AsArray().Last()!["content"]![0]!;
        Assert.Equal("t1", toolResult["tool_use_id"]!.GetValue<string>());
        var report = JsonNode.Parse(toolResult["content"]!.GetValue<string>())!;
        Assert.Equal((2, 1), (report["totalRows"]!.GetValue<int>(), report["errorCount"]!.GetValue<int>()));
        Assert.Equal("Name missing", report["errors"]![0]!["message"]!.GetValue<string>());
        // The import capability's own tools are offered.
        Assert.Contains(requests[0]["tools"]!.AsArray(), it => it!["name"]!.GetValue<string>() == "dry_run");
    }
}
