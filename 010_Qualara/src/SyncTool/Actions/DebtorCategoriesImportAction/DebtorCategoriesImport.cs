/*
 * Imports debtor categories from an OLE DB source into the debtor category API, matching source
 * rows to existing categories by system name. Init selects and checks the organizational unit,
 * then loads price types, payment terms, currencies and non-deleted financial accounts once.
 * GetModificationInfo uses those tables to turn source codes and account numbers into destination
 * ids. GetSourceList and GetDestinationList supply the two sides, GetModificationInfo records
 * per-field differences and resolved ids in a DebtorCategoriesModifications model, and
 * PersistUpdated turns that model into model updates. New categories are created with only their
 * names and unit, read back, and then brought in line through the same diff and update path.
 */
namespace Qualara.SyncTool.Actions.DebtorCategoriesImportAction;

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Common;
using Qualara.Accounting.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Extensions;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.SyncTool.DataProviders;
using Qualara.SyncTool.Properties;
using Qualara.SyncTool.Sync.BaseClasses;
using Qualara.SyncTool.Sync.Extensions;
using NLog;

public class DebtorCategoriesImport
    : BaseEntityImportV2<ExternalDebtorCategory, DebtorCategory, DebtorCategoriesModifications,
            BaseOleDbImportOptions>
{
    /// <summary>
    /// API clients resolved in the constructor; Init uses them to load the lookup tables, and the
    /// fetch and persist steps use the debtor category client.
    /// </summary>
    private readonly ICurrencyApiServiceClient _currencyApiServiceClient;

    private readonly IDebtorCategoryApiServiceClient _debtorCategoryApiServiceClient;

    private readonly IFinancialAccountApiServiceClient _financialAccountApiServiceClient;

    private readonly IPaymentTermApiServiceClient _paymentTermApiServiceClient;

    private readonly ISalesPriceTypeApiServiceClient _priceTypeApiServiceClient;

    /// <summary>
    /// Non-deleted financial accounts keyed by account number. This field and the three lookups
    /// below stay unset until Init runs, so GetModificationInfo and PersistNew rely on Init having
    /// been called first.
    /// </summary>
    private Dictionary<int, FinancialAccount> _accounts = null!;
    private IList<Currency> _currencies = null!;
    /// <summary>
    /// Kept as a lazy sequence: the Select from Init runs again over the fetched list each time
    /// GetModificationInfo searches it.
    /// </summary>
    private IEnumerable<PaymentTerm> _paymentTerms = null!;
    private IList<SalesPriceType> _priceTypes = null!;

    /// <summary>
    /// Each entry holds a source column name, a getter for the destination's current account id
    /// under that column, and a setter that puts a new id into a ChangeDebtorCategoryModelUpdate.
    /// GetSourceList reads the columns by name, GetModificationInfo compares through the getter,
    /// and PersistUpdated applies through the setter. A new sales-type account column therefore
    /// needs only one entry here.
    /// </summary>
    private static readonly (string,
        Func<DebtorCategory, int?> diffValueFunc,
        Action<ChangeDebtorCategoryModelUpdate, Optional<int?>> updateAssignment)[]
        SalesAccountColumns =
        [
            (DebtorCategoriesImportAction.SalesAccountNumber, it => it.SalesAccountId,
                (update, id) => update.SalesAccountId = id),
            (DebtorCategoriesImportAction.SalesAccountWithoutVatNumber, it => it.SalesAccountWithoutVatId,
                (update, id) => update.SalesAccountWithoutVatId = id),
            (DebtorCategoriesImportAction.DiscountAccountNumber, it => it.DiscountAccountId,
                (update, id) => update.DiscountAccountId = id),
            (DebtorCategoriesImportAction.DiscountAccountWithoutVatNumber, it => it.DiscountAccountWithoutVatId,
                (update, id) => update.DiscountAccountWithoutVatId = id),
            (DebtorCategoriesImportAction.ServiceSalesAccountNumber, it => it.ServiceSalesAccountId,
                (update, id) => update.ServiceSalesAccountId = id),
            (DebtorCategoriesImportAction.ServiceSalesAccountWithoutVatNumber,
                it => it.ServiceSalesAccountWithoutVatId,
                (update, id) => update.ServiceSalesAccountWithoutVatId = id)
        ];

    public DebtorCategoriesImport(ModelController modelController, BaseOleDbImportOptions importOptions)
        : base(modelController, importOptions)
    {
        // Clients come from the application container, not from the constructor parameters, so
        // they must be registered there before an import is built.
        _debtorCategoryApiServiceClient = AppContainer.Resolve<IDebtorCategoryApiServiceClient>();
        _currencyApiServiceClient = AppContainer.Resolve<ICurrencyApiServiceClient>();
        _financialAccountApiServiceClient = AppContainer.Resolve<IFinancialAccountApiServiceClient>();
        _priceTypeApiServiceClient = AppContainer.Resolve<ISalesPriceTypeApiServiceClient>();
        _paymentTermApiServiceClient = AppContainer.Resolve<IPaymentTermApiServiceClient>();
    }

    /// <summary>
    /// Optional. When set, Init switches the import to this unit and refuses to run unless the unit
    /// is among those that define debtor categories.
    /// </summary>
    public string OrganizationalUnit { get; set; }

    protected override void Init()
    {
        base.Init();

        if (!string.IsNullOrWhiteSpace(OrganizationalUnit))
        {
            // This call comes before the check below, which compares OrganizationalUnitId against
            // the units returned by the defined-levels request.
            UseOrganizationalUnit(OrganizationalUnit);

            var getDefinedLevelsReq = new GetDebtorCategoryDefinedLevelsRequest();
            var definedLevels = _debtorCategoryApiServiceClient.GetDebtorCategoryDefinedLevels(getDefinedLevelsReq)
                .UnwrapValue();

            if (!definedLevels.OrganizationalUnitIds.Contains(OrganizationalUnitId))
            {
                // Stops the whole import with ArgumentException before any lookup table is loaded
                // or any row is read.
                throw new ArgumentException(
                    string.Format(Resource.ErrDebtorCategoriesNotOwnFormat, OrganizationalUnitDisplayName));
            }

            Model.Information =
                string.Format(Resource.StatusDebtorCategoriesForUnitFormat, OrganizationalUnitDisplayName);
        }

        // Only enabled price types are loaded, so a source row naming a disabled price type finds
        // no match in GetModificationInfo.
        _priceTypes = _priceTypeApiServiceClient.GetSalesPriceTypes(new GetSalesPriceTypesRequest
        {
            IncludeDisabled = Optional.New(false)
        }).UnwrapValue();

        _paymentTerms = _paymentTermApiServiceClient.GetPaymentTerms(new GetPaymentTermsRequest())
            .UnwrapValue()
            .Select(pt => pt.UnwrapValue());

        _currencies = _currencyApiServiceClient.GetCurrencies(new GetCurrenciesRequest()).UnwrapValues().ToList();
        // The pattern `is { IsDeleted: false }` drops both deleted accounts and null values. Two
        // non-deleted accounts with the same number make ToDictionary throw ArgumentException,
        // which stops Init.
        _accounts = _financialAccountApiServiceClient
            .GetFinancialAccounts(new GetFinancialAccountsRequest())
            .UnwrapValue()
            .ToList(fa => fa.GetValueOrDefault())
            .Where(fa => fa is { IsDeleted: false })
            .ToDictionary(fa => fa.Number, fa => fa);
    }

    protected override Dictionary<string, ExternalDebtorCategory> GetSourceList(out bool moreRows,
        HashSet<string> allIdentifiersInSource)
    {
        moreRows = false;

        // Each row is read into an ExternalDebtorCategory by column name. The lambda's result
        // reports whether the row has a system name, the only key used to match categories.
        var sourceList = _oleDbDataRetriever.Process(new ProcessRecord<ExternalDebtorCategory>((reader, externalDebtorGroup) =>
        {
            externalDebtorGroup.SystemName = reader.GetStringOrNull(nameof(ExternalDebtorCategory.SystemName));
            externalDebtorGroup.DisplayName = reader.GetStringOrNull(nameof(ExternalDebtorCategory.DisplayName));
            externalDebtorGroup.AccountNumber = reader.GetIntOrNull(nameof(ExternalDebtorCategory.AccountNumber));
            externalDebtorGroup.ReminderFeeAccountNumber =
                reader.GetIntOrNull(nameof(ExternalDebtorCategory.ReminderFeeAccountNumber));

            // Sales account numbers are stored per column name, so GetModificationInfo and
            // PersistUpdated can walk the same SalesAccountColumns table.
            foreach (var column in SalesAccountColumns)
            {
                var inputAccountColumn = column.Item1;
                externalDebtorGroup.SalesAccountNumbers[inputAccountColumn] =
                    reader.GetIntOrNull(inputAccountColumn);
            }

            externalDebtorGroup.CreditLimit = reader.GetDecimalOrNull(nameof(ExternalDebtorCategory.CreditLimit))!;
            externalDebtorGroup.CurrencyCode = reader.GetStringOrNull(nameof(ExternalDebtorCategory.CurrencyCode));
            externalDebtorGroup.DefaultPriceType =
                reader.GetStringOrNull(nameof(ExternalDebtorCategory.DefaultPriceType));
            externalDebtorGroup.PaymentTerms = reader.GetStringOrNull(nameof(ExternalDebtorCategory.PaymentTerms));
            externalDebtorGroup.ExemptVat =
                reader.GetBooleanOrDefault(nameof(ExternalDebtorCategory.ExemptVat));
            externalDebtorGroup.SupportEan = reader.GetBooleanOrDefault(nameof(ExternalDebtorCategory.SupportEan));
            // SupportEmail, SupportInvoicingByEmail and SupportPrint pass true as the default,
            // while the other flags use the method's own default.
            externalDebtorGroup.SupportEmail =
                reader.GetBooleanOrDefault(nameof(ExternalDebtorCategory.SupportEmail), true);
            externalDebtorGroup.SupportInvoicingByEmail =
                reader.GetBooleanOrDefault(nameof(ExternalDebtorCategory.SupportInvoicingByEmail), true);
            externalDebtorGroup.SupportPrint =
                reader.GetBooleanOrDefault(nameof(ExternalDebtorCategory.SupportPrint), true);
            externalDebtorGroup.IsCustomerReferenceRequired =
                reader.GetBooleanOrDefault(nameof(ExternalDebtorCategory.IsCustomerReferenceRequired));
            externalDebtorGroup.IsContactPersonRequired =
                reader.GetBooleanOrDefault(nameof(ExternalDebtorCategory.IsContactPersonRequired));
            externalDebtorGroup.IsRequestorRequired =
                reader.GetBooleanOrDefault(nameof(ExternalDebtorCategory.IsRequestorRequired));
            externalDebtorGroup.SuppressReminder =
                reader.GetBooleanOrDefault(nameof(ExternalDebtorCategory.SuppressReminder));

            return !string.IsNullOrEmpty(externalDebtorGroup.SystemName);
        }), out moreRows);

        // RemoveDuplicates runs before the dictionary is built. ToDictionary uses the default
        // case-sensitive string comparer and throws ArgumentException if two rows still share a
        // system name.
        sourceList = RemoveDuplicates(sourceList, allIdentifiersInSource);

        return sourceList.ToDictionary(GetSourceIdentifier, sl => sl);
    }

    protected override IList<DebtorCategory> GetDestinationList(HashSet<string> identifiersToFetch)
    {
        // Fetches every debtor category of OrganizationalUnitId in one call.
        var debtorCategories = _debtorCategoryApiServiceClient.GetDebtorCategoriesByOrganizationalUnit(
            new GetDebtorCategoriesByOrganizationalUnitRequest
                { OrganizationalUnitId = Optional.New(OrganizationalUnitId) }).UnwrapValue();
        return debtorCategories.ToList();
    }

    protected override string GetDestinationIdentifier(DebtorCategory dest)
    {
        // Both sides are keyed by system name, so a changed system name in the source shows up as
        // a new category rather than as an update.
        return dest.SystemName;
    }

    protected override string GetSourceIdentifier(ExternalDebtorCategory src)
    {
        return src.SystemName;
    }

    protected override void GetModificationInfo(ExternalDebtorCategory source, DebtorCategory destination,
        DebtorCategoriesModifications modificationModel)
    {
        // Codes are resolved case-insensitively against the tables from Init. SingleOrDefault
        // throws InvalidOperationException if two currencies or two price types match the same
        // code, while payment terms use FirstOrDefault and take the first match. A missing or
        // unknown code gives null.
        var sourceCurrency = _currencies.SingleOrDefault(cur =>
            cur.SystemName.Equals(source.CurrencyCode
                , StringComparison.InvariantCultureIgnoreCase));
        var sourcePriceType = _priceTypes.SingleOrDefault(pt => pt.SystemName.Equals(source.DefaultPriceType
            , StringComparison.InvariantCultureIgnoreCase));
        var sourcePaymentTerm = _paymentTerms.FirstOrDefault(pt => pt.Identifier.Equals(source.PaymentTerms
            , StringComparison.InvariantCultureIgnoreCase));
        // Because _accounts is keyed by account number, at most one account can match, so
        // SingleOrDefault cannot throw here. A null source number matches nothing.
        var sourceAccount = _accounts.Values.SingleOrDefault(fa => fa.Number == source.AccountNumber);
        var sourceReminderFeeAccount = _accounts.Values.SingleOrDefault(fa => fa.Number == source.ReminderFeeAccountNumber);

        // Plain fields are compared as source and destination values. Codes and account numbers
        // are compared as resolved ids, so "eur" and "EUR" resolve to the same currency id.
        modificationModel.AddModificationInfo(nameof(ExternalDebtorCategory.DisplayName), source.DisplayName,
            destination.DisplayName);
        modificationModel.AddModificationInfo(nameof(ExternalDebtorCategory.PaymentTerms), source.PaymentTerms,
            destination.PaymentTerm?.Identifier);
        modificationModel.AddModificationInfo(nameof(ExternalDebtorCategory.CreditLimit), source.CreditLimit,
            destination.CreditLimit);
        modificationModel.AddModificationInfo(nameof(ExternalDebtorCategory.CurrencyCode), sourceCurrency?.Id,
            destination.CurrencyId, 0.0m);
        modificationModel.AddModificationInfo(nameof(ExternalDebtorCategory.DefaultPriceType), sourcePriceType?.Id,
            destination.DefaultSalesPriceTypeId, 0.0m);
        modificationModel.AddModificationInfo(nameof(ExternalDebtorCategory.ExemptVat), source.ExemptVat, destination.ExemptVat);
        modificationModel.AddModificationInfo(nameof(ExternalDebtorCategory.SupportEan), source.SupportEan, destination.SupportEan);
        modificationModel.AddModificationInfo(nameof(ExternalDebtorCategory.SupportEmail), source.SupportEmail, destination.SupportEmail);
        modificationModel.AddModificationInfo(nameof(ExternalDebtorCategory.SupportInvoicingByEmail),
            source.SupportInvoicingByEmail, destination.SupportInvoiceByEmail);
        modificationModel.AddModificationInfo(nameof(ExternalDebtorCategory.SupportPrint), source.SupportPrint,
            destination.SupportPrint);
        modificationModel.AddModificationInfo(nameof(ExternalDebtorCategory.IsCustomerReferenceRequired),
            source.IsCustomerReferenceRequired, destination.IsCustomerReferenceRequired);
        modificationModel.AddModificationInfo(nameof(ExternalDebtorCategory.IsContactPersonRequired),
            source.IsContactPersonRequired, destination.IsContactPersonRequired);
        modificationModel.AddModificationInfo(nameof(ExternalDebtorCategory.IsRequestorRequired),
            source.IsRequestorRequired, destination.IsRequestorRequired);
        modificationModel.AddModificationInfo(nameof(ExternalDebtorCategory.SuppressReminder),
            source.SuppressReminder, destination.SuppressReminders);
        modificationModel.AddModificationInfo(nameof(ExternalDebtorCategory.AccountNumber), sourceAccount?.Id,
            destination.FinancialAccountId, 0.0m);
        modificationModel.AddModificationInfo(nameof(ExternalDebtorCategory.ReminderFeeAccountNumber),
            sourceReminderFeeAccount?.Id, destination.ReminderFeeAccountId, 0.0m);

        foreach (var (inputAccountColumn, diffValueFunc, updateAssignment) in SalesAccountColumns)
        {
            // Columns that the data source mapping does not tie to the source are skipped,
            // including when no mapping is known at all, so an unmapped column never touches the
            // destination's account.
            if (modificationModel.GetKnownDataSourceMapping(inputAccountColumn)?.IsMappedToSource() != true)
            {
                continue;
            }

            // accountAlreadyExists holds the account number from the source cell, or null when
            // that cell is empty.
            var accountAlreadyExists = source.SalesAccountNumbers.GetValueOrDefault(inputAccountColumn);
            var sourceAccount2 = accountAlreadyExists is null
                ? null
                : _accounts.Values.SingleOrDefault(fa => fa.Number == accountAlreadyExists.Value);

            // A number with no matching non-deleted account only adds a warning under the
            // category's system name. No change is recorded, so the destination keeps its current
            // account. For example, number 4100 absent from _accounts leaves the old sales account
            // in place.
            if (accountAlreadyExists != null && sourceAccount2 == null)
            {
                modificationModel.AddWarning(source.SystemName,
                    $"{inputAccountColumn}: konto {accountAlreadyExists} findes ikke i Misavia");
            }
            else if (modificationModel.AddModificationInfo(inputAccountColumn, sourceAccount2?.Id,
                         diffValueFunc.Invoke(destination), 0.0m))
            {
                modificationModel.NewSalesAccountIds[inputAccountColumn] = sourceAccount2?.Id;
            }
        }

        // New ids are set only when the field differs and the lookup succeeded. PersistUpdated
        // reads these properties for every field marked modified.
        if (modificationModel.IsFieldModified(nameof(ExternalDebtorCategory.CurrencyCode)) && sourceCurrency != null)
        {
            modificationModel.NewCurrencyId = sourceCurrency.Id;
        }

        if (modificationModel.IsFieldModified(nameof(ExternalDebtorCategory.DefaultPriceType)) && sourcePriceType != null)
        {
            modificationModel.NewPriceTypeId = sourcePriceType.Id;
        }
        if (modificationModel.IsFieldModified(nameof(ExternalDebtorCategory.PaymentTerms)) && sourcePaymentTerm != null)
        {
            modificationModel.NewPaymentTermId = sourcePaymentTerm.Id;
        }
        if (modificationModel.IsFieldModified(nameof(ExternalDebtorCategory.AccountNumber))
            && source.AccountNumber.HasValue && sourceAccount != null)
        {
            modificationModel.NewAccountNumberId = sourceAccount.Id;
        }
        if (modificationModel.IsFieldModified(nameof(ExternalDebtorCategory.ReminderFeeAccountNumber))
            && source.ReminderFeeAccountNumber.HasValue && sourceReminderFeeAccount != null)
        {
            modificationModel.NewReminderFeeAccountNumberId = sourceReminderFeeAccount.Id;
        }
    }

    protected override Dictionary<string, OperationResult> PersistNew(IList<ExternalDebtorCategory> source)
    {
        var results = new Dictionary<string, OperationResult>();

        foreach (var entry in source)
        {
            var result = new OperationResult();
            // The result is registered before any call, so every entry gets one even when creation
            // fails. Dictionary.Add throws if two entries share a system name.
            results.Add(entry.SystemName, result);

            var modelUpdates = new List<IModelUpdateContract<DebtorCategory>>();
            // The create command carries only the names and the unit, with an empty update list.
            // Every other field is applied afterwards through PersistUpdated.
            var command = new CreateDebtorCategoryCommand
            {
                SystemName = entry.SystemName,
                DisplayName = entry.DisplayName,
                ModelUpdates = modelUpdates,
                OrganizationalUnitId = OrganizationalUnitId
            };
            var createResult = _debtorCategoryApiServiceClient.CreateDebtorCategory(command);

            if (createResult.IsFailed)
            {
                result.Add(createResult.Error);
                continue;
            }

            // The created category is read back by the id that the create call returned, so
            // GetModificationInfo can compare the source against what the server stored.
            var getRequest = new GetDebtorCategoryRequest { Id = createResult.UnwrapValue() };
            var getResponse = _debtorCategoryApiServiceClient.GetDebtorCategory(getRequest);

            if (getResponse.IsFailed)
            {
                result.Add(getResponse.Error);
                continue;
            }

            // A result code other than Success is recorded as an access-denied error and
            // processing of this entry stops. The created category then keeps only its names.
            if (getResponse.UnwrapValue().ResultCode != GetResultCode.Success)
            {
                result.Errors.Add(new Error(ErrorCode.AccessDenied, "Access denied or internal error", ""));
                continue;
            }

            var createdEntity = getResponse.UnwrapValue().GetValueOrDefault();
            var modificationModel = _currentModificationInfos[entry.SystemName];
            // Fills the entry's modification model against the fresh entity, so fields whose
            // stored values already match the source are not sent again.
            GetModificationInfo(entry, createdEntity, modificationModel);

            if (modificationModel.IsModified)
            {
                var updateResult = PersistUpdated(modificationModel, entry, createdEntity);
                // Update errors are merged into the entry's create result, so one result per
                // system name covers both steps.
                MergeOperationResult(results[entry.SystemName], updateResult);
            }
        }

        return results;
    }

    protected override OperationResult PersistUpdated(DebtorCategoriesModifications modificationModel,
        ExternalDebtorCategory source, DebtorCategory destination)
    {
        var operationResult = new OperationResult();
        // Fields not marked modified stay null, so only changed values travel in this first
        // update. Id fields take the values that GetModificationInfo resolved, so it must have run
        // on the same modification model before this method.
        var modelUpdates = new List<IModelUpdateContract<DebtorCategory>>
        {
            new ChangeDebtorCategoryModelUpdate
            {
                CreditLimit = modificationModel.IsFieldModified(nameof(ExternalDebtorCategory.CreditLimit))
                    ? Optional.New(source.CreditLimit)
                    : null,
                DisplayName = modificationModel.IsFieldModified(nameof(ExternalDebtorCategory.DisplayName))
                    ? Optional.New(source.DisplayName)
                    : null,
                CurrencyId = modificationModel.IsFieldModified(nameof(ExternalDebtorCategory.CurrencyCode))
                    ? Optional.New(modificationModel.NewCurrencyId)
                    : null,
                ReminderFeeAccountId = modificationModel.IsFieldModified(nameof(ExternalDebtorCategory.ReminderFeeAccountNumber))
                    ? Optional.New(modificationModel.NewReminderFeeAccountNumberId)
                    : null,
                FinancialAccountId = modificationModel.IsFieldModified(nameof(ExternalDebtorCategory.AccountNumber))
                    ? Optional.New(modificationModel.NewAccountNumberId)
                    : null,
                PaymentTermId = modificationModel.IsFieldModified(nameof(ExternalDebtorCategory.PaymentTerms))
                    ? Optional.New(modificationModel.NewPaymentTermId)
                    : null,
                DefaultSalesPriceTypeId = modificationModel.IsFieldModified(nameof(ExternalDebtorCategory.DefaultPriceType))
                    ? Optional.New(modificationModel.NewPriceTypeId)
                    : null,
                SupportEan = modificationModel.IsFieldModified(nameof(ExternalDebtorCategory.SupportEan))
                    ? Optional.New(source.SupportEan)
                    : null,
                SupportEmail = modificationModel.IsFieldModified(nameof(ExternalDebtorCategory.SupportEmail))
                    ? Optional.New(source.SupportEmail)
                    : null,
                SupportInvoiceByEmail =
                    modificationModel.IsFieldModified(nameof(ExternalDebtorCategory.SupportInvoicingByEmail))
                        ? Optional.New(source.SupportInvoicingByEmail)
                        : null,
                SupportPrint = modificationModel.IsFieldModified(nameof(ExternalDebtorCategory.SupportPrint))
                    ? Optional.New(source.SupportPrint)
                    : null,
                IsCustomerReferenceRequired =
                    modificationModel.IsFieldModified(nameof(ExternalDebtorCategory.IsCustomerReferenceRequired))
                        ? Optional.New(source.IsCustomerReferenceRequired)
                        : null,
                IsContactPersonRequired =
                    modificationModel.IsFieldModified(nameof(ExternalDebtorCategory.IsContactPersonRequired))
                        ? Optional.New(source.IsContactPersonRequired)
                        : null,
                IsRequestorRequired = modificationModel.IsFieldModified(nameof(ExternalDebtorCategory.IsRequestorRequired))
                    ? Optional.New(source.IsRequestorRequired)
                    : null,
                SuppressReminders = modificationModel.IsFieldModified(nameof(ExternalDebtorCategory.SuppressReminder))
                    ? Optional.New(source.SuppressReminder)
                    : null,
            }
        };

        // Sales and discount accounts go into a second ChangeDebtorCategoryModelUpdate. It is
        // built only when GetModificationInfo stored at least one new id, and each stored entry,
        // null included, is applied through its column's setter.
        if (modificationModel.NewSalesAccountIds.Count > 0)
        {
            var salesAccUpdate = new ChangeDebtorCategoryModelUpdate();

            foreach (var (inputAccountColumn, _, updateAssignment) in SalesAccountColumns)
            {
                if (modificationModel.NewSalesAccountIds.TryGetValue(inputAccountColumn, out var newAccount))
                {
                    updateAssignment(salesAccUpdate, Optional.New(newAccount));
                }
            }

            modelUpdates.Add(salesAccUpdate);
        }

        // Call Update Logic
        var updateResp = _debtorCategoryApiServiceClient.UpdateDebtorCategory(new UpdateDebtorCategoryCommand
        {
            EntityId = destination.Id, ModelUpdates = modelUpdates, OrganizationalUnitId = OrganizationalUnitId
        });
        // Both updates are sent in one UpdateDebtorCategoryCommand for the destination id. A
        // failed response is copied into the returned result.
        if (updateResp.IsFailed)
        {
            operationResult.Add(updateResp.Error);
        }

        return operationResult;
    }

    protected override OperationResult Delete(DebtorCategory newEntity)
    {
        throw new NotImplementedException();
    }
}
