/*
 * One barcode row: its code, the product and optional variant identifiers, and nullable product
 * and variant ids.
 */
namespace Qualara.SyncTool.Actions.BarCodeImportAction
{
    public class ExternalBarCode
    {
        public string Code = string.Empty;
        public string ProductIdentifier = string.Empty;
        public string? VariantIdentifier;
        public int? ProductId;
        public int? VariantId;

        /// <summary>
        /// True only for a non-empty variant identifier, so null or "" gives false.
        /// </summary>
        public bool TargetsVariant => !string.IsNullOrEmpty(VariantIdentifier);
    }
}
