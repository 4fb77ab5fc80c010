/*
 * Reads customer rows through the OLE DB retriever and adds customer-specific values to them:
 * preferred communication, category, birthday, disabled flag and default price type. It then drops
 * duplicate rows and keys the result by identifier. GetModificationInfo compares each source row
 * with the existing actor and records which fields differ. Customers are saved through the base
 * persistence methods. After a successful save, a separate enable or disable call is made, but
 * only when IsDisabled was supplied and recorded as modified. Failures from that call are added to
 * the same OperationResult instead of aborting the save.
 */
using Qualara.Actors.Web.ServiceClients;
using Qualara.SyncTool.Actions.BaseActorImportAction;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.DataProviders;
using Qualara.SyncTool.Sync.BaseClasses;
using Qualara.SyncTool.Sync.Extensions;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Qualara.SyncTool.Actions.CustomersImportAction
{
    public class CustomerImportOptions : BaseActorImportOptions
    {
        public CustomerImportOptions() : base()
        {
        }
    }

    /// <summary>
    /// Adds the default price type and the enabled state to the shared customer/supplier import. It
    /// relies on base state such as _existingActors, _currentModificationInfos and
    /// _metadataRecordId.
    /// </summary>
    public class CustomersImport : BaseCustomersOrSuppliersImport<ExternalCustomer, ExtendedCustomerActor, ModificationInfo, CustomerImportOptions>
    {
        /// <summary>
        /// Replaced on every GetSourceList call, so it only holds the most recently read batch.
        /// </summary>
        private List<ExternalCustomer> _sourceList;

        public CustomersImport(ModelController modelController, CustomerImportOptions importOptions)
            : base(modelController, "CustomerIdentifier", "Customer", importOptions)
        {
        }

        /// <summary>
        /// Runs the base mapping first and keeps its verdict. The default price type is read either
        /// way and has no effect on whether the row syncs.
        /// </summary>
        protected virtual bool GetSourceData(IDataRecord reader, ExternalCustomer externalCustomer)
        {
            var okToSync = base.GetSourceData(reader, externalCustomer);
            externalCustomer.DefaultPriceType = reader.GetStringOrNull(CustomersImportSupportedColumnNames.DefaultSalesPriceType);

            return okToSync;
        }

        protected override Dictionary<string, ExternalCustomer> GetSourceList(out bool moreRows, HashSet<string> allIdentifiersInSource)
        {
            // The lambda fills the customer-only fields before GetSourceData runs, and it returns
            // that method's result. The retriever sets moreRows.
            _sourceList = _oleDbDataRetriever.Process((reader, customer) =>
            {
                // Unknown or missing names become NotSelected, so the comparison later never sees
                // a free-text value.
                customer.PreferredCommunication = GetPreferredCommunicationValueIfValueIsKnownEnumName(reader.GetStringOrNull(BaseActorImportSupportedColumns.PreferredCommunication));
                customer.DebtorCategory = reader.GetStringOrNull(BaseActorImportSupportedColumns.Category);
                customer.BirthDay = reader.GetDateTimeOrNull(BaseActorImportSupportedColumns.BirthDay);
                customer.IsDisabled = reader.GetBooleanOrNull(CustomersImportSupportedColumnNames.IsDisabled);

                return GetSourceData(reader, customer);
            }, out moreRows);

            // Duplicates must be removed first, because ToDictionary throws when the same key
            // appears twice.
            return RemoveDuplicates(_sourceList, allIdentifiersInSource).ToDictionary(
                GetSourceIdentifier,
                (src) => src
            );
        }

        protected override void GetModificationInfo(ExternalCustomer source, ExtendedCustomerActor destination, ModificationInfo baseModificationInfo)
        {
            base.GetModificationInfo(source, destination, baseModificationInfo);

            // NewDefaultPriceType is set only when AddModificationInfo returns true. Otherwise it
            // keeps its previous value.
            if (baseModificationInfo.AddModificationInfo(
                    CustomersImportSupportedColumnNames.DefaultSalesPriceType,
                    source.DefaultPriceType,
                    destination.DefaultPriceType,
                    required: true,
                    ignoreCaseAndTrim: false
                )
            )
            {
                baseModificationInfo.NewDefaultPriceType = source.DefaultPriceType;
            }

            var sourceCategory = source.DebtorCategory;
            if (baseModificationInfo.AddModificationInfo(
                    BaseActorImportSupportedColumns.Category,
                    sourceCategory,
                    destination.Category,
                    required: true,
                    ignoreCaseAndTrim: false
                )
           )
            {
                baseModificationInfo.NewCategory = sourceCategory;
            }

            // Preferences are stored per metadata record, and only the entry for this sync's
            // record is compared. A null collection or no matching entry both give null.
            var existingCommunicationSettings = destination.Actor.CommunicationPreferences?.FirstOrDefault(it => it.MetadataRecordId == _metadataRecordId);
            // Converting the enum to its name makes the stored value comparable with the source
            // string. That source string is already normalised to an enum name such as
            // "NotSelected".
            string preferredCommunicationControlValue = existingCommunicationSettings != null ? Enum.GetName(typeof(PreferredCommunicationKind), existingCommunicationSettings.PreferredCommunicationKind) : null;

            baseModificationInfo.AddModificationInfo(
                BaseActorImportSupportedColumns.PreferredCommunication,
                source.PreferredCommunication,
                preferredCommunicationControlValue,
                required: true,
                ignoreCaseAndTrim: false
            );

            // A customer without matching settings counts as not having given consent.
            bool existingConsent = existingCommunicationSettings?.IsConsentReceived ?? false;

            baseModificationInfo.AddModificationInfo(
                BaseActorImportSupportedColumns.Consent,
                source.Consent,
                existingConsent,
                required: true,
                ignoreCaseAndTrim: false
            );

            // How the enabled state is compared is handled by CustomerEnabledState, using the
            // metadata record id.
            CustomerEnabledState.AddModificationInfo(baseModificationInfo, source.IsDisabled, destination.Actor, _metadataRecordId);
        }

        /// <summary>
        /// A new actor's enabled state can only change after it exists. Each source therefore needs
        /// a successful result, a non-zero id in _existingActors and a stored modification info. A
        /// source missing any of these is skipped silently.
        /// </summary>
        protected override Dictionary<string, OperationResult> PersistNew(IList<ExternalCustomer> sources)
        {
            var results = base.PersistNew(sources);

            foreach (var source in sources)
            {
                if (results.TryGetValue(source.Identifier, out var result) && result.IsSuccess
                    && _existingActors.TryGetValue(source.Identifier, out var actorId) && actorId != 0
                    && _currentModificationInfos.TryGetValue(source.Identifier, out var modificationInfo))
                {
                    ChangeEnabledStateIfNeeded(modificationInfo, source, actorId, result);
                }
            }

            return results;
        }

        /// <summary>
        /// The enabled state is only touched when the base update succeeded, and it uses the id of
        /// the existing actor.
        /// </summary>
        protected override OperationResult PersistUpdated(ModificationInfo modificationModel, ExternalCustomer source, ExtendedCustomerActor destination)
        {
            var result = base.PersistUpdated(modificationModel, source, destination);

            if (result.IsSuccess)
            {
                ChangeEnabledStateIfNeeded(modificationModel, source, destination.Actor.Id, result);
            }

            return result;
        }

        /// <summary>
        /// Enabling or disabling goes through its own service call rather than the main save.
        /// Problems are appended to the caller's result, which keeps its IsSuccess outcome.
        /// </summary>
        private void ChangeEnabledStateIfNeeded(ModificationInfo modificationInfo, ExternalCustomer source, int actorId, OperationResult result)
        {
            // IsDisabled was not provided, no change needed. Treat as unknown. Don't change state.
            if (source.IsDisabled is not bool shouldBeDisabled || !modificationInfo.IsFieldModified(CustomersImportSupportedColumnNames.IsDisabled))
            {
                return;
            }

            // The organizational unit is sent as an Optional wrapper in both commands.
            var ouId = Qualara.Core.Contract.Api.Optional.ToOptional(OrganizationalUnitId);

            // A true value disables the actor and a false value enables it.
            var changeResponse = shouldBeDisabled
                ? _actorClientServiceClient.DisableActor(new Qualara.Actors.Web.ServiceClients.DisableActorCommand
                {
                    ActorId = actorId,
                    OuId = ouId
                })
                : _actorClientServiceClient.EnableActor(new Qualara.Actors.Web.ServiceClients.EnableActorCommand
                {
                    ActorId = actorId,
                    OuId = ouId
                });

            // A failed call is recorded as an error on the result.
            if (changeResponse.IsFailed)
            {
                result.Add(changeResponse.Error);
            }
            else if (changeResponse.UnwrapValue().ResultCode != Qualara.Actors.Web.ServiceClients.ChangeActorEnabledStateResultCode.Success)
            {
                // A call that went through but returned a non-success code only produces a
                // warning. The warning names the direction and the returned code.
                result.Warnings.Add($"{CustomersImportSupportedColumnNames.IsDisabled}: Misavia did not {(shouldBeDisabled ? "deactivate" : "activate")} the customer ({changeResponse.UnwrapValue().ResultCode}).");
            }
        }

        /// <summary>
        /// Matching ignores case and returns the enum's own spelling. A null or unrecognised value
        /// returns "NotSelected".
        /// </summary>
        private static string GetPreferredCommunicationValueIfValueIsKnownEnumName(string preferredCommunication)
        {
            return Enum.GetNames(typeof(PreferredCommunicationKind)).ToList()
                .FirstOrDefault(enumValue => enumValue.Equals(preferredCommunication, StringComparison.InvariantCultureIgnoreCase))
                ?? PreferredCommunicationKind.NotSelected.ToString();
        }
    }

    /// <summary>
    /// These names serve both as source column names and as keys in the modification info. They
    /// also appear in CustomersImportAction's column list.
    /// </summary>
    public static class CustomersImportSupportedColumnNames
    {
        public static string DefaultSalesPriceType = "DefaultSalesPriceType";
        public static string IsDisabled = "IsDisabled";
    }
}
