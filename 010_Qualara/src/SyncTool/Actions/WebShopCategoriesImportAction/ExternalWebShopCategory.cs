/*
 * Holds one category row read from the import source.
 */
namespace Qualara.SyncTool.Actions.WebShopCategoriesImportAction
{
    public class ExternalWebShopCategory
    {
        public string Description;
        public string Name;
        public string Parent;
    }
}
