/*
 * Defines two public static string fields, each holding its own name, for use as setting names.
 */
namespace Qualara.SyncTool.Actions.MoveNegativeEntriesToOnStockLocationAction
{
    public static class MoveNegativeEntriesToOnStockLocationSettingNames
    {
        public static string ProductIdentifier = "ProductIdentifier";
        public static string MoveToLocationExceptionList = "MoveToLocationExceptionList";
    }
}
