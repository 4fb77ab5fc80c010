namespace Qualara.SyncTool.Ai
{
    /// <summary>Which kind of entity a template settings change targets.</summary>
    public static class SetupChangeEntityKinds
    {
        /// <summary>
        /// Values name the entity kind in a template change and must match what the fix tools
        /// expect.
        /// </summary>
        public const string TextSnippet = "text_snippet";
        public const string WorkCardType = "work_card_type";
        public const string Setting = "setting";
    }
}
