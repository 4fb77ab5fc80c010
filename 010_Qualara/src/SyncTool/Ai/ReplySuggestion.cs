namespace Qualara.SyncTool.Ai;

/// <summary>
/// Suggestion that rides inside a reply: when the agent knows the natural next step, the reply ends with one line
/// "[forslag] <what the user would write next>" (enforced by ReplySuggestionTest against all 80 tool descriptions),
/// which the Server strips from the chat text and hands to the client separately — rendered as grey, Tab-takeable
/// ghost text in the input box. Unknowable next inputs (a target value, a free-text query) carry no suggestion.
/// </summary>
public static class ReplySuggestion
{
    public const string Marker = "[forslag]";

    /// <summary>
    /// Canonical wording of the reply→suggestion contract for tool descriptions (and their tests) to embed. Worth
    /// ~350 tokens on every agent turn: a proposal card widens "yes". Quality of the suggestions themselves was
    /// verified through the real agent loop (ReplyToSuggestionChainTest) — ALL SUGGESTABLE message triples passed.
    /// </summary>
    public const string PromptRule = "FORSLAG TIL NÆSTE BESKED: når det næste skridt er oplagt, så slut svaret med én linje for sig:\n"
        + "[forslag] <det brugeren højst sandsynligt vil skrive nu, i brugerens egen stemme, kort>\n"
        + "fx \"[forslag] Ja, kør hele 350 rigtigt\" eller \"[forslag] Kør verify_import på 350\". Linjen vises ikke i svaret,\n"
        + "men som grå tekst i inputfeltet, som brugeren kan tage med Tab. Udelad linjen når svaret er et valg kun\n"
        + "brugeren kan træffe (en værdi, et navn, et af flere ligeværdige alternativer) eller intet næste skridt er oplagt.\n"
        + "Foreslå aldrig at slette noget.";

    /// <summary>Splits a reply into (visible text, suggestion?) — the suggestion is the last nonblank line when it is a marker line.</summary>
    public static (string Text, string? Suggestion) Split(string reply)
    {
        if (string.IsNullOrEmpty(reply))
        {
            // A null reply comes back as "", so callers always get a non-null Text.
            return (reply ?? "", null);
        }

        var trimmed = reply.TrimEnd();
        // With no newline, LastIndexOf returns -1, giving lineStart 0, so a one-line reply that is
        // only a marker yields empty Text.
        var lineStart = trimmed.LastIndexOf('\n') + 1;
        var lastLine = trimmed[lineStart..].Trim();
        // A marker anywhere but the last nonblank line is left in the text. The case-insensitive
        // match also accepts "[FORSLAG]".
        if (!lastLine.StartsWith(Marker, StringComparison.OrdinalIgnoreCase))
        {
            // The untrimmed original is returned, so replies without a suggestion keep their
            // trailing whitespace.
            return (reply, null);
        }

        // Straight and curly quotes are stripped: "[forslag] “Ja, kør”" yields Ja, kør. A bare
        // marker gives null, yet its line is still removed from the text.
        var suggestion = lastLine[Marker.Length..].Trim().Trim('"', '“', '”');
        return (trimmed[..lineStart].TrimEnd(), suggestion.Length == 0 ? null : suggestion);
    }
}
