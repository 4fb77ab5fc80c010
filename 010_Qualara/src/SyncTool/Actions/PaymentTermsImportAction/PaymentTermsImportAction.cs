/*
 * Imports payment terms from an OLE DB source into the accounting API, creating missing terms and
 * updating changed ones, matched by lower-cased identifier. PaymentTermsImportAction declares the
 * columns and the default parameters and starts PaymentTermsImport, which supplies the source
 * list, destination list, comparison and persistence steps to its base class. When a row lacks
 * direct due or discount days, they are derived from date-formula columns, and the identifiers
 * derived this way are kept in two sets shared by reading, comparison and creation. A new term is
 * created with only its identifier and name, then read back, compared and updated to fill the
 * remaining fields.
 */
using Qualara.Accounting.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.App;
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.DataProviders;
using Qualara.SyncTool.Properties;
using Qualara.SyncTool.Sync.BaseClasses;
using Qualara.SyncTool.Sync.Extensions;
using Qualara.SyncTool.Common;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;

namespace Qualara.SyncTool.Actions.PaymentTermsImportAction
{
    public class PaymentTermsImport : BaseEntityImportV2<ExternalPaymentTerm, PaymentTerm, BaseModificationInfo, BaseOleDbImportOptions>
    {
        private readonly IPaymentTermApiServiceClient _paymentTermApiClient;

        // Identifiers whose payment due days were resolved from the BC
        // DateFormula field rather than the direct column.
        private readonly HashSet<string> _dueFromFormula = new(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Same as the due set, but for cash discount days taken from the discount formula; both
        /// sets ignore case, so lookups do not depend on the identifier's casing.
        /// </summary>
        private readonly HashSet<string> _discountFromFormula = new(StringComparer.OrdinalIgnoreCase);

        public PaymentTermsImport(ModelController modelController, BaseOleDbImportOptions importOptions) :
            base(modelController, importOptions)
        {
            _paymentTermApiClient = AppContainer.Resolve<IPaymentTermApiServiceClient>();
        }

        /// <summary>
        /// Reads the source rows through the OLE DB retriever, fills each term from its columns or
        /// formulas, removes duplicates, and keys the result by lower-cased identifier.
        /// </summary>
        protected override Dictionary<string, ExternalPaymentTerm> GetSourceList(out bool moreRows, HashSet<string> allIdentifiersInSource)
        {
            moreRows = false;

            var sourceList = _oleDbDataRetriever.Process(
                (reader, externalPaymentTerm) =>
                {
                    externalPaymentTerm.Identifier = reader.GetStringOrNull(PaymentTermsImportAction.Identifier);
                    externalPaymentTerm.DisplayName = reader.GetStringOrNull(PaymentTermsImportAction.DisplayName);
                    externalPaymentTerm.CashDiscountDays = reader.GetIntOrNull(PaymentTermsImportAction.CashDiscountDays);
                    externalPaymentTerm.CashDiscountPercent = reader.GetDecimalOrNull(PaymentTermsImportAction.CashDiscountPercent);
                    externalPaymentTerm.PaymentDueDays = reader.GetIntOrNull(PaymentTermsImportAction.PaymentDueDays);
                    externalPaymentTerm.IsRunningMonth = reader.GetBooleanOrDefault(PaymentTermsImportAction.IsRunningMonth);

                    // BC carries the due date (and, at line level, the discount
                    // date) as a DateFormula. Sapera has no formulas, so they are
                    // converted to their equivalent when representable.
                    if (!externalPaymentTerm.PaymentDueDays.HasValue)
                    {
                        // A direct PaymentDueDays value wins; the formula column is read only when
                        // that value is null.
                        var dueFormula = reader.GetStringOrNull(PaymentTermsImportAction.DueDateFormula);
                        if (dueFormula != null)
                        {
                            // An unrepresentable due formula aborts the read with a
                            // FormatException that shows the decoded formula, instead of importing
                            // the term without due days.
                            var resolved = BcDateFormula.PaymentTerm(dueFormula)
                                ?? throw new FormatException(
                                    $"Payment term {externalPaymentTerm.Identifier}: the due date formula '{BcDateFormula.Decode(dueFormula)}' " +
                                    "has no Sapera equivalent (days, or the running month plus days).");

                            // The running-month flag from the formula replaces the IsRunningMonth
                            // value read from its column above.
                            externalPaymentTerm.PaymentDueDays = resolved.days;
                            externalPaymentTerm.IsRunningMonth = resolved.isEndOfMonth;
                            // A null identifier is recorded as an empty string; such a row also
                            // fails the identifier check below.
                            _dueFromFormula.Add(externalPaymentTerm.Identifier ?? "");
                        }
                    }

                    if (!externalPaymentTerm.CashDiscountDays.HasValue)
                    {
                        var discountFormula = reader.GetStringOrNull(PaymentTermsImportAction.DiscountDateFormula);
                        if (discountFormula != null)
                        {
                            var resolved = BcDateFormula.PaymentTerm(discountFormula);
                            // Unlike the due formula, a discount formula that does not resolve, or
                            // resolves to end of month, is skipped without error and leaves
                            // CashDiscountDays null.
                            if (resolved.HasValue && !resolved.Value.isEndOfMonth)
                            {
                                externalPaymentTerm.CashDiscountDays = resolved.Value.days;
                                _discountFromFormula.Add(externalPaymentTerm.Identifier ?? "");
                            }
                        }
                    }

                    // Rows with a null or empty identifier return false to the retriever.
                    return !string.IsNullOrEmpty(externalPaymentTerm.Identifier);
                },
                out moreRows);

            sourceList = RemoveDuplicates(
                sourceList,
                allIdentifiersInSource);

            // ToDictionary throws ArgumentException if two remaining rows share a lower-cased
            // identifier, e.g. "N30" and "n30".
            return sourceList.ToDictionary(
                    x => GetSourceIdentifier(x),
                    sl => sl);
        }

        /// <summary>
        /// Ignores identifiersToFetch and loads every payment term; entries whose value is missing
        /// become null and are dropped by OfType.
        /// </summary>
        protected override IList<PaymentTerm> GetDestinationList(HashSet<string> identifiersToFetch)
        {
            return _paymentTermApiClient
                .GetPaymentTerms(new GetPaymentTermsRequest())
                .UnwrapValue()
                .Select(pt => pt.GetValueOrDefault())
                .OfType<PaymentTerm>()
                .ToList();
        }

        protected override string GetDestinationIdentifier(PaymentTerm dest)
        {
            // Lower-casing on both sides makes matching ignore case, e.g. a source "N30" pairs
            // with a destination "n30".
            return dest.Identifier.ToLower();
        }

        protected override string GetSourceIdentifier(ExternalPaymentTerm src)
        {
            return src.Identifier.ToLower();
        }

        protected override void GetModificationInfo(ExternalPaymentTerm source, PaymentTerm destination, BaseModificationInfo baseModificationInfo)
        {
            // Looked up with the identifier as read; since the sets ignore case, its casing does
            // not matter here.
            var dueFormula = _dueFromFormula.Contains(source.Identifier ?? "");
            var discountFormula = _discountFromFormula.Contains(source.Identifier ?? "");

            baseModificationInfo.AddModificationInfo(PaymentTermsImportAction.DisplayName, source.DisplayName, destination.DisplayName);

            // A formula-derived value can round-trip to a different literal (the
            // running month folds the day-of-month into the days), so such fields
            // are ignored for change detection — the term would otherwise be
            // re-updated on every run. The source keeps whichever term it carried.
            baseModificationInfo.AddModificationInfo(PaymentTermsImportAction.PaymentDueDays, source.PaymentDueDays, destination.PaymentDueDays, ignoreChangesDetection: dueFormula);
            baseModificationInfo.AddModificationInfo(PaymentTermsImportAction.IsRunningMonth, source.IsRunningMonth, destination.IsRunningMonth, ignoreChangesDetection: dueFormula);
            baseModificationInfo.AddModificationInfo(PaymentTermsImportAction.CashDiscountDays, source.CashDiscountDays, destination.CashDiscountDays, ignoreChangesDetection: discountFormula);
            baseModificationInfo.AddModificationInfo(PaymentTermsImportAction.CashDiscountPercent, source.CashDiscountPercent, destination.CashDiscountPercent, 0.1m);
        }

        /// <summary>
        /// For each new term: create it with identifier and name, read it back by the returned id,
        /// compare it with the source and update whatever differs. A failure at any step is
        /// recorded under the term's identifier, and the loop moves on to the next term.
        /// </summary>
        protected override Dictionary<string, OperationResult> PersistNew(IList<ExternalPaymentTerm> source)
        {
            var persistNewResult = new Dictionary<string, OperationResult>();

            foreach (var externalPaymentTerm in source)
            {
                var operationResult = new OperationResult();

                var createPaymentTermResponse = _paymentTermApiClient.CreatePaymentTerm(new CreatePaymentTermCommand
                {
                    Identifier = externalPaymentTerm.Identifier,
                    DisplayName = externalPaymentTerm.DisplayName,
                });

                if (createPaymentTermResponse.IsFailed)
                {
                    operationResult.Add(createPaymentTermResponse.Error);
                    persistNewResult.Add(externalPaymentTerm.Identifier, operationResult);
                    continue;
                }

                var getPaymentTermResponse = _paymentTermApiClient.GetPaymentTerm(new GetPaymentTermRequest
                {
                    Id = createPaymentTermResponse.UnwrapValue()
                });

                // The entry is added before the read-back, so later errors and the update result
                // attach to it.
                persistNewResult.Add(externalPaymentTerm.Identifier, new OperationResult());
                if (getPaymentTermResponse.IsFailed)
                {
                    persistNewResult[externalPaymentTerm.Identifier].Add(getPaymentTermResponse.Error);
                    continue;
                }

                var getPaymentTermResult = getPaymentTermResponse.UnwrapValue();
                // A non-success result code carries no error object, so a generic internal error
                // is recorded instead.
                if (getPaymentTermResult.ResultCode != GetResultCode.Success)
                {
                    persistNewResult[externalPaymentTerm.Identifier].Errors.Add(
                        new Core.Contract.Api.Response.Error(
                            Core.Contract.Api.Response.ErrorCode.InternalError,
                            "Access denied or internal error",
                            ""));
                    continue;
                }

                var createdPaymentTerm = getPaymentTermResult.GetValueOrDefault();
                var existingModificationInfo = _currentModificationInfos[externalPaymentTerm.Identifier];

                // The source is compared with the freshly created term. This marks the due,
                // running-month and discount fields that the create command left unset.
                // Formula-derived fields must count as changes here, so the term is taken out of the formula sets.
                _dueFromFormula.Remove(externalPaymentTerm.Identifier);
                _discountFromFormula.Remove(externalPaymentTerm.Identifier);
                GetModificationInfo(externalPaymentTerm, createdPaymentTerm, existingModificationInfo);

                // Only a term whose remaining fields differ from what was created gets a second
                // API call; its update errors are merged into the create result.
                if (existingModificationInfo.IsModified)
                {
                    var updateResult = PersistUpdated(existingModificationInfo, externalPaymentTerm, createdPaymentTerm);
                    MergeOperationResult(persistNewResult[externalPaymentTerm.Identifier], updateResult);
                }
            }

            return persistNewResult;
        }

        /// <summary>
        /// Sends a single model update in which only fields marked as modified carry an Optional
        /// value; all other fields stay null.
        /// </summary>
        protected override OperationResult PersistUpdated(BaseModificationInfo modificationModel, ExternalPaymentTerm source, PaymentTerm destination)
        {
            var operationResult = new OperationResult();
            var changes = new List<Core.Contract.Api.Commands.IModelUpdateContract<PaymentTerm>>
            {
                new ChangePaymentTermModelUpdate
                {
                    DisplayName = modificationModel.IsFieldModified(PaymentTermsImportAction.DisplayName)
                        ? Optional.New(source.DisplayName)
                        : null,
                    PaymentDueDays = modificationModel.IsFieldModified(PaymentTermsImportAction.PaymentDueDays)
                        ? Optional.New(source.PaymentDueDays.GetValueOrDefault())
                        : null,
                    IsRunningMonth = modificationModel.IsFieldModified(PaymentTermsImportAction.IsRunningMonth)
                        ? Optional.New(source.IsRunningMonth)
                        : null,
                    CashDiscountDays = modificationModel.IsFieldModified(PaymentTermsImportAction.CashDiscountDays)
                        ? Optional.New(source.CashDiscountDays)
                        : null,
                    CashDiscountPercent = modificationModel.IsFieldModified(PaymentTermsImportAction.CashDiscountPercent)
                        ? Optional.New(source.CashDiscountPercent)
                        : null,
                }
            };

            var updateResponse = _paymentTermApiClient.UpdatePaymentTerm(new UpdatePaymentTermCommand
            {
                EntityId = destination.Id,
                ModelUpdates = changes
            });

            if (updateResponse.IsFailed)
            {
                operationResult.Add(updateResponse.Error);
            }

            return operationResult;
        }

        protected override OperationResult Delete(PaymentTerm newEntity)
        {
            // Deletion of payment terms is not available through this import; any call throws.
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Column and parameter names for the payment term step, plus the entry point that builds the
    /// options and runs PaymentTermsImport.
    /// </summary>
    public class PaymentTermsImportAction
        : BaseImportAction
    {
        public static string Identifier = "Identifier";
        public static string DisplayName = "DisplayName";

        public static string CashDiscountDays = "CashDiscountDays";
        public static string CashDiscountPercent = "CashDiscountPercent";
        public static string IsRunningMonth = "IsRunningMonth";
        public static string PaymentDueDays = "PaymentDueDays";

        public static string DueDateFormula = "DueDateFormula";
        public static string DiscountDateFormula = "DiscountDateFormula";

        public override string ActionName { get; } = "Payment Terms";

        public PaymentTermsImportAction(ModelController modelController)
            : base(Identifier, modelController)
        {
        }

        public override string GetLocalizedActionName()
        {
            return Resource.ActionPaymentTerms;
        }

        protected override List<string> GetNonIdentifierColumns()
        {
            // The formula columns are read only as fallbacks when the direct day columns are null.
            return new string[] {
                    Identifier,
                    DisplayName,
                    CashDiscountDays,
                    CashDiscountPercent,
                    IsRunningMonth,
                    PaymentDueDays,
                    DueDateFormula,
                    DiscountDateFormula }
                .ToList();
        }

        public override List<Sync.BaseClasses.ParameterInfo> GetParameters()
        {
            // Returns a new list instead of extending base.GetParameters(), so only AllowCreate
            // and AllowUpdate are offered, both true by default.
            return new List<Sync.BaseClasses.ParameterInfo>
            {
                new Sync.BaseClasses.ParameterInfo
                {
                    ParameterName = "AllowCreate",
                    ParameterValue = "true"
                },
                new Sync.BaseClasses.ParameterInfo
                {
                    ParameterName = "AllowUpdate",
                    ParameterValue = "true"
                },
            };
        }

        protected override void ProcessInternal(CancellationToken cancellationToken)
        {
            base.ProcessInternal(cancellationToken);

            var stepSettings = Model.Settings.ActiveStepSettings;
            // The step's Query setting becomes the options' Query.
            var connectionStringName = stepSettings.Query;

            var options = new BaseOleDbImportOptions
            {
                Query = connectionStringName
            };

            var paymentTermImportable = new PaymentTermsImport(_modelController, options);

            // Applied to the same options object passed to the constructor, and before Process
            // runs.
            UpdateOptionsFromParameters(stepSettings, options);

            paymentTermImportable.Process();
        }
    }
}
