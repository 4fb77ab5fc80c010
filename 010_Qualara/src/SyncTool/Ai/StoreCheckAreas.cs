namespace Qualara.SyncTool.Ai
{
    /// <summary>Which store area a setup template change targets.</summary>
    public static class StoreCheckAreas
    {
        /// <summary>
        /// The area string routes a template change to the part of the store setup it edits.
        /// </summary>
        public const string Stores = "stores";
        public const string DefaultTexts = "default_texts";
        public const string WorkCardTypes = "work_card_types";
        public const string TemplateSettings = "template_settings";
    }
}
