/*
 * Reads tool-call parameters from a JSON object, matching keys case-insensitively by scanning each
 * property. Boolean reads return a default when the key is missing or unreadable. String reads
 * throw unless a matching key holds non-blank text.
 */
using System;
using System.Text.Json;
using System.Text.Json.Nodes;
using NLog;
using Qualara.Core.Config;

namespace Qualara.SyncTool.Ai;

public sealed partial class ImportAssistantAgent {
    private static bool ReadBool(JsonObject input, string property)
    {
        return ReadBoolOrDefault(input, property, false);
    }

    private static bool ReadBoolOrDefault(JsonObject input, string property, bool defaultValue)
    {
        foreach (var kvp in input)
        {
            if (string.Equals(kvp.Key, property, StringComparison.OrdinalIgnoreCase))
            {
                try
                {
                    // A JSON null yields the default. A non-boolean node throws and is handled
                    // below.
                    return kvp.Value?.GetValue<bool>() ?? defaultValue;
                }
                catch
                {
                    // Covers booleans sent as text: "True" parses to true, while "yes" falls back
                    // to the default.
                    return bool.TryParse(kvp.Value?.ToString(), out var parsed) ? parsed : defaultValue;
                }
            }
        }

        return defaultValue;
    }

    private static string RequireString(JsonObject input, string property)
    {
        foreach (var kvp in input)
        {
            if (string.Equals(kvp.Key, property, StringComparison.OrdinalIgnoreCase))
            {
                var s = kvp.Value?.GetValue<string?>();
                // A blank value doesn't end the search, so a later key differing only in case can
                // still supply the string.
                if (!string.IsNullOrWhiteSpace(s))
                    return s!;
            }
        }
        throw new ArgumentException($"Missing required parameter '{property}'.");
    }
}
