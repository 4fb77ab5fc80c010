/*
 * Drives one AssistantAgent.SendAsync turn through AnthropicChatClient against a loopback server
 * that answers the messages endpoint with server-sent events. The first reply asks for the echo
 * tool; the agent dispatches that call to EchoPack and posts the result. The second reply ends the
 * turn with text. The recorded request bodies then show what the agent sent each time, and the
 * result shows the reply, the tools called and the summed token usage.
 */
using System.Text.Json.Nodes;
using Qualara.SyncTool.Ai;
using Xunit;

namespace Qualara.SyncTool.Tests;

/// <summary>
/// The AI panel's assistant: a message goes to the model (a loopback stand-in of the Anthropic Messages API,
/// answering in its event stream), the tool the model calls runs in the active pack, and its result goes back.
/// </summary>
public class AssistantTests
{
    /// <summary>
    /// One tool, echo. Each call records the text input it receives and answers with the same
    /// result text.
    /// </summary>
    private sealed class EchoPack : IToolPack
    {
        public List<string> Inputs { get; } = new();
        public string Id => "echo";
        public string DisplayName => "Echo";
        public string ActivationHint => "echo text";
        public bool RequiresAdmin => false;
        public string InstructionFragment => "You echo.";
        public IReadOnlyList<ChatToolDefinition> Tools => [new ChatToolDefinition { Name = "echo", Description = "Echo text." }];

        public ChatContentBlock Dispatch(ChatContentBlock toolUse)
        {
            // Input is the JSON object assembled from the streamed partial_json; Id ties the
            // result to the model's tool_use block.
            Inputs.Add(toolUse.Input!["text"]!.GetValue<string>());
            return ChatContentBlock.ToolResult(toolUse.Id!, "echoed");
        }
    }

    /// <summary>
    /// Frames each object as one event: an event line (the same name for all), a data line holding
    /// its JSON, and a blank line.
    /// </summary>
    private static string Stream(params object[] events) =>
        string.Concat(events.Select(it => "event: x\ndata: " + System.Text.Json.JsonSerializer.Serialize(it) + "\n\n"));

    [Fact]
    public async Task AToolCallOfTheModelRunsInTheActivePackAndItsResultGoesBack()
    {
        var anthropic = new GatewayStandIn();
        var requests = new List<JsonObject>();
        // Counts requests: the first gets a tool_use answer with input {"text":"hi"} and stop
        // reason tool_use, and every later one gets the text "Done." with end_turn.
        anthropic.Reply("messages", body =>
        {
            requests.Add(JsonNode.Parse(body)!.AsObject());
            return requests.Count == 1
                ? Stream(new { type = "message_start", message = new { content = Array.Empty<object>(), usage = new { input_tokens = 10 } } },
                    new { type = "content_block_start", index = 0, content_block = new { type = "tool_use", id = "t1", name = "echo", input = new { } } },
                    new { type = "content_block_delta", index = 0, delta = new { type = "input_json_delta", partial_json = """{"text":"hi"}""" } },
                    new { type = "content_block_stop", index = 0 },
                    new { type = "message_delta", delta = new { stop_reason = "tool_use" }, usage = new { output_tokens = 5 } })
                : Stream(new { type = "message_start", message = new { content = Array.Empty<object>(), usage = new { input_tokens = 12 } } },
                    new { type = "content_block_start", index = 0, content_block = new { type = "text", text = "" } },
                    new { type = "content_block_delta", index = 0, delta = new { type = "text_delta", text = "Done." } },
                    new { type = "message_delta", delta = new { stop_reason = "end_turn" }, usage = new { output_tokens = 2 } });
        });
        var pack = new EchoPack();
        var client = new AnthropicChatClient(new HttpClient(), "test-key", null, anthropic.BaseUrl);
        var agent = new AssistantAgent(client, [pack], () => false, "echo", new DocumentReader(null), null);

        var result = await agent.SendAsync("Say hi");

        Assert.Equal("Done.", result.ReplyText);
        Assert.Equal(["echo"], result.ToolsCalled);
        Assert.Equal(["hi"], pack.Inputs);
        // Input tokens add up over both calls: 10 + 12 = 22.
        Assert.Equal(22, result.Usage.InputTokens);
        // The second request carries the tool's result for the model's call, and both offer the capability switch.
        var toolResult = requests[1]["messages"]!.AsArray().Last()!["content"]![0]!;
        // The last message of the second request holds the tool_result block that pairs id t1 with
        // the text echoed.
        Assert.Equal(("tool_result", "t1", "echoed"), (toolResult["type"]!.GetValue<string>(), toolResult["tool_use_id"]!.GetValue<string>(), toolResult["content"]!.GetValue<string>()));
        Assert.Contains(requests[0]["tools"]!.AsArray(), it => it!["name"]!.GetValue<string>() == AssistantAgent.ActivateCapabilityTool);
    }
}
