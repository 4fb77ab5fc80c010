/*
 * Holds the document-type strings and case-insensitive checks against them; null, empty or
 * whitespace input never matches, so IsReminderOrStatement returns false for it.
 */
namespace Qualara.SyncTool.Ai
{
    public static class AiDocumentTypes
    {
        public const string Invoice = "invoice";
        public const string CreditNote = "credit_note";
        public const string Reminder = "reminder";
        public const string Statement = "statement";
        public const string Other = "other";

        public static bool Is(string documentType, string expected) =>
            !string.IsNullOrWhiteSpace(documentType) && documentType.Equals(expected, StringComparison.OrdinalIgnoreCase);

        public static bool IsReminderOrStatement(string documentType) =>
            Is(documentType, Reminder) || Is(documentType, Statement);
    }
}
