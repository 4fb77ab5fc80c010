/*
 * Plain data holder for one brand: numeric id, code and display name.
 */
namespace Qualara.SyncTool.Actions.ProductsImportAction
{
    public class ExternalBrands
    {
        public int Id;
        public string Code;
        public string DisplayName;
    }
}
