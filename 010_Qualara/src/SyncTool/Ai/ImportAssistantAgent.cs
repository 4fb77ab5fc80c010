using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;

namespace Qualara.SyncTool.Ai
{
    /// <summary>
    /// The local utility agent (ADR-E-006): runs in the Supervisor and calls the QUALARA
    /// host through <see cref="IImportAssistantTools"/>. Kept independent of WinForms
    /// so it is unit-testable.
    /// </summary>
    public sealed partial class ImportAssistantAgent
    {
        private readonly List<ChatMessage> _history = new List<ChatMessage>();
        private readonly List<ChatContentBlock> _pendingAttachments = new List<ChatContentBlock>();
        private readonly IReadOnlyList<ChatToolDefinition> _toolDefinitions = BuildToolDefinitions();

        public ImportAssistantAgent(IChatModelClient client, IImportAssistantTools tools)
        {
            _client = client ?? throw new ArgumentNullException(nameof(client));
            _tools = tools ?? throw new ArgumentNullException(nameof(tools));
        }

        /// <summary>The conversation so far (for replay/persistence by the UI).</summary>
        public IReadOnlyList<ChatMessage> History => _history;

        public bool HasConversation => _history.Count > 0;

        public IReadOnlyList<ChatToolDefinition> ToolDefinitions => _toolDefinitions;

        /// <summary>
        /// Serialises the whole conversation (all roles, tool calls and tool results)
        /// to JSON so the customer can resume a setup across app restarts. The format
        /// is versioned so an older saved conversation still loads after the
        /// host/agent moves on.
        /// </summary>
        public string ExportHistory() =>
            JsonSerializer.Serialize(new PersistedConversation(
                1,
                _history.ToList()), HistoryJsonOptions);

        /// <summary>
        /// Replaces the current conversation with one previously produced by
        /// <see cref="ExportHistory"/>. Attachments awaiting the next turn are dropped
        /// — they only make sense alongside the turn they were attached to. The stored
        /// transcript is repaired: an oversized tool result from an older build is
        /// shrunk, and a tool call with no result is removed, so the model never sees
        /// a half-finished turn.
        /// </summary>
        public IReadOnlyList<ChatMessage> RestoreHistory(string json)
        {
            // Deserialisation completes before anything is cleared, so a JSON parse error leaves
            // the current conversation and attachments untouched. A "null" document also throws
            // before clearing.
            var data = JsonSerializer.Deserialize<PersistedConversation>(json, HistoryJsonOptions)
                       ?? throw new InvalidOperationException("The saved conversation could not be read.");
            _history.Clear();
            _pendingAttachments.Clear();

            // A saved conversation with no message list restores as an empty history.
            if (data.Messages != null)
            {
                _history.AddRange(data.Messages);
            }

            // Compaction runs before sanitizing. Neither step adds or removes messages, so the
            // order does not change which tool_use blocks count as answered.
            CompactHistory();
            SanitizeDanglingToolUses();
            return _history;
        }

        /// <summary>
        /// Shrinks any existing <c>tool_result</c> block that exceeds
        /// <see cref="CompactToolResultMaxChars"/>, so a host tool that returned
        /// a huge payload (or one already saved with a previous version) can never
        /// overflow the model's context window. Returns the number of blocks
        /// shortened. See WP-16 / ADR-E-008.
        /// </summary>
        public int CompactHistory()
        {
            var compacted = 0;
            for (var i = 0; i < _history.Count; i++)
            {
                var message = _history[i];
                var anyChanged = false;
                var newBlocks = new List<ChatContentBlock>(message.Content.Count);
                foreach (var block in message.Content)
                {
                    // Only tool_result blocks are shortened, and only when longer than the limit.
                    // With a limit of 1000, a 4500-character result keeps its first 1000
                    // characters plus a note saying 3500 characters were removed.
                    if (block.Type == "tool_result" && block.Content != null
                        && block.Content.Length > CompactToolResultMaxChars)
                    {
                        var kept = block.Content.Substring(0, CompactToolResultMaxChars);
                        var note = $"\n…[{block.Content.Length - CompactToolResultMaxChars} characters removed "
                                   + "to keep the conversation within the context window]";
                        // A new block is built rather than edited in place, and the original
                        // ToolUseId and IsError are carried over so the result still pairs with
                        // its tool_use.
                        newBlocks.Add(ChatContentBlock.ToolResult(block.ToolUseId ?? "", kept + note, block.IsError));
                        compacted++;
                        anyChanged = true;
                    }
                    else
                    {
                        newBlocks.Add(block);
                    }
                }
                // The message is replaced only when a block changed, so untouched messages keep
                // their original instances.
                if (anyChanged)
                {
                    _history[i] = ChatMessage.FromBlocks(message.Role, newBlocks);
                }
            }
            return compacted;
        }

        /// <summary>
        /// Adds a background document (e.g. the supplier's PDF/CSV); it travels
        /// with the next user message.
        /// </summary>
        public void AttachBackgroundDocument(byte[] data, string mediaType, string fileName = null)
        {
            // Null or empty data is rejected here, so an empty document block never reaches the
            // model.
            if (data == null || data.Length == 0)
            {
                throw new ArgumentException("Empty document.", nameof(data));
            }
            _pendingAttachments.Add(ChatContentBlock.Document(Convert.ToBase64String(data), mediaType, fileName, true));
        }

        /// <summary>
        /// Sends one customer message (with any pending documents), runs the agent loop
        /// (model -> tool -> model) and returns the result with token usage and the
        /// tools called. If <paramref name="onStatus"/> is given it receives the text
        /// the model writes alongside a tool call, as a progress signpost (ADR-E-009).
        /// </summary>
        public async Task<AgentTurnResult> SendAsync(
            string userMessage,
            CancellationToken cancellationToken = default,
            Action<string> onStatus = null)
        {
            // Runs before the new user message is appended, because a dangling tool_use left by an
            // interrupted earlier turn would otherwise sit directly before plain user text instead
            // of its results.
            SanitizeDanglingToolUses();

            if (_pendingAttachments.Count > 0)
            {
                // The pending documents go ahead of the user's text within the same message. The
                // list is cleared only after the message is added, so each attachment travels with
                // exactly one turn.
                var blocks = new List<ChatContentBlock>(_pendingAttachments)
                {
                    ChatContentBlock.TextBlock(userMessage)
                };
                _history.Add(ChatMessage.FromBlocks(ChatRole.User, blocks));
                _pendingAttachments.Clear();
            }
            else
            {
                _history.Add(ChatMessage.FromUserText(userMessage));
            }

            var totalUsage = ChatUsage.Empty;
            var toolsCalled = new List<string>();

            var iteration = 0;
            while (iteration < MaxIterationsPerTurn)
            {
                cancellationToken.ThrowIfCancellationRequested();

                ChatResponse response;
                try
                {
                    response = await _client.CreateMessageAsync(
                        SystemPrompt, _history, _toolDefinitions, cancellationToken).ConfigureAwait(false);
                }
                catch (ChatContextTooLargeException) when (CompactHistory() > 0)
                {
                    // A tool result still slipped through; shrinking it may be enough,
                    // so retry once before letting the caller see the error
                    // (WP-16 / the IA.UI.Start.2 defect).
                    response = await _client.CreateMessageAsync(
                        SystemPrompt, _history, _toolDefinitions, cancellationToken).ConfigureAwait(false);
                }

                // Usage is summed over every model call in the turn, including the retry after
                // compaction, so the total reflects all requests made.
                totalUsage = totalUsage.Add(response.Usage);

                // On a cut-off reply any tool_use block is dropped before the message is stored,
                // so the history never holds a tool call that no tool_result answers. Only the
                // text survives, and an empty result is not stored at all.
                if (response.StopReason == "max_tokens")
                {
                    // The reply hit the token limit (ADR-E-008). A cut-off tool call
                    // is unusable — strip it rather than leaving a tool_use without a
                    // tool_result; keep any partial text so the user sees why.
                    var keptBlocks = response.Content
                        .Where(b => b.Type != "tool_use")
                        .ToList();
                    if (keptBlocks.Count > 0)
                    {
                        _history.Add(ChatMessage.FromBlocks(ChatRole.Assistant, keptBlocks));
                    }
                    var partial = response.JoinedText();
                    return new AgentTurnResult(
                        string.IsNullOrWhiteSpace(partial)
                            ? "[Svaret blev afkortet, fordi det blev for langt. Bed mig om at tage det i mindre bidder — fx sætte én oplysningsskematype op ad gangen.]"
                            : partial + "\n\n[Svaret blev afkortet, fordi det blev for langt. Bed mig om at tage det i mindre bidder — fx sætte én oplysningsskematype op ad gangen.]",
                        totalUsage, toolsCalled, null);
                }

                // The assistant message, including its tool_use blocks, is stored before the tools
                // run. The matching tool_result message follows at index + 1, which is the pairing
                // SanitizeDanglingToolUses relies on.
                _history.Add(ChatMessage.FromBlocks(ChatRole.Assistant, response.Content));

                if (!response.WantsToolUse)
                {
                    return AgentTurnResult.FromReply(response.JoinedText(), totalUsage, toolsCalled);
                }

                // The model narrated before acting ("jeg fik resultatet … nu laver
                // jeg …"): that is a progress signpost. Forwarded only when the
                // caller asked.
                if (onStatus != null)
                {
                    var narration = response.JoinedText();
                    if (!string.IsNullOrWhiteSpace(narration))
                    {
                        onStatus(narration.Trim());
                    }
                }

                var resultBlocks = new List<ChatContentBlock>();
                // All tool results for one response go into a single user message, in the order of
                // the tool uses. A tool whose name is null is recorded as an empty string.
                foreach (var toolUse in response.ToolUses)
                {
                    toolsCalled.Add(toolUse.Name ?? "");
                    resultBlocks.Add(Dispatch(toolUse));
                }
                _history.Add(ChatMessage.FromBlocks(ChatRole.User, resultBlocks));
                // The counter only advances after a round of tool calls. Each iteration makes one
                // model call, plus at most one retry after compaction.
                iteration++;
            }

            // This is reached only when every iteration ended in tool use. The last stored message
            // is then the tool results, so the conversation can continue on the next SendAsync.
            return new AgentTurnResult(
                $"Jeg holder pause efter {MaxIterationsPerTurn} trin i træk, så du kan følge med. Skriv 'fortsæt', så går jeg videre, hvor jeg slap.",
                totalUsage, toolsCalled, null);
        }

        /// <summary>
        /// Removes every <c>tool_use</c> block that never got a matching
        /// <c>tool_result</c> block in the following user turn (leaving a small text
        /// block if nothing else remains), so that nothing we send to the model —
        /// current conversation or a restored one — contains an id without its
        /// result, which the Claude /messages endpoint rejects with 400 ("tool_use
        /// ids without tool_result blocks"). The usual way a turn ends up like that
        /// is a Stop (or a crash) while a tool call was in flight. See the code
        /// review fix IA.HIST.1.
        /// </summary>
        private void SanitizeDanglingToolUses()
        {
            for (var assistantIndex = 0; assistantIndex < _history.Count; assistantIndex++)
            {
                var message = _history[assistantIndex];
                if (message.Role != ChatRole.Assistant || message.Content.All(b => b.Type != "tool_use"))
                {
                    continue;
                }

                var resultIds = new HashSet<string>(StringComparer.Ordinal);
                // When the assistant message is the last entry (for example a Stop while tools
                // were running), no result ids are collected and every tool_use in it is removed.
                if (assistantIndex + 1 < _history.Count)
                {
                    // "the next user turn" is exactly history[i + 1]: this history
                    // format puts each turn's tool_result blocks into one user message.
                    foreach (var block in _history[assistantIndex + 1].Content)
                    {
                        if (block.Type == "tool_result"
                            && !string.IsNullOrEmpty(block.ToolUseId))
                        {
                            resultIds.Add(block.ToolUseId);
                        }
                    }
                }

                // A tool_use with a null or empty id is always removed, because no tool_result can
                // be matched to it.
                var keptBlocks = message.Content
                    .Where(b => b.Type != "tool_use"
                                || (!string.IsNullOrEmpty(b.Id) && resultIds.Contains(b.Id)))
                    .ToList();
                if (keptBlocks.Count == message.Content.Count)
                {
                    continue;
                }

                // The message is never left with an empty content list; a short text block stands
                // in when every block was a removed tool_use.
                if (keptBlocks.Count == 0)
                {
                    keptBlocks.Add(ChatContentBlock.TextBlock("(afkortet svar fjernet)"));
                }
                _history[assistantIndex] = ChatMessage.FromBlocks(message.Role, keptBlocks);
            }
        }

        /// <summary>
        /// The text the review dialog shows for the customer to confirm before the
        /// given tool runs (see WP-13/ADR-E-012).
        /// </summary>
        public string PreApprovalFor(string tool, JsonObject input) => _tools.PreApprovalFor(tool, input);
    }
}
