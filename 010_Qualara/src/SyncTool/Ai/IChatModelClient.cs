using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Qualara.SyncTool.Ai
{
    /// <summary>
    /// Client for the chat model used by the setup assistant.
    /// </summary>
    public interface IChatModelClient
    {
        /// <summary>
        /// Check IsConfigured before sending requests.
        /// </summary>
        bool IsConfigured { get; }

        string ModelId { get; }

        /// <summary>
        /// The tool list may include tools from every activated pack.
        /// </summary>
        Task<ChatResponse> CreateMessageAsync(
            string systemPrompt,
            IReadOnlyList<ChatMessage> messages,
            IReadOnlyList<ChatToolDefinition> tools,
            CancellationToken cancellationToken);
    }
}
