using System.Text.Json.Nodes;
using System.Text.Json.Serialization;

namespace Qualara.SyncTool.Ai;

/// <summary>A tool the model may call: its name, what it does and the JSON schema of its input.</summary>
public sealed class ChatToolDefinition
{
    public string Name { get; init; } = "";
    public string Description { get; init; } = "";
    public string InputSchemaJson { get; init; } = """{ "type": "object", "properties": {} }""";
}

/// <summary>
/// One block of a message, as the Messages API has them: "text", "tool_use", "tool_result", "document",
/// "thinking" or "redacted_thinking". Only the members of its type are set.
/// </summary>
public sealed class ChatContentBlock
{
    public string Type { get; init; } = "text";
    public string? Text { get; init; }
    public string? Id { get; init; }
    public string? Name { get; init; }
    public JsonObject? Input { get; init; }
    public string? ToolUseId { get; init; }
    public string? Content { get; init; }
    public bool IsError { get; init; }
    public string? Title { get; init; }
    public string? MediaType { get; init; }
    public string? Data { get; init; }
    public bool CacheControl { get; init; }

    /// <summary>A thinking block as the server sent it; it goes back unchanged.</summary>
    public JsonObject? Raw { get; init; }

    public static ChatContentBlock TextBlock(string text) => new() { Type = "text", Text = text };

    public static ChatContentBlock ToolUse(string id, string name, JsonObject? input) => new() { Type = "tool_use", Id = id, Name = name, Input = input };

    public static ChatContentBlock ToolResult(string toolUseId, string content, bool isError = false) =>
        new() { Type = "tool_result", ToolUseId = toolUseId, Content = content, IsError = isError };

    /// <summary>A document (base64 data) sent to the model; cacheControl marks it for prompt caching.</summary>
    public static ChatContentBlock Document(string base64Data, string mediaType, string? title, bool cacheControl) =>
        new() { Type = "document", Data = base64Data, MediaType = mediaType, Title = title, CacheControl = cacheControl };

    public static ChatContentBlock Thinking(string type, JsonObject raw) => new() { Type = type, Raw = raw };
}

public sealed class ChatMessage
{
    public ChatRole Role { get; init; }
    public IReadOnlyList<ChatContentBlock> Content { get; init; } = [];

    public static ChatMessage FromBlocks(ChatRole role, IEnumerable<ChatContentBlock> blocks) => new() { Role = role, Content = blocks.ToList() };

    public static ChatMessage FromUserText(string text) => FromBlocks(ChatRole.User, [ChatContentBlock.TextBlock(text)]);
}

/// <summary>The model's reply: its blocks, why it stopped ("end_turn", "tool_use", "max_tokens", …) and the tokens used.</summary>
public sealed class ChatResponse
{
    public IReadOnlyList<ChatContentBlock> Content { get; init; } = [];
    public string StopReason { get; init; } = "end_turn";
    public ChatUsage Usage { get; init; } = ChatUsage.Empty;

    [JsonIgnore]
    public IReadOnlyList<ChatContentBlock> ToolUses => Content.Where(it => it.Type == "tool_use").ToList();

    [JsonIgnore]
    public bool WantsToolUse => ToolUses.Count > 0;

    /// <summary>The text blocks, joined by line breaks.</summary>
    public string JoinedText() => string.Join("\n", Content.Where(it => it.Type == "text" && !string.IsNullOrEmpty(it.Text)).Select(it => it.Text));
}

public sealed record ChatUsage
{
    public static readonly ChatUsage Empty = new();

    public int InputTokens { get; init; }
    public int OutputTokens { get; init; }
    public int CacheReadTokens { get; init; }
    public int CacheCreationTokens { get; init; }

    public ChatUsage Add(ChatUsage other) => new()
    {
        InputTokens = InputTokens + other.InputTokens,
        OutputTokens = OutputTokens + other.OutputTokens,
        CacheReadTokens = CacheReadTokens + other.CacheReadTokens,
        CacheCreationTokens = CacheCreationTokens + other.CacheCreationTokens,
    };
}

/// <summary>The model refused the request because the conversation no longer fits its context window.</summary>
public sealed class ChatContextTooLargeException(string message) : Exception(message);

/// <summary>A saved conversation (<c>ExportHistory</c>/<c>RestoreHistory</c>); the version tells formats apart.</summary>
public sealed record PersistedConversation(int Version, List<ChatMessage> Messages);
