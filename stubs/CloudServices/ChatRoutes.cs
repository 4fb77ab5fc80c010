// Stand-in for the Anthropic Messages API (setting AnthropicBaseUrl): POST /v1/messages answers as a stream of server-sent
// events, as the chat client asks, with one block made from the request: a last user message "TOOL <name> <json input>"
// is answered with a tool_use block calling that tool with that input, a tool result with a text quoting it, any other
// message repeated with the names of the tools offered. It holds no model.
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace Qualara.Stubs.CloudServices;

internal static class ChatRoutes
{
    public static void Map(WebApplication app)
    {
        app.MapPost("/anthropic/v1/messages", async (JsonObject body, HttpResponse response) =>
        {
            var last = body["messages"]!.AsArray().Last(it => it!["role"]!.ToString() == "user")!["content"]!;
            var asked = last is JsonArray blocks
                ? string.Join(" ", blocks.Select(it => it!["text"]?.ToString() ?? it["content"]?.ToString()))
                : last.ToString();
            var tools = body["tools"]?.AsArray().Select(it => it!["name"]!.ToString()).ToList() ?? [];
            var result = last is JsonArray list && list.Any(it => it!["type"]?.ToString() == "tool_result");
            var call = result ? Match.Empty : Regex.Match(asked, @"^TOOL (\S+)\s*(.*)$", RegexOptions.Singleline);
            var text = result ? $"Tool result: {asked}" : $"You asked: {asked}" + (tools.Count > 0 ? $"\nTools offered: {string.Join(", ", tools)}" : "");
            response.ContentType = "text/event-stream";
            async Task Send(string type, object payload)
            {
                var json = JsonSerializer.SerializeToNode(payload)!.AsObject();
                json.Insert(0, "type", type);
                await response.WriteAsync($"event: {type}\ndata: {json.ToJsonString()}\n\n");
                await response.Body.FlushAsync();
            }
            await Send("message_start", new { message = new { id = "msg_" + Guid.NewGuid().ToString("N"), type = "message", role = "assistant", model = body["model"]?.ToString(), content = Array.Empty<object>(), usage = new { input_tokens = body.ToJsonString().Length / 4, output_tokens = 0 } } });
            if (call.Success)
            {
                await Send("content_block_start", new { index = 0, content_block = new { type = "tool_use", id = "toolu_" + Guid.NewGuid().ToString("N"), name = call.Groups[1].Value, input = new { } } });
                await Send("content_block_delta", new { index = 0, delta = new { type = "input_json_delta", partial_json = call.Groups[2].Value } });
            }
            else
            {
                await Send("content_block_start", new { index = 0, content_block = new { type = "text", text = "" } });
                foreach (var (line, i) in text.Split('\n').Select((line, i) => (line, i)))
                    await Send("content_block_delta", new { index = 0, delta = new { type = "text_delta", text = i == 0 ? line : "\n" + line } });
            }
            await Send("content_block_stop", new { index = 0 });
            await Send("message_delta", new { delta = new { stop_reason = call.Success ? "tool_use" : "end_turn" }, usage = new { output_tokens = text.Length / 4 } });
            await Send("message_stop", new { });
        });
    }
}
