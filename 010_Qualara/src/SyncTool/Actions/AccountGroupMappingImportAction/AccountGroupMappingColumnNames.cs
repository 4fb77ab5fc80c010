/*
 * Two column names, given as literal strings equal to their constant names.
 */
namespace Qualara.SyncTool.Actions.AccountGroupMappingImportAction
{
    public static class AccountGroupMappingColumnNames
    {
        public const string GroupSystemName = "GroupSystemName";
        public const string AccountNumber = "AccountNumber";
    }
}
