/*
 * Options for barcode import: the OLE DB options of the base plus the three column names used by
 * the action.
 */
using Qualara.SyncTool.Common;

namespace Qualara.SyncTool.Actions.BarCodeImportAction
{
    public class BarCodesImportOptions : BaseOleDbImportOptions
    {
        public const string Code = "Code";
        public const string ProductIdentifier = "ProductIdentifier";
        public const string VariantIdentifier = "VariantIdentifier";

        public BarCodesImportOptions() { }
    }
}
