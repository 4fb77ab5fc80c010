
namespace Qualara.SyncTool.Actions.BaseClasses
{
    /// <summary>
    /// The values equal their field names, so the nameof cases in UpdateOptionsFromParameters match
    /// them. Renaming a field changes the stored parameter name.
    /// </summary>
    public static class BaseImportActionParameterNames
    {
        public static string AllowCreate = nameof(AllowCreate);
        public static string AllowUpdate = nameof(AllowUpdate);
        public static string IsDelete = nameof(IsDelete);
        public static string DebugEnabled = nameof(DebugEnabled);
        public static string ProcessAllInOneBatch = nameof(ProcessAllInOneBatch);
        public static string SucceedEvenIfNoInputFile = nameof(SucceedEvenIfNoInputFile);
        public static string ProcessedFolder = nameof(ProcessedFolder);
        public static string HeaderRow = nameof(HeaderRow);
        public static string UseMisaviaIdentifierValidationRules = nameof(UseMisaviaIdentifierValidationRules);
    }
}
