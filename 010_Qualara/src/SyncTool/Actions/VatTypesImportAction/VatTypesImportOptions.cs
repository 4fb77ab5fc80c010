/*
 * Options for the VAT types import, adding the DeleteOthers flag that controls removal of
 * unmatched VAT types.
 */
using Qualara.SyncTool.Common;

namespace Qualara.SyncTool.Actions.VatTypesImportAction
{
    public class VatTypesImportOptions : BaseOleDbImportOptions
    {
        public bool DeleteOthers;

        public VatTypesImportOptions()
        {
        }
    }
}
