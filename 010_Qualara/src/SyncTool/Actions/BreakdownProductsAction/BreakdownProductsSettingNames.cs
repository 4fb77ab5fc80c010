/*
 * Holds the setting name that stores the stock draft system name.
 */
namespace Qualara.SyncTool.Actions.BreakdownProductsAction
{
    public static class BreakdownProductsSettingNames
    {
        public static string StockDraftSystemName = "StockDraftSystemName";
    }
}
