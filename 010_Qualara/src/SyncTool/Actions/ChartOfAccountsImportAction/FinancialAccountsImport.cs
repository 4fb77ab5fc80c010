/*
 * Imports external chart-of-accounts rows into the financial accounts of one organizational unit
 * through the accounting service clients, with the base import class driving the matching and
 * persisting. Init loads a lookup from standard-account number to id. GetDestinationList fetches
 * the unit's existing accounts once and keeps them, and source rows and accounts are paired by
 * their account number as text. GetModificationInfo and GetNewValues record field differences and
 * resolved ids on a modification-info object, which PersistNew and PersistUpdated turn into a
 * single change update through GetModelUpdates. DeleteAllAccounts is a separate path that removes
 * every account of four account categories in the unit.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.App;
using Qualara.Core.Contract.Extensions;
using Qualara.Accounting.Web.ServiceClients;
using Qualara.SyncTool.Actions.ProductsImportAction;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Sync.BaseClasses;
using NLog;

using Optional = Qualara.Core.Contract.Api.Optional;

namespace Qualara.SyncTool.Actions.ChartOfAccountsImportAction
{
    /// <summary>
    /// The source type is ExternalAccount and the destination type is FinancialAccount. Vat types,
    /// the per-row modification infos and the API clients come from the base class.
    /// </summary>
    public class FinancialAccountsImport : BaseAccountsImport<FinancialAccount, AccountsImportOptions>
    {
        /// <summary>
        /// Filled on the first GetDestinationList call and never refreshed afterwards.
        /// GetModificationInfo also reads it to resolve closing accounts by number or by id.
        /// </summary>
        private List<FinancialAccount> _existingFinancialAccounts;
        private readonly IStandardAccountApiServiceClient _standardAccountApi;
        /// <summary>
        /// Null until Init runs, so ResolveStandardAccountId must not be called before Init.
        /// </summary>
        private Dictionary<int, int> _standardAccountIdByNumber; // StandardAccount.Number -> StandardAccount.Id

        public FinancialAccountsImport(ModelController modelController, AccountsImportOptions importOptions) : base(modelController, importOptions)
        {
            _standardAccountApi = ((IQualaraAppContainer)AppContainer).Resolve<IStandardAccountApiServiceClient>();
        }

        protected override void Init()
        {
            base.Init();
            // load the standard chart of accounts once so source rows can reference a StandardAccount
            // by its Number
            _standardAccountIdByNumber = _standardAccountApi.GetAllStandardAccounts(new GetAllStandardAccountsRequest())
                .UnwrapValue()
                .GroupBy(sa => sa.Number)
                .ToDictionary(grp => grp.Key, grp => grp.First().Id);
        }

        /// <summary>
        /// Resolves the StandardAccount.Id for a source row's standard-account number -
        /// null when the source value is empty or unknown.
        /// </summary>
        private int? ResolveStandardAccountId(int? standardAccountNumber, int sourceAccountNumber)
        {
            if (!standardAccountNumber.HasValue)
            {
                return null;
            }
            if (_standardAccountIdByNumber.TryGetValue(standardAccountNumber.Value, out var standardAccountId))
            {
                return standardAccountId;
            }
            // The row is still imported without the link. For example, a number absent from the
            // map logs this warning and yields null, so callers record no standard-account change.
            Logger.Warn($"Standard account number {standardAccountNumber} was not found in the standard chart of accounts - skipping standard-account link for account {sourceAccountNumber}.");
            return null;
        }

        protected override IList<FinancialAccount> GetDestinationList(HashSet<string> identifiersToFetch)
        {
            int ou = OrganizationalUnitId;
            // The lookup fetches every account of the unit and not just the requested numbers.
            // Accounts created later in the same run are not added to this cached list.
            if (_existingFinancialAccounts == null) _existingFinancialAccounts = _financialAccountApi.GetFinancialAccounts(new GetFinancialAccountsRequest { OrganizationalUnitId = Optional.New(ou) }).UnwrapValues().ToList();
            // The match is on the number's text, which is the same key that
            // GetDestinationIdentifier and GetSourceIdentifier produce.
            return _existingFinancialAccounts.Where(fa => identifiersToFetch.Contains(fa.Number.ToString())).ToList();
        }
        /// <summary>
        /// Both identifiers format the number the same way, so account 1010 on either side becomes
        /// "1010" and the two are paired.
        /// </summary>
        protected override string GetDestinationIdentifier(FinancialAccount dest) => dest.Number.ToString();
        protected override string GetSourceIdentifier(ExternalAccount src) => src.AccountNumber.ToString();

        protected override void GetModificationInfo(ExternalAccount source, FinancialAccount destination, FinancialAccountModificationInfo modificationInfo)
        {
            var accountKind = GetAccountKind(source.AccountKind);
            // The destination stores only a VAT type id, so the existing code is looked up here to
            // compare it with the source's VAT type text.
            var existingVatType = _existingVatTypes.SingleOrDefault(vt => vt.Id == destination.VatTypeId);
            // This depends on GetDestinationList having filled the cache. SingleOrDefault throws
            // if two cached accounts share the number.
            var existingClosingAccount = source.ClosingAccountNumber != null ? _existingFinancialAccounts.SingleOrDefault(efa => efa.Number == source.ClosingAccountNumber) : null;
            var currentClosingAccount = destination.ClosingAccountId != null ? _existingFinancialAccounts.SingleOrDefault(efa => efa.Id == destination.ClosingAccountId) : null;
           
            modificationInfo.AddModificationInfo("AccountKind", accountKind, destination.AccountKind);
            modificationInfo.AddModificationInfo("DisplayName", source.DisplayName, destination.DisplayName);
            modificationInfo.AddModificationInfo("Description", source.Description, destination.Description);
            modificationInfo.AddModificationInfo("VatType", source.VatType, existingVatType?.Code);
            // Both sides are cast to decimal? so the comparison uses one type. The current value
            // is the number of the account the destination's closing id points to.
            modificationInfo.AddModificationInfo("ClosingAccountNumber", (decimal?)source.ClosingAccountNumber, (decimal?)currentClosingAccount?.Number);
            modificationInfo.AddModificationInfo("ShowMovementsInDrafts", source.ShowMovementsInDrafts, destination.ShowMovementsInDrafts);
            modificationInfo.AddModificationInfo("IsEnabled", source.IsEnabled, destination.IsEnabled);
            modificationInfo.AddModificationInfo("IsEnabledForManualEntries", source.IsEnabledForManualEntries, destination.IsEnabledForManualEntries);
            modificationInfo.AddModificationInfo("SuppressVatIfContraAccount", source.SuppressVatIfContraAccount, destination.SuppressVatIfContraAccount);
            // A missing BookingMode in the source means the destination's mode is left out of the
            // comparison and is never changed.
            if (source.BookingMode != null)
            {
                modificationInfo.AddModificationInfo("BookingMode", ParseBookingMode(source.BookingMode), destination.BookingMode);
            }

            // The closing account id is carried forward only when the number differs. If the new
            // number matches no existing account, the id stays null and GetModelUpdates then sends
            // no closing-account change.
            if (modificationInfo.IsFieldModified("ClosingAccountNumber"))
            {
                modificationInfo.NewClosingAccountId = existingClosingAccount?.Id;
            }

            if (source.StandardAccountNumber != null)
            {
                var standardAccountId = ResolveStandardAccountId(source.StandardAccountNumber, source.AccountNumber);
                if (standardAccountId != null)
                {
                    modificationInfo.NewStandardAccountId = standardAccountId;
                    // The resolved standard-account id, not the source number, is compared with
                    // the destination's id, even though the field name says number.
                    modificationInfo.AddModificationInfo("StandardAccountNumber", (decimal?)standardAccountId, (decimal?)destination.StandardAccountId);
                }
            }
        }

        protected override void GetNewValues(ExternalAccount source, FinancialAccountModificationInfo baseModificationInfo)
        {
            // The base records its own new values first, and the fields below are added after
            // them.
            base.GetNewValues(source, baseModificationInfo);
            
            baseModificationInfo.AddNewInfo("AccountNumber", source.AccountNumber);
            baseModificationInfo.AddNewInfo("ClosingAccountNumber", source.ClosingAccountNumber);
            baseModificationInfo.AddNewInfo("DisplayName", source.DisplayName);
            baseModificationInfo.AddNewInfo("Description", source.Description);
            baseModificationInfo.AddNewInfo("ShowMovementsInDrafts", source.ShowMovementsInDrafts);
            baseModificationInfo.AddNewInfo("SuppressVatIfContraAccount", source.SuppressVatIfContraAccount);
            baseModificationInfo.AddNewInfo("BookingMode", source.BookingMode);
            baseModificationInfo.AddNewInfo("FromAccountNumber", source.FromAccountNumber);
            baseModificationInfo.AddNewInfo("ToAccountNumber", source.ToAccountNumber);
            baseModificationInfo.AddNewInfo("VatType", source.VatType);
            baseModificationInfo.AddNewInfo("AccountKind", source.AccountKind);
            // No null guard is needed here, because ResolveStandardAccountId returns null for a
            // missing number.
            var standardAccountId = ResolveStandardAccountId(source.StandardAccountNumber, source.AccountNumber);
            if (standardAccountId != null)
            {
                baseModificationInfo.NewStandardAccountId = standardAccountId;
                baseModificationInfo.AddNewInfo("StandardAccountNumber", standardAccountId);
            }
        }

        protected override Dictionary<string, OperationResult> PersistNew(IList<ExternalAccount> source)
        {
            var results = new Dictionary<string, OperationResult>();

            foreach (var externalAccount in source)
            {
                var result = new OperationResult();

                // If no info was recorded under this account number, currentModificationInfo is
                // null when it is passed on to GetModelUpdates.
                _currentModificationInfos.TryGetValue(externalAccount.AccountNumber.ToString(), out var currentModificationInfo);
                var modelUpdates = GetModelUpdates(externalAccount, currentModificationInfo);
                var financialAccountKind = GetAccountKind(externalAccount.AccountKind);
                // The account is created already enabled and open to manual entries. The other
                // fields travel as model updates built from the recorded modifications.
                var createFinancialCommand = _financialAccountApi.CreateFinancialAccount(new CreateFinancialAccountCommand()
                {
                    OrganizationalUnitId = Optional.New(OrganizationalUnitId),
                    Number = externalAccount.AccountNumber,
                    DisplayName = externalAccount.DisplayName,
                    Description = externalAccount.DisplayName,
                    IsEnabledForManualEntries = true,
                    IsEnabled = true,
                    AccountKind = financialAccountKind,
                    ModelUpdates = modelUpdates
                });

                // A failure that carries no error object adds nothing, so that row reports an
                // empty result.
                if (createFinancialCommand.IsFailed && createFinancialCommand.ErrorOrValue.Error != null)
                {
                    result.Add(createFinancialCommand.ErrorOrValue.Error);
                }

                // Results are keyed by the same number text used for matching. Two source rows
                // with the same number make Dictionary.Add throw.
                results.Add(externalAccount.AccountNumber.ToString(), result);
            }

            return results;
        }

        protected override OperationResult PersistUpdated(FinancialAccountModificationInfo modificationInfo, ExternalAccount source, FinancialAccount destination)
        {
            var result = new OperationResult();
            
            // A kind change goes through a separate account API call before the field update. If
            // the move fails, its error is collected and the update still runs.
            if (modificationInfo.IsFieldModified("AccountKind"))
            {
                var moveToKindCommand = _accountApi.MoveToAccountKind(new MoveToAccountKindCommand
                {
                    AccountId = destination.Id,
                    AccountKind = GetAccountKind(source.AccountKind)
                });
                if (moveToKindCommand.IsFailed)
                {
                    result.Add(moveToKindCommand.Error);
                }
            }
            
            var modelUpdates = GetModelUpdates(source, modificationInfo);
            
            var updateFinancialCommand = _financialAccountApi.UpdateFinancialAccount(new UpdateFinancialAccountCommand()
            {
                EntityId = destination.Id,
                ModelUpdates = modelUpdates
            });
            if (updateFinancialCommand.IsFailed && updateFinancialCommand.ErrorOrValue.Error != null)
            {
                result.Add(updateFinancialCommand.ErrorOrValue.Error);
            }

            var operationResult = updateFinancialCommand.UnwrapValue();
            // A call that succeeds can still report a non-success result code. That case is turned
            // into an internal error that carries the code's text.
            if (!operationResult.IsSuccess) result.Add(new Error(Core.Contract.Api.Response.ErrorCode.InternalError, "Update Financial account error", $"{operationResult.ResultCode}"));

            return result;
        }

        // Central place to add additional modification
        private List<IModelUpdateContract<FinancialAccount>> GetModelUpdates(ExternalAccount financialAccount, FinancialAccountModificationInfo financialAccountModificationInfo)
        {
            var modelUpdates = new List<IModelUpdateContract<FinancialAccount>>();

            // The VAT type is formatted with the invariant culture so its text doesn't depend on
            // the machine's locale. It is then matched case-insensitively against the existing VAT
            // type codes.
            var vatTypeString = financialAccount.VatType?.ToString(CultureInfo.InvariantCulture);
            var vatType = _existingVatTypes.SingleOrDefault(vt => string.Equals(vt.Code, vatTypeString, StringComparison.InvariantCultureIgnoreCase));

            // Each property stays null when its field was not recorded as modified, and a set
            // Optional carries the new value. Source flags that are null become false through
            // GetValueOrDefault.
            var changeFinancialAccount = new ChangeFinancialAccountModelUpdate
            {
                DisplayName = financialAccountModificationInfo.IsFieldModified("DisplayName") ? Optional.New(financialAccount.DisplayName) : null,
                Description = financialAccountModificationInfo.IsFieldModified("Description") ? Optional.New(financialAccount.Description) : null,
                VatTypeId = financialAccountModificationInfo.IsFieldModified("VatType") ? new Core.Contract.Api.Optional<int?> { Value = vatType?.Id } : null,
                ClosingAccountId = financialAccountModificationInfo.NewClosingAccountId != null ? Optional.New(financialAccountModificationInfo.NewClosingAccountId) : null,
                StandardAccountId = financialAccountModificationInfo.IsFieldModified("StandardAccountNumber") ? Optional.New(financialAccountModificationInfo.NewStandardAccountId) : null,
                ShowMovementsInDrafts = financialAccountModificationInfo.IsFieldModified("ShowMovementsInDrafts") ? Optional.New(financialAccount.ShowMovementsInDrafts.GetValueOrDefault()) : null,
                IsEnabled = financialAccountModificationInfo.IsFieldModified("IsEnabled") ? Optional.New(financialAccount.IsEnabled.GetValueOrDefault()) : null,
                IsEnabledForManualEntries = financialAccountModificationInfo.IsFieldModified("IsEnabledForManualEntries") ? Optional.New(financialAccount.IsEnabledForManualEntries.GetValueOrDefault()) : null,
                SuppressVatIfContraAccount = financialAccountModificationInfo.IsFieldModified("SuppressVatIfContraAccount") ? Optional.New(financialAccount.SuppressVatIfContraAccount.GetValueOrDefault()) : null,
                BookingMode = financialAccount.BookingMode != null && financialAccountModificationInfo.IsFieldModified("BookingMode") ? Optional.New(ParseBookingMode(financialAccount.BookingMode)) : null,
            };
            modelUpdates.Add(changeFinancialAccount);
            return modelUpdates;
        }

        // Accepts the BookingMode as its numeric value (1 = Allow, 2 = Disallow,
        // 3 = DisallowNonZeroBooking), as an enum name, or as a Danish text value.
        private static FinancialAccountBookingMode ParseBookingMode(string value)
        {
            // The input is trimmed first so that surrounding spaces don't defeat any of the three
            // checks. A null value throws here, which is why callers test for null first.
            var text = value.Trim();
            // A number outside the defined members fails this check and falls through to
            // Enum.TryParse below.
            if (int.TryParse(text, out var numeric) && Enum.IsDefined(typeof(FinancialAccountBookingMode), numeric))
            {
                return (FinancialAccountBookingMode)numeric;
            }
            // Names are matched ignoring case, so "allow" and "ALLOW" give the same member.
            if (Enum.TryParse<FinancialAccountBookingMode>(text, true, out var named))
            {
                return named;
            }
            switch (text.ToLowerInvariant())
            {
                case "tillad":
                    return FinancialAccountBookingMode.Allow;
                case "forhindr":
                    return FinancialAccountBookingMode.Disallow;
                default:
                    // Only the prefix is checked, so any text that begins with these words maps to
                    // DisallowNonZeroBooking.
                    if (text.StartsWith("forhindr hvis", StringComparison.OrdinalIgnoreCase))
                    {
                        return FinancialAccountBookingMode.DisallowNonZeroBooking;
                    }
                    break;
            }
            // An unrecognised value throws instead of returning a default. The exception leaves
            // the comparing or building step that called this method.
            throw new ArgumentException($"Unknown BookingMode '{value}': use Allow, Disallow or DisallowNonZeroBooking (1/2/3).");
        }

        protected override OperationResult Delete(FinancialAccount financialAccount)
        {
            var result = new OperationResult();
            // Deletion uses the generic account API with the account's id, not the
            // financial-account client.
            var deleteResultCallResult = _accountApi.DeleteAccount(new DeleteAccountCommand { EntityId = financialAccount.Id });

            if (deleteResultCallResult.IsFailed)
            {
                if (deleteResultCallResult.ErrorOrValue.Error != null)
                {
                    result.Add(deleteResultCallResult.ErrorOrValue.Error);
                }
            }
            else
            {
                // A call that succeeded is passed to the base CheckDeleteResult with the number
                // and id, and nothing from that check is added to this method's result.
                CheckDeleteResult(financialAccount.Number, financialAccount.Id, deleteResultCallResult);
            }

            return result;
        }

        public void DeleteAllAccounts()
        {
            // The session token is placed in a token scope that stays active for the rest of the
            // method, so every call below runs under it.
            Authenticate();
            using var scope = Core.Contract.Tokens.TokenContext.BeginScope(Model.ActiveSessionInfo.Token);
            var financialAccountsKeyedResult = _financialAccountApi.GetFinancialAccounts(new GetFinancialAccountsRequest { OrganizationalUnitId = OrganizationalUnitId.ToOptional() }).UnwrapValue();
            var financialAccountsKey = financialAccountsKeyedResult.ToList(kv => kv.Key);
            var sumIntervalAccountsKeyedResult = _financialAccountApi.GetSumIntervalAccounts(new GetSumIntervalAccountsRequest { OrganizationalUnitId = OrganizationalUnitId.ToOptional() }).UnwrapValue();
            var sumsIntervalAccountsKey = sumIntervalAccountsKeyedResult.ToList(kv => kv.Key);
            var sumFromAccounts = _financialAccountApi.GetSumFromAccounts(new GetSumFromAccountsRequest { OrganizationalUnitId = OrganizationalUnitId.ToOptional() }).UnwrapValue();
            var sumFromAccountsKey = sumFromAccounts.ToList(kv => kv.Key);
            var textAccounts = _financialAccountApi.GetTextAccounts(new GetTextAccountsRequest() { OrganizationalUnitId = OrganizationalUnitId.ToOptional() }).UnwrapValue();
            var textAccountsKey = textAccounts.ToList(kv => kv.Key);

            // Union removes duplicate ids, so an id returned by more than one query is deleted
            // once.
            foreach (var accountKey in financialAccountsKey.Union(sumsIntervalAccountsKey).Union(textAccountsKey).Union(sumFromAccountsKey))
            {
                var deleteAccountResult = _accountApi.DeleteAccount(new DeleteAccountCommand { EntityId = accountKey });
                if (deleteAccountResult.IsFailed) Error($"Cannot delete account id {accountKey}");
                // An account still in use is only traced, and the loop goes on to the next id.
                if (deleteAccountResult.UnwrapValue().ResultCode == MarkAsDeletedResultCode.EntityIsInUse) Trace($"Account in use {accountKey}");
            }
        }
        
        protected override string GetAccountWhere(AccountsImportOptions importOptions)
        {
            // Returns the two configured kinds separated by a comma and a space, such as "A, B"
            // when the kinds are A and B.
            return importOptions.BalanceSheetAccountKind + ", " + importOptions.ProfitAndLossAccountKind;
        }
    }
}
