using System.Collections;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Qualara.SyncTool.Ai.SourceDb;

namespace Qualara.SyncTool.Ai;

/// <summary>
/// Internal bookkeeping behind structured pre-approval, kept out of <see cref="SourceDbAgent"/>.
///
/// The agent frames some asks in natural language ("a 'Column exceeds the maximum' warning plus a
/// generic server error on preview_table is expected — re-statement, not new risk") while the
/// consent gate is exact-match on (tool, input). A model that narrows the jobXml — e.g. trimming
/// BookingText entries down to orders this job will actually book — silently drops out of the
/// pre-approval and hits "no confirmation received". <see cref="Find"/> bridges the gap: stored
/// approvals (recorded against the statement's actual tool call when one dominates) are compared
/// structurally on tool + relevant input scope, and <see cref="Covers"/> treats the approved
/// input's consequential fields as constraints rather than exact match — proposed narrower than
/// approved passes; proposed broader than approved does not.
///
/// <see cref="Begin"/> / <see cref="Current"/> thread the approval that gated the current turn's
/// tool call down to the agent's own structural checks, which record they "covered"/"approved"
/// that proposal on the ambient <see cref="Scope"/>.
/// </summary>
public static class PreApproval
{
    /// <summary>Tools whose stored approval is never applied: a saved "yes" for a draft never short-circuits the card being built.</summary>
    private static readonly HashSet<string> NeverPreApproved = new(StringComparer.OrdinalIgnoreCase)
    {
        "book_financial_draft",
        "book_stock_draft"
    };

    /// <summary>
    /// AsyncLocal keeps the scope per async flow, so concurrent turns never see each other's
    /// approval; a value set inside an awaited callee does not flow back to the caller.
    /// </summary>
    private static readonly AsyncLocal<Scope?> CurrentScope = new();

    /// <summary>The pre-approval whose write confirmation is unfolding on this async flow, if any.</summary>
    public static Scope? Current => CurrentScope.Value;

    /// <summary>Opens an ambient pre-approval scope for one turn that confirmed <paramref name="decision"/>.</summary>
    public static Scope Begin(string decision)
    {
        var scope = new Scope(decision);
        // Begin overwrites any open scope without restoring it, and Dispose clears to null, so
        // scopes must not be nested on one flow.
        CurrentScope.Value = scope;
        return scope;
    }

    /// <summary>
    /// The decision label of a stored approval covering a <paramref name="tool"/> call with
    /// <paramref name="input"/> targeting <paramref name="target"/>, or null if none does.
    /// </summary>
    public static string? Find(IEnumerable<PreApprovedChange> approvals, string tool, JsonObject input, string? target)
    {
        // Checked before any stored approval is looked at, so even an exactly matching saved
        // approval for a draft tool yields null.
        if (NeverPreApproved.Contains(tool))
        {
            return null;
        }

        // An approval with no targets applies to any target, including a null one; one with
        // targets needs a non-null target in its list. The first approval in enumeration order
        // that matches wins.
        var match = approvals.FirstOrDefault(it =>
            string.Equals(it.Tool, tool, StringComparison.OrdinalIgnoreCase)
            && (it.Targets.Count == 0
                || (target is not null
                    && it.Targets.Contains(target, StringComparer.OrdinalIgnoreCase)))
            && Covers(it.Input, input));
        // An approval recorded without a decision label reports the tool name, so a match never
        // returns null or an empty string.
        return match is null ? null : (string.IsNullOrEmpty(match.Decision) ? tool : match.Decision);
    }

    /// <summary>
    /// Whether the stored <paramref name="approved"/> change description covers the
    /// <paramref name="actual"/> call: covers rather than equals. Objects recurse property-wise,
    /// except an approved property of JSON null accepts any actual value (a condensed entry —
    /// e.g. a sample booking reference scoping the approval to one target — may legitimately
    /// drop optional fields); every element of an actual array must be covered by some approved
    /// element; string approvals accept differences in case/whitespace and /pattern/ approvals
    /// accept a regex match. Extra fields in <paramref name="actual"/> are fine — they are gated
    /// by the agent's own scope checks, never here. Any other difference is not covered.
    /// </summary>
    public static bool Covers(JsonNode? approved, JsonNode? actual)
    {
        switch (approved)
        {
            // No constraint recorded.
            case null:
                return true;
            case JsonObject approvedObject:
                if (actual is not JsonObject actualObject)
                {
                    return false;
                }

                // An approved property absent from the actual input counts only when the approved
                // value is JSON null; extra actual properties are never checked here.
                return approvedObject.All(it => actualObject.TryGetPropertyValue(it.Key, out var value)
                    ? Covers(it.Value, value)
                    : it.Value is null);
            case JsonArray array:
                if (actual is not JsonArray actualArray)
                {
                    return false;
                }

                // Each actual element needs some covering approved element, so an empty actual
                // array always passes and a subset passes; an actual element with no counterpart
                // fails. An empty approved array covers only an empty actual array.
                return actualArray.All(element => array.Any(it => Covers(it, element)));
            case JsonValue expected:
                if (actual is not JsonValue actualValue)
                {
                    return false;
                }

                // A string wrapped in slashes, such as "/^PA /", is a regex on the inner text. It
                // is tried before the plain string comparison, so a literal value starting and
                // ending with '/' is never compared as plain text.
                if (expected.TryGetValue<string>(out var pattern) && pattern is not null
                    && pattern.Length >= 2 && pattern[0] == '/' && pattern[^1] == '/')
                {
                    return actualValue.TryGetValue<string>(out var actualText)
                        && Regex.IsMatch(actualText, pattern[1..^1], RegexOptions.None, TimeSpan.FromSeconds(1));
                }

                if (expected.TryGetValue<string>(out var expectedText)
                    && actualValue.TryGetValue<string>(out var actualString))
                {
                    // " Abc " covers "abc", but a string never covers a number: "5" against 5
                    // falls through to DeepEquals and fails.
                    return string.Equals(expectedText.Trim(), actualString.Trim(), StringComparison.OrdinalIgnoreCase);
                }

                return JsonNode.DeepEquals(expected, actualValue);
            default:
                return false;
        }
    }

    /// <summary>One pre-approval-gated write confirmation's ambient state.</summary>
    public sealed class Scope : IDisposable
    {
        public Scope(string decision) { Decision = decision; }

        /// <summary>The decision label recorded by the turn (also the approval recorded on a structural check).</summary>
        public string Decision { get; }

        /// <summary>Whether any of the agent's structural checks used the proposal as their base.</summary>
        public bool Used { get; private set; }

        /// <summary>Marks the pre-approval used; call wherever a structural check would otherwise ask for confirmation.</summary>
        public bool Confirm() { Used = true; return true; }

        /// <summary>
        /// Clears rather than restores, so disposing an inner scope also ends any outer one on this
        /// flow.
        /// </summary>
        public void Dispose() { CurrentScope.Value = null; }
    }
}
