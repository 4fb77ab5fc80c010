/*
 * A single file path, used by ProductImagesImport as the row key.
 */
namespace Qualara.SyncTool.Actions.ProductsImportAction
{
    public class ExternalProductImage
    {
        public string FullFilePath;
    }
}
