using System.Text.Json;
using System.Text.Json.Serialization;

namespace Qualara.SyncTool.Ai;

/// <summary>The import agent's model client, prompt and serializer settings.</summary>
public sealed partial class ImportAssistantAgent
{
    /// <summary>A tool result longer than this is cut when the history is compacted.</summary>
    public const int CompactToolResultMaxChars = AssistantAgent.CompactToolResultMaxChars;

    private readonly IChatModelClient _client;

    /// <summary>Tool inputs and results: camel case, enums as text, nulls left out.</summary>
    internal static readonly JsonSerializerOptions JsonOptions = new(JsonSerializerDefaults.Web)
    {
        Converters = { new JsonStringEnumConverter() },
        DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
    };

    /// <summary>A saved conversation, in the format of <see cref="AssistantAgent"/>.</summary>
    internal static readonly JsonSerializerOptions HistoryJsonOptions = AssistantAgent.HistoryJsonOptions;

    /// <summary>Used when the agent runs a conversation of its own; the assistant of the program runs it through its packs.</summary>
    private const string SystemPrompt = """
        You are the import assistant inside QUALARA SyncTool. You help an operator set up data imports from files into
        the QUALARA/Sapera system with the tools you have: read the source files, pick the import action, map the columns,
        dry-run and run the step. Reply in the operator's language (typically Danish), be concise and ask one clear
        question at a time.
        """;
}
