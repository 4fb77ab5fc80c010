/*
 * Holds category import settings on top of the OLE DB import options, adding a stock-account flag
 * and a product template string.
 */
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Sync.BaseClasses;

namespace Qualara.SyncTool.Actions.ProductCategoriesImportAction
{
    public class CategoriesImportOptions : BaseOleDbImportOptions
    {
        public CategoriesImportOptions()
        {}

        public bool ForceOneToOneImportOfStockAccounts;
        public string ProductTemplate;
    }
}
