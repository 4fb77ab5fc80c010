/*
 * Synchronizes creditor categories from rows of an OLE DB query into the current organizational
 * unit through the creditor category API. Init caches payment terms, currencies, financial
 * accounts and VAT types once, and the compare and update steps resolve codes and account numbers
 * to ids against those caches. Source rows and existing categories are paired by SystemName.
 * GetModificationInfo records which fields differ and the ids to write, and PersistUpdated sends
 * only those fields. New categories are created bare, read back and then completed through the
 * same compare-and-update path.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Qualara.Accounting.Web.ServiceClients;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.App;
using Qualara.SyncTool.Actions.DebtorCategoriesImportAction;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.DataProviders;
using Qualara.SyncTool.Sync.BaseClasses;
using Qualara.SyncTool.Sync.Extensions;
using static Qualara.Core.Contract.Api.Optional;

namespace Qualara.SyncTool.Actions.CreditorCategoriesImportAction
{
    /// <summary>
    /// Source rows are ExternalCreditorCategory records and destinations are CreditorCategory
    /// entities, while CreditorCategoriesModifications carries the differences for one record.
    /// </summary>
    public class CreditorCategoriesImport : BaseEntityImportV2<ExternalCreditorCategory, CreditorCategory, CreditorCategoriesModifications, CreditorCategoriesImportOptions>
    {
        #region Fields

        private readonly ICreditorCategoryApiServiceClient _creditorCategoryApiServiceClient;
        private readonly ICurrencyApiServiceClient _currencyApiServiceClient;
        private readonly IFinancialAccountApiServiceClient _financialAccountApiServiceClient;
        private readonly IPaymentTermApiServiceClient _paymentTermApiServiceClient;
        private readonly IVatTypeApiServiceClient _vatTypeApiServiceClient;
        /// <summary>
        /// Lookup caches filled by Init and read by GetModificationInfo; they stay null until Init
        /// has run. Accounts are keyed by account id.
        /// </summary>
        private Dictionary<int, FinancialAccount> _accounts;
        private IList<Currency> _currencies;
        private IEnumerable<PaymentTerm> _paymentTerms;
        private IEnumerable<VatType> _vatTypes;

        #endregion

        #region Constructors 
 
        public CreditorCategoriesImport(ModelController modelController, CreditorCategoriesImportOptions importOptions) : base(modelController, importOptions)
        {
            _creditorCategoryApiServiceClient = AppContainer.Resolve<ICreditorCategoryApiServiceClient>();
            _currencyApiServiceClient = AppContainer.Resolve<ICurrencyApiServiceClient>();
            _financialAccountApiServiceClient = AppContainer.Resolve<IFinancialAccountApiServiceClient>();
            _paymentTermApiServiceClient = AppContainer.Resolve<IPaymentTermApiServiceClient>();
            _vatTypeApiServiceClient = AppContainer.Resolve<IVatTypeApiServiceClient>();
        }

        #endregion

        protected override void Init()
        {
            base.Init();
            // The response is unwrapped here, but the Select is lazy, so each element is unwrapped
            // again every time _paymentTerms is enumerated.
            _paymentTerms = _paymentTermApiServiceClient.GetPaymentTerms(new GetPaymentTermsRequest()).UnwrapValue().Select(pt => pt.UnwrapValue());
            _currencies = _currencyApiServiceClient.GetCurrencies(new GetCurrenciesRequest()).UnwrapValues().ToList();
            // An entry whose value unwraps to nothing is kept with a null account, which is why
            // the lookups below use fa.Value?.Number.
            _accounts = _financialAccountApiServiceClient.GetFinancialAccounts(new GetFinancialAccountsRequest()).UnwrapValue().ToDictionary(fa => fa.Key, fa => fa.GetValueOrDefault());
            // VAT types are fetched for the current organizational unit only.
            _vatTypes = _vatTypeApiServiceClient.GetAllVatTypes(new GetAllVatTypesRequest { OrganizationalUnitId = New(OrganizationalUnitId) }).UnwrapValue();
        }

        /// <summary>
        /// Maps each reader row onto an ExternalCreditorCategory using the column names from
        /// CreditorCategoriesImportAction, then keys the rows by SystemName.
        /// </summary>
        protected override Dictionary<string, ExternalCreditorCategory> GetSourceList(out bool moreRows, HashSet<string> allIdentifiersInSource)
        {
            moreRows = false;
            var externalCreditorCategories = _oleDbDataRetriever.Process(new ProcessRecord<ExternalCreditorCategory>((IDataRecord reader, ExternalCreditorCategory externalCreditorGroup) =>
            {
                externalCreditorGroup.SystemName = reader.GetStringOrNull(CreditorCategoriesImportAction.SystemName);
                externalCreditorGroup.DisplayName = reader.GetStringOrNull(CreditorCategoriesImportAction.DisplayName);
                externalCreditorGroup.AccountNumber = reader.GetIntOrNull(CreditorCategoriesImportAction.AccountNumber);
                externalCreditorGroup.DiscountAccountNumber = reader.GetIntOrNull(CreditorCategoriesImportAction.DiscountAccountNumber);
                externalCreditorGroup.ExemptVat = reader.GetBooleanOrDefault(CreditorCategoriesImportAction.ExemptVat);
                externalCreditorGroup.PaymentTerms = reader.GetStringOrNull(CreditorCategoriesImportAction.PaymentTerms);
                externalCreditorGroup.CurrencyCode = reader.GetStringOrNull(CreditorCategoriesImportAction.CurrencyCode);
                externalCreditorGroup.DefaultVatType = reader.GetIntOrNull(CreditorCategoriesImportAction.DefaultVatType);
                // The callback returns false for a row with a null or empty SystemName, since such
                // a row has no key to match on.
                return !string.IsNullOrEmpty(externalCreditorGroup.SystemName);
            }), out moreRows).ToList();

            externalCreditorCategories = RemoveDuplicates(externalCreditorCategories, allIdentifiersInSource);

            // ToDictionary throws on a repeated SystemName, so this relies on duplicates having
            // been removed first.
            return externalCreditorCategories.ToDictionary(GetSourceIdentifier, sl => sl);
        }

        /// <summary>
        /// Loads every creditor category of the current organizational unit in one call.
        /// </summary>
        protected override IList<CreditorCategory> GetDestinationList(HashSet<string> identifiersToFetch)
        {
            return _creditorCategoryApiServiceClient.GetCreditorCategoriesByOrganizationalUnit(new GetCreditorCategoriesByOrganizationalUnitRequest { OrganizationalUnitId = New(OrganizationalUnitId) }).UnwrapValue().ToList();
        }

        /// <summary>
        /// Source and destination records are matched on SystemName.
        /// </summary>
        protected override string GetDestinationIdentifier(CreditorCategory dest)
        {
            return dest.SystemName;
        }

        protected override string GetSourceIdentifier(ExternalCreditorCategory src)
        {
            return src.SystemName;
        }

        /// <summary>
        /// Compares each tracked source field with the destination's current value, and only for
        /// fields that differ stores the resolved destination id to write. Example: source
        /// AccountNumber 4000 against a destination whose account id maps to number 3000 marks
        /// AccountNumber as modified. NewAccountId then becomes the id of the cached account
        /// numbered 4000, or null if no account has that number.
        /// </summary>
        protected override void GetModificationInfo(ExternalCreditorCategory source, CreditorCategory destination, CreditorCategoriesModifications modificationModel)
        {
            // Currency codes match ignoring case in the invariant culture, and SingleOrDefault
            // throws if two cached currencies share a code.
            var currency = _currencies.SingleOrDefault(cur => cur.SystemName.Equals(source.CurrencyCode, StringComparison.InvariantCultureIgnoreCase));
            var paymentTerm = _paymentTerms.FirstOrDefault(pt => pt.Identifier.Equals(source.PaymentTerms, StringComparison.InvariantCultureIgnoreCase));
            // account is the destination's current account, found by id and used for the
            // comparison; account2 below is the account matching the source number and supplies
            // the new id.
            FinancialAccount? account = null;
            if (destination.FinancialAccount != null)
            {
                _accounts.TryGetValue(destination.FinancialAccount.Id, out account);
            }

            var tupleAccount = _accounts.FirstOrDefault(fa => fa.Value?.Number == source.AccountNumber);
            var account2 = tupleAccount.Value;

            // The discount account is paired the same way: tupleAccount2 holds the match for the
            // source number, and discountAccount holds the destination's current one.
            var tupleAccount2 = _accounts.FirstOrDefault(fa => fa.Value?.Number == source.DiscountAccountNumber);
            FinancialAccount? discountAccount = null;
            if (destination.DiscountAccountId is int discountAccountId)
            {
                _accounts.TryGetValue(discountAccountId, out discountAccount);
            }

            // The numeric VAT type is compared with VatType.Code as an invariant-culture string,
            // so 21 is looked up as "21".
            var defaultVatTypeString = source.DefaultVatType?.ToString(System.Globalization.CultureInfo.InvariantCulture);
            var defaultVatType = _vatTypes.FirstOrDefault(vt => string.Equals(vt.Code, defaultVatTypeString, StringComparison.InvariantCultureIgnoreCase));

            // Each call records the source value against the destination value under the field's
            // column name. Account fields compare account numbers, not ids, and the currency
            // comparison maps the destination CurrencyId back to its SystemName.
            modificationModel.AddModificationInfo(CreditorCategoriesImportAction.DisplayName, source.DisplayName, destination.DisplayName);
            modificationModel.AddModificationInfo(CreditorCategoriesImportAction.PaymentTerms, source.PaymentTerms, destination.PaymentTerm?.Identifier);
            modificationModel.AddModificationInfo(CreditorCategoriesImportAction.AccountNumber, source.AccountNumber, account?.Number, 0.0m);
            modificationModel.AddModificationInfo(CreditorCategoriesImportAction.DiscountAccountNumber, source.DiscountAccountNumber, discountAccount?.Number, 0.0m);
            modificationModel.AddModificationInfo(CreditorCategoriesImportAction.ExemptVat, source.ExemptVat, destination.ExemptVat);
            modificationModel.AddModificationInfo(CreditorCategoriesImportAction.DefaultVatType, source.DefaultVatType, destination.DefaultVatType?.Code);
            modificationModel.AddModificationInfo(CreditorCategoriesImportAction.CurrencyCode, source.CurrencyCode, _currencies.FirstOrDefault(cur => cur.Id == destination.CurrencyId)?.SystemName);

            // If model has been modified we can now set new Id's
            if (modificationModel.IsFieldModified(CreditorCategoriesImportAction.PaymentTerms))
            {
                modificationModel.NewPaymentTermsId = paymentTerm?.Id;
            }

            if (modificationModel.IsFieldModified(CreditorCategoriesImportAction.AccountNumber))
            {
                modificationModel.NewAccountId = account2?.Id;
            }

            if (modificationModel.IsFieldModified(CreditorCategoriesImportAction.DiscountAccountNumber))
            {
                // Uses the matched account's id; when no account matches, this is null.
                modificationModel.NewDiscountAccountNumberId = tupleAccount2.Value?.Id;
            }

            if (modificationModel.IsFieldModified(CreditorCategoriesImportAction.DefaultVatType))
            {
                modificationModel.NewDefaultVatTypeId = defaultVatType?.Id;
            }

            if (modificationModel.IsFieldModified(CreditorCategoriesImportAction.CurrencyCode))
            {
                modificationModel.NewCurrencyId = currency?.Id;
            }
        }

        /// <summary>
        /// Creates each new category with just SystemName and DisplayName, reads it back, and
        /// passes it through GetModificationInfo and PersistUpdated so the update path sets the
        /// remaining fields. Results are keyed by SystemName.
        /// </summary>
        protected override Dictionary<string, OperationResult> PersistNew(IList<ExternalCreditorCategory> source)
        {
            var results = new Dictionary<string, OperationResult>();
            foreach (var external in source)
            {
                var operationResult = new OperationResult();
                // The entry is added before the create call, so a failure is reported under this
                // SystemName; Add throws if the same SystemName appears twice in source.
                results.Add(external.SystemName, operationResult);
                var modelUpdates = new List<IModelUpdateContract<CreditorCategory>>();
                // With an empty ModelUpdates list, the create carries no field values beyond those
                // set on the command itself.
                var createResult = _creditorCategoryApiServiceClient.CreateCreditorCategory(new CreateCreditorCategoryCommand
                {
                    SystemName = external.SystemName,
                    DisplayName = external.DisplayName,
                    ModelUpdates = modelUpdates,
                    OrganizationalUnitId = OrganizationalUnitId
                });
                if (createResult.IsFailed)
                {
                    operationResult.Add(createResult.Error);
                    continue;
                }

                // Reading the created entity back gives GetModificationInfo a destination with its
                // id and stored values to compare against.
                var databaseResult = _creditorCategoryApiServiceClient.GetCreditorCategory(new GetCreditorCategoryRequest { Id = createResult.UnwrapValue() });
                if (databaseResult.IsFailed)
                {
                    operationResult.Add(databaseResult.Error);
                }
                else if (databaseResult.UnwrapValue().ResultCode != GetResultCode.Success)
                {
                    operationResult.Errors.Add(new Qualara.Core.Contract.Api.Response.Error(Core.Contract.Api.Response.ErrorCode.AccessDenied, "Access denied or internal error", ""));
                }
                else
                {
                    var newDestination = databaseResult.UnwrapValue().GetValueOrDefault();
                    var modificationModel = new CreditorCategoriesModifications { ImportOptions = _importOptions };
                    GetModificationInfo(external, newDestination, modificationModel);
                    if (modificationModel.IsModified)
                    {
                        // Update with the right settings
                        var operationResult2 = PersistUpdated(modificationModel, external, newDestination);
                        // Errors from the update are merged into this record's entry, which is the
                        // same object as operationResult.
                        MergeOperationResult(results[external.SystemName], operationResult2);
                    }
                }
            }
            return results;
        }

        /// <summary>
        /// Builds one ChangeCreditorCategoryModelUpdate in which a property is set only when its
        /// field was marked modified; unchanged fields stay null.
        /// </summary>
        protected override OperationResult PersistUpdated(CreditorCategoriesModifications modificationModel, ExternalCreditorCategory source, CreditorCategory destination)
        {
            var operationResult = new OperationResult();

            var updateModelItems = new List<IModelUpdateContract<CreditorCategory>>
            {
                new ChangeCreditorCategoryModelUpdate
                {
                    // The display name comes straight from the source. The id fields use the ids
                    // resolved in GetModificationInfo and are wrapped with New even when the
                    // resolved id is null.
                    DisplayName = modificationModel.IsFieldModified(CreditorCategoriesImportAction.DisplayName) ? New(source.DisplayName) : null,
                    CurrencyId = modificationModel.IsFieldModified(CreditorCategoriesImportAction.CurrencyCode) ? New(modificationModel.NewCurrencyId) : null,
                    FinancialAccountId = modificationModel.IsFieldModified(CreditorCategoriesImportAction.AccountNumber) ? New(modificationModel.NewAccountId) : null,
                    DiscountAccountId = modificationModel.IsFieldModified(CreditorCategoriesImportAction.DiscountAccountNumber) ? New(modificationModel.NewDiscountAccountNumberId) : null,
                    DefaultVatTypeId = modificationModel.IsFieldModified(CreditorCategoriesImportAction.DefaultVatType) ? New(modificationModel.NewDefaultVatTypeId) : null,
                    PaymentTermId = modificationModel.IsFieldModified(CreditorCategoriesImportAction.PaymentTerms) ? New(modificationModel.NewPaymentTermsId) : null
                }
            };

            var updateResult = _creditorCategoryApiServiceClient.UpdateCreditorCategory(
                new UpdateCreditorCategoryCommand { EntityId = destination.Id, ModelUpdates = updateModelItems, OrganizationalUnitId = OrganizationalUnitId });
            // On success the returned result holds no errors.
            if (updateResult.IsFailed)
            {
                operationResult.Add(updateResult.Error);
            }

            return operationResult;
        }
    }
}
