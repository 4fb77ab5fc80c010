using Qualara.SyncTool.Actions.BarCodeImportAction;
using System.Collections.Generic;

namespace Qualara.SyncTool.Actions.ProductsImportAction
{
    /// <summary>
    /// Used to hold a source Variant information
    /// <remarks>Basically all props except the source grid row</remarks>
    /// </summary>
    public class ExternalVariant
    {
        /// <summary>
        /// A variant carries a display name, one bar code and its own list of field values. Both
        /// collections start out non-null.
        /// </summary>
        public string DisplayName;
        public ExternalBarCode BarCode = new ExternalBarCode();
        public List<ExternalFieldInfo> VariantFields = new List<ExternalFieldInfo>();
    }
}
