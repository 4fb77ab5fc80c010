using System.Text.Json;
using System.Text.Json.Nodes;
using Qualara.Core.Contract.Logging;

namespace Qualara.SyncTool.Ai;

/// <summary>
/// The assistant of the AI panel: the conversation of <see cref="ImportAssistantAgent"/>, over switchable
/// capabilities (<see cref="IToolPack"/>). One pack is active at a time; the model sees its instructions and
/// tools, a list of the other capabilities and the tool <c>activate_capability</c> to switch. A pack that
/// requires an administrator can only be activated when <c>isAdmin</c> says so.
/// </summary>
public sealed class AssistantAgent
{
    public const string ActivateCapabilityTool = "activate_capability";
    private const int MaxIterationsPerTurn = 100;

    /// <summary>A tool result longer than this is cut when the history is compacted.</summary>
    public const int CompactToolResultMaxChars = 20_000;

    /// <summary>A saved conversation: every block member, enums as text.</summary>
    public static readonly JsonSerializerOptions HistoryJsonOptions = new(JsonSerializerDefaults.Web)
    {
        Converters = { new System.Text.Json.Serialization.JsonStringEnumConverter() },
    };

    private readonly IChatModelClient _client;
    private readonly IReadOnlyList<IToolPack> _packs;
    private readonly Func<bool> _isAdmin;
    private readonly DocumentReader _documentReader;
    private readonly ILog? _log;
    private readonly List<ChatMessage> _history = new();
    private readonly List<ChatContentBlock> _pendingAttachments = new();
    private IToolPack _active;

    public AssistantAgent(IChatModelClient client, IReadOnlyList<IToolPack> packs, Func<bool> isAdmin, string packId,
        DocumentReader documentReader, ILog? log)
    {
        _client = client ?? throw new ArgumentNullException(nameof(client));
        _packs = packs;
        _isAdmin = isAdmin;
        _documentReader = documentReader;
        _log = log;
        // A pack the user may not use is not started with; the first one open to everybody is.
        _active = packs.FirstOrDefault(it => it.Id == packId && Allowed(it)) ?? packs.First(Allowed);
    }

    public IReadOnlyList<ChatMessage> History => _history;

    public bool HasConversation => _history.Count > 0;

    public string ActivePackId => _active.Id;

    public string ExportHistory() =>
        JsonSerializer.Serialize(new PersistedConversation(1, _history.ToList()), HistoryJsonOptions);

    /// <summary>Replaces the conversation with a saved one; attachments waiting for the next turn are dropped.</summary>
    public IReadOnlyList<ChatMessage> RestoreHistory(string json)
    {
        var data = JsonSerializer.Deserialize<PersistedConversation>(json, HistoryJsonOptions)
                   ?? throw new InvalidOperationException("The saved conversation could not be read.");
        _history.Clear();
        _pendingAttachments.Clear();
        _history.AddRange(data.Messages ?? []);
        CompactHistory();
        return _history;
    }

    /// <summary>A document that travels with the next message.</summary>
    public void AttachBackgroundDocument(byte[] data, string mediaType, string? fileName = null) =>
        _pendingAttachments.Add(_documentReader.Read(data, mediaType, fileName));

    /// <summary>Sends one message and runs model and tools until the model answers without a tool call.</summary>
    public async Task<AgentTurnResult> SendAsync(string userMessage, CancellationToken cancellationToken = default, Action<string>? onStatus = null)
    {
        DropUnansweredToolUses();
        _history.Add(ChatMessage.FromBlocks(ChatRole.User, _pendingAttachments.Append(ChatContentBlock.TextBlock(userMessage)).ToList()));
        _pendingAttachments.Clear();

        var totalUsage = ChatUsage.Empty;
        var toolsCalled = new List<string>();
        for (var iteration = 0; iteration < MaxIterationsPerTurn; iteration++)
        {
            cancellationToken.ThrowIfCancellationRequested();
            ChatResponse response;
            try
            {
                response = await _client.CreateMessageAsync(SystemPrompt(), _history, Tools(), cancellationToken).ConfigureAwait(false);
            }
            catch (ChatContextTooLargeException) when (CompactHistory() > 0)
            {
                response = await _client.CreateMessageAsync(SystemPrompt(), _history, Tools(), cancellationToken).ConfigureAwait(false);
            }
            totalUsage = totalUsage.Add(response.Usage);

            if (response.StopReason == "max_tokens")
            {
                // A cut-off tool call cannot be answered, so only the text is kept.
                var kept = response.Content.Where(it => it.Type != "tool_use").ToList();
                if (kept.Count > 0)
                {
                    _history.Add(ChatMessage.FromBlocks(ChatRole.Assistant, kept));
                }
                return new AgentTurnResult(response.JoinedText() + "\n\n[Svaret blev afkortet, fordi det blev for langt.]", totalUsage, toolsCalled);
            }

            _history.Add(ChatMessage.FromBlocks(ChatRole.Assistant, response.Content));
            if (!response.WantsToolUse)
            {
                return AgentTurnResult.FromReply(response.JoinedText(), totalUsage, toolsCalled);
            }
            if (onStatus != null && !string.IsNullOrWhiteSpace(response.JoinedText()))
            {
                onStatus(response.JoinedText().Trim());
            }
            var results = new List<ChatContentBlock>();
            foreach (var toolUse in response.ToolUses)
            {
                toolsCalled.Add(toolUse.Name ?? "");
                results.Add(Dispatch(toolUse));
            }
            _history.Add(ChatMessage.FromBlocks(ChatRole.User, results));
        }
        return new AgentTurnResult(
            $"Jeg holder pause efter {MaxIterationsPerTurn} trin i træk, så du kan følge med. Skriv 'fortsæt', så går jeg videre, hvor jeg slap.",
            totalUsage, toolsCalled);
    }

    private bool Allowed(IToolPack pack) => !pack.RequiresAdmin || _isAdmin();

    private string SystemPrompt() =>
        _active.InstructionFragment + "\n\n## Capabilities\nThe active capability is \"" + _active.Id + "\". Switch with "
        + ActivateCapabilityTool + " when the operator asks for another:\n"
        + string.Join("\n", _packs.Where(it => it != _active).Select(it => $"- \"{it.Id}\" ({it.DisplayName}): {it.ActivationHint}{(it.RequiresAdmin ? " (administrators only)" : "")}"));

    private IReadOnlyList<ChatToolDefinition> Tools() =>
    [
        .. _active.Tools,
        new ChatToolDefinition
        {
            Name = ActivateCapabilityTool,
            Description = "Switch to another capability of the assistant; its instructions and tools replace the current ones.",
            InputSchemaJson = """{ "type": "object", "properties": { "id": { "type": "string" } }, "required": ["id"] }""",
        },
    ];

    private ChatContentBlock Dispatch(ChatContentBlock toolUse)
    {
        if (toolUse.Name != ActivateCapabilityTool)
        {
            // A tool of another capability is refused by the active pack, which names itself in the refusal.
            return _active.Dispatch(toolUse);
        }
        var id = toolUse.Input?["id"]?.GetValue<string>();
        var pack = _packs.FirstOrDefault(it => string.Equals(it.Id, id, StringComparison.OrdinalIgnoreCase));
        if (pack == null || !Allowed(pack))
        {
            _log?.Info($"AI assistant: capability '{id}' refused.");
            return ChatContentBlock.ToolResult(toolUse.Id ?? "", pack == null ? $"Unknown capability '{id}'." : $"'{pack.DisplayName}' is for administrators only.", true);
        }
        _active = pack;
        return ChatContentBlock.ToolResult(toolUse.Id ?? "", $"Capability '{pack.Id}' ({pack.DisplayName}) is active.");
    }

    /// <summary>Shortens tool results over the limit; returns how many were shortened.</summary>
    private int CompactHistory()
    {
        var compacted = 0;
        for (var i = 0; i < _history.Count; i++)
        {
            var message = _history[i];
            if (!message.Content.Any(Oversized))
            {
                continue;
            }
            _history[i] = ChatMessage.FromBlocks(message.Role, message.Content.Select(block => !Oversized(block) ? block
                : ChatContentBlock.ToolResult(block.ToolUseId ?? "", block.Content!.Substring(0, CompactToolResultMaxChars)
                    + $"\n…[{block.Content!.Length - CompactToolResultMaxChars} characters removed to keep the conversation within the context window]", block.IsError)));
            compacted += message.Content.Count(Oversized);
        }
        return compacted;
    }

    private static bool Oversized(ChatContentBlock block) =>
        block.Type == "tool_result" && block.Content?.Length > CompactToolResultMaxChars;

    /// <summary>A tool call without a result in the next message (a stop while a tool ran) is removed; the model rejects it.</summary>
    private void DropUnansweredToolUses()
    {
        for (var i = 0; i < _history.Count; i++)
        {
            var message = _history[i];
            if (message.Role != ChatRole.Assistant || message.Content.All(it => it.Type != "tool_use"))
            {
                continue;
            }
            var answered = i + 1 < _history.Count
                ? _history[i + 1].Content.Where(it => it.Type == "tool_result").Select(it => it.ToolUseId).ToHashSet()
                : [];
            var kept = message.Content.Where(it => it.Type != "tool_use" || answered.Contains(it.Id)).ToList();
            if (kept.Count != message.Content.Count)
            {
                _history[i] = ChatMessage.FromBlocks(message.Role, kept.Count > 0 ? kept : [ChatContentBlock.TextBlock("(afkortet svar fjernet)")]);
            }
        }
    }
}
