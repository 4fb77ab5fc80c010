using System.Text.Json.Nodes;

namespace Qualara.SyncTool.Ai;

/// <summary>
/// Typed access to the JSON input an AI tool receives from the Anthropic Messages API.
/// Every tool in this project reads its parameters the same way — pull a required string
/// property and fail with a consistent message when the model omitted it — so that lives here
/// instead of being re-inlined in all 80 handlers.
/// </summary>
public static class ToolInput
{
    /// <summary>
    /// The named required string parameter; throws <see cref="ArgumentException"/> — the one
    /// exception <see cref="ToolExecutor.Execute"/> surfaces verbatim as the tool result — when
    /// it is missing, not a string, or blank. The message matches every handler's existing one.
    /// </summary>
    public static string RequireString(JsonObject input, string name)
    {
        // A present but JSON-null property, a number, or a whitespace-only string all fall through
        // to the same exception as an absent one, so callers never see a blank value.
        if (input.TryGetPropertyValue(name, out var node)
            && node is JsonValue value && value.TryGetValue<string>(out var text)
            && !string.IsNullOrWhiteSpace(text))
        {
            return text;
        }

        // Only ArgumentException is surfaced verbatim as the tool result, so switching the
        // exception type would hide this message from the model.
        throw new ArgumentException($"Missing required parameter '{name}'.");
    }
}
