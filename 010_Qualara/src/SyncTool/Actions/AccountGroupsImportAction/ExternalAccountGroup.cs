/*
 * One account group row from the import query. Both values default to "".
 */
namespace Qualara.SyncTool.Actions.AccountGroupsImportAction
{
    public class ExternalAccountGroup
    {
        public string SystemName { get; set; } = "";
        public string DisplayName { get; set; } = "";
    }
}
