/*
 * Adds to the change tracking of BaseModificationInfo the destination ids that GetModificationInfo
 * resolves for changed fields and that PersistUpdated sends.
 */
using Qualara.SyncTool.Sync.BaseClasses;

namespace Qualara.SyncTool.Actions.CreditorCategoriesImportAction
{
    public class CreditorCategoriesModifications: BaseModificationInfo
    {
        #region New values to set when update

        public int? NewAccountId;
        public int? NewCurrencyId;
        public int? NewDefaultVatTypeId;
        public int? NewDiscountAccountNumberId;
        public int? NewPaymentTermsId;

        #endregion
    }
}
