using Qualara.Actors.Web.ServiceClients;
using Qualara.SyncTool.Actions.BaseActorImportAction;
using System.Linq;

namespace Qualara.SyncTool.Actions.CustomersImportAction
{
    public static class CustomerEnabledState
    {
        /// <summary>
        /// Whether the customer's actor is disabled for the given metadata record. An actor that
        /// does not support enabling/disabling at all has NULL here.
        /// </summary>
        public static bool? IsDisabled(Actor actor, int metadataRecordId, bool isNew)
        {
            if (isNew)
            {
                // A new customer starts out enabled.
                return false;
            }

            if (!actor.IsEnablingSupported)
            {
                return null;
            }

            // Disabled means no enabled record for this metadata record, so an actor with no
            // records at all counts as disabled.
            return actor.IsEnabledRecords.Any(it => it.MetadataRecordId == metadataRecordId && it.IsEnabled) == false;
        }

        public static bool AddModificationInfo(ModificationInfo modificationInfo, bool? sourceIsDisabled, Actor destination, int metadataRecordId)
        {
            // A null source value means the column isn't supplied, so nothing is compared or
            // changed.
            if (sourceIsDisabled == null) return false;

            bool isDisabled = sourceIsDisabled.GetValueOrDefault();
            bool? destinationIsDisabled = IsDisabled(destination, metadataRecordId, modificationInfo.IsNew);
            // The destination can't be disabled, so a warning is recorded instead of a change.
            if (destinationIsDisabled == null)
            {
                modificationInfo.AddWarning(CustomersImportSupportedColumnNames.IsDisabled + ": this customer can't be deactivated in Sapera (none of its roles supports it) and is left as it is.");
                return false;
            }

            bool result = modificationInfo.AddModificationInfo(
                CustomersImportSupportedColumnNames.IsDisabled,
                isDisabled,
                destinationIsDisabled.Value,
                Modify: true,
                Mandatory: null,
                Skip: false);
            if (result && modificationInfo.IsNew)
            {
                // A new customer also records the Is_Disabled value among its new values.
                modificationInfo.AddNewInfo(CustomersImportSupportedColumnNames.IsDisabled, isDisabled);
            }
            return result;
        }
    }
}
