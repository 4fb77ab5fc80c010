using System.Collections.Generic;

namespace Qualara.SyncTool.Ai
{
    // What a single chat turn returns: the final assistant text, the
    // cumulative token usage, and the list of tool names the model called
    // (in order, with duplicates). The UI can use ToolsCalled to show the
    // user explicitly which tools ran during the turn.
    //
    // SuggestedReply is extracted from a trailing <suggest>...</suggest>
    // marker (see ReplySuggestion). ReplyText never contains the markup,
    // so renderers display the chip options separately instead of having
    // to strip them. Null when the assistant didn't include a marker on
    // this turn.
    public sealed record AgentTurnResult(
        string ReplyText,
        ChatUsage Usage,
        IReadOnlyList<string> ToolsCalled,
        string SuggestedReply = null)
    {
        // Parse a raw model reply into (clean text, optional suggestion
        // chips) and build the result.
        public static AgentTurnResult FromReply(
            string reply, ChatUsage usage, IReadOnlyList<string> toolsCalled)
        {
            // ReplySuggestion.Split separates the trailing suggestion markup from the reply text.
            // The result keeps only the cleaned text, so renderers never have to strip markup
            // themselves.
            var (text, suggested) = ReplySuggestion.Split(reply);
            // Usage and toolsCalled are passed through unchanged. The suggestion stays null when
            // the reply carried no marker, which the optional parameter relies on.
            return new AgentTurnResult(text, usage, toolsCalled, suggested);
        }
    }
}
