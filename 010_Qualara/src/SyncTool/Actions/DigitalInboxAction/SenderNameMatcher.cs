/*
 * Allows automatic processing when no pattern is set; otherwise the sender name, with null treated
 * as empty, must match the regex somewhere.
 */
using System.Text.RegularExpressions;

namespace Qualara.SyncTool.Actions.DigitalInboxAction;

public static class SenderNameMatcher
{
    public static bool IsAutomaticProcessingAllowed(string? senderName, string? senderNamePattern)
    {
        if (string.IsNullOrWhiteSpace(senderNamePattern))
            return true;

        return Regex.IsMatch(senderName ?? string.Empty, senderNamePattern);
    }
}
