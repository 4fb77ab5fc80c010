
/*
 * Names of the standard import parameters, each equal to its own constant name, so nameof on a
 * member and the member's value are the same string. BaseImportAction uses these names when adding
 * parameters and relies on that equality in its parameter switch.
 */
namespace Qualara.SyncTool.Actions.BaseClasses
{
    public static class BaseImportActionParameterNames
    {
        public const string AllowCreate = nameof(AllowCreate);
        public const string AllowUpdate = nameof(AllowUpdate);
        public const string IsDelete = nameof(IsDelete);
        public const string DebugEnabled = nameof(DebugEnabled);
        public const string ProcessAllInOneBatch = nameof(ProcessAllInOneBatch);
        public const string SucceedEvenIfNoInputFile = nameof(SucceedEvenIfNoInputFile);
        public const string ProcessedFolder = nameof(ProcessedFolder);
        public const string HeaderRow = nameof(HeaderRow);
        public const string UseMisaviaIdentifierValidationRules = nameof(UseMisaviaIdentifierValidationRules);
        public const string IdentifierPrefix = nameof(IdentifierPrefix);
    }
}
