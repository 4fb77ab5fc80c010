/*
 * Provides the shared base for importing chart-of-accounts rows of chosen kinds from an OLE DB
 * source into the accounting service. The constructor gets the account, financial-account and
 * VAT-type API clients from the container. Init loads the organizational unit's VAT types once.
 * GetSourceList reads the rows, keeps those whose kind appears in the subclass's comma-separated
 * filter, and keys them by account number. Subclasses supply that filter through GetAccountWhere,
 * turn kind strings into AccountKind with GetAccountKind, and report delete outcomes with
 * CheckDeleteResult.
 */
namespace Qualara.SyncTool.Actions.ChartOfAccountsImportAction
{
    using Qualara.Accounting.Web.ServiceClients;
    using Qualara.Core.Contract.Api;
    using Qualara.Core.Contract.Api.Response;
    using Qualara.Core.Contract.Api.Response.Result;
    using Qualara.Core.Contract.Extensions;
    using Qualara.SyncTool.Actions.VatTypesImportAction;
    using Qualara.SyncTool.Common;
    using Qualara.SyncTool.DataProviders;
    using Qualara.SyncTool.Sync;
    using Qualara.SyncTool.Sync.BaseClasses;
    using Qualara.SyncTool.Sync.Extensions;
    using NLog;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Globalization;
    using System.Linq;

    public abstract class BaseAccountsImport<TDestination, TImportOptions> :
        BaseEntityImportV2<ExternalAccount, TDestination, FinancialAccountModificationInfo, TImportOptions>
        where TDestination : new()
        where TImportOptions : AccountsImportOptions, new()

    {
        protected IAccountApiServiceClient _accountApi;
        /// <summary>
        /// Null until Init runs; afterwards it holds the current organizational unit's VAT types,
        /// which subclasses can match rows against.
        /// </summary>
        protected IList<VatType> _existingVatTypes;
        protected readonly IFinancialAccountApiServiceClient _financialAccountApi;
        protected readonly IVatTypeApiServiceClient _vatTypeApi;

        protected BaseAccountsImport(ModelController modelController, TImportOptions importOptions)
            : base(modelController, importOptions)
        {
            _accountApi = AppContainer.Resolve<IAccountApiServiceClient>();
            _financialAccountApi = AppContainer.Resolve<IFinancialAccountApiServiceClient>();
            _vatTypeApi = AppContainer.Resolve<IVatTypeApiServiceClient>();
        }

        /// <summary>
        /// Compares the source string with each configured option value using exact, case-sensitive
        /// equality, in this order, so if two options share a value the first one wins. With the
        /// default parameters, "Status" gives BalanceSheet and "Interval" gives SumInterval; any
        /// unmatched value throws with the list of accepted values.
        /// </summary>
        protected AccountKind GetAccountKind(string lookupAccountKind)
        {
            AccountKind AccountKind;
            if (lookupAccountKind == _importOptions.ProfitAndLossAccountKind)
            {
                AccountKind = AccountKind.ProfitAndLoss;
            }
            else if (lookupAccountKind == _importOptions.BalanceSheetAccountKind)
            {
                AccountKind = AccountKind.BalanceSheet;
            }
            else if (lookupAccountKind == _importOptions.TextAccountKind)
            {
                AccountKind = AccountKind.Heading;
            }
            else if (lookupAccountKind == _importOptions.SumFromAccountType)
            {
                AccountKind = AccountKind.SumFrom;
            }
            else if (lookupAccountKind == _importOptions.IntervalAccountType)
            {
                AccountKind = AccountKind.SumInterval;
            }
            else
            {
                throw new Exception($"AccountKind {lookupAccountKind} not recognized " +
                    $"Expected {_importOptions.ProfitAndLossAccountKind} or {_importOptions.BalanceSheetAccountKind}" +
                    $" or {_importOptions.TextAccountKind} or {_importOptions.IntervalAccountType} or {_importOptions.SumFromAccountType}");
            }

            return AccountKind;
        }

        protected override void Init()
        {
            base.Init();
            // Runs after base.Init and loads once per import, so every later row is checked
            // against this same snapshot of the unit's VAT types.
            _existingVatTypes = _vatTypeApi.GetAllVatTypes(new GetAllVatTypesRequest()
            { OrganizationalUnitId = Optional.New<int>(OrganizationalUnitId) }
            ).UnwrapValue();
        }

        protected override Dictionary<string, ExternalAccount> GetSourceList(out bool moreRows, HashSet<string> allIdentifiersInSource)
        {
            // Must be assigned because it is an out parameter; the data retriever's own out value
            // below replaces it.
            moreRows = false;
            string? where = GetAccountWhere(_importOptions);
            // A blank filter is refused outright instead of being split into a single empty kind.
            if (string.IsNullOrWhiteSpace(where))
            {
                throw new Exception("Account type where is null");
            }

            // The filter is a comma-separated list of kind values, trimmed one by one; " Operation
            // , Status" becomes ["Operation", "Status"].
            List<string> accountKinds = where.Split(',').ToList(ac => ac.Trim());

            var accounts = _oleDbDataRetriever.Process<ExternalAccount>((reader, account) =>
            {
                // A null number becomes 0, and the check at the end of this callback drops such
                // rows.
                account.AccountNumber = reader.GetIntOrNull("AccountNumber") ?? 0;
                RealignUiIdentifierIfLeadingZeros(reader, account.AccountNumber);
                account.AccountKind = reader.GetStringOrNull("AccountKind");
                account.ClosingAccountNumber = reader.GetIntOrNull("ClosingAccountNumber");
                account.FromAccountNumber = reader.GetIntOrNull("FromAccountNumber");
                account.ToAccountNumber = reader.GetIntOrNull("ToAccountNumber");
                account.DisplayName = reader.GetStringOrNull("DisplayName");
                account.Description = reader.GetStringOrNull("Description");
                account.ShowMovementsInDrafts = reader.GetBooleanOrNull("ShowMovementsInDrafts");
                account.IsEnabled = reader.GetBooleanOrNull("IsEnabled");
                account.IsEnabledForManualEntries = reader.GetBooleanOrNull("IsEnabledForManualEntries");
                account.VatType = reader.GetStringOrNull("VatType");
                account.StandardAccountNumber = reader.GetIntOrNull("StandardAccountNumber");
                account.SuppressVatIfContraAccount = reader.GetBooleanOrNull("SuppressVatIfContraAccount");
                account.BookingMode = reader.GetStringOrNull("BookingMode");
                // The callback's return value decides whether the row is kept. Only rows with a
                // non-zero number and a kind found in the filter, matched case-sensitively, pass.
                return account.AccountNumber != 0 && accountKinds.Contains(account.AccountKind);
            }

            , out moreRows);

            // ToDictionary throws on a repeated key, so the list goes through RemoveDuplicates
            // first; keys are the number as text, for example 4010 becomes "4010".
            accounts = RemoveDuplicates(accounts, allIdentifiersInSource);
            return accounts.ToDictionary(acc => acc.AccountNumber.ToString(), acc => acc);
        }

        /// <summary>
        /// When the source account code differs from its numeric value (e.g. leading zeros),
        /// the identifier is updated to the trimmed, uppercased source code.
        /// </summary>
        private void RealignUiIdentifierIfLeadingZeros(IDataRecord reader, int accountNumber)
        {
            // Rows without a number are dropped by the source filter, so there is nothing to
            // realign.
            if (accountNumber == 0)
            {
                return;
            }

            string? sourceCode = reader.GetStringOrNull("AccountNumber")?.Trim().ToUpperInvariant();
            if (string.IsNullOrEmpty(sourceCode))
            {
                return;
            }

            // Example: if the column holds " 0042 " and the number read is 42, the code becomes
            // "0042". Under ordinal comparison that differs from "42", so UpdateIdentifier
            // receives "0042" and "42". A source value of "42" matches and nothing is changed.
            string numericIdentifier = accountNumber.ToString(CultureInfo.InvariantCulture);
            if (!string.Equals(sourceCode, numericIdentifier, StringComparison.Ordinal))
            {
                ModelController.UpdateIdentifier(sourceCode, numericIdentifier);
            }
        }

        /// <summary>
        /// A missing account only gets a warning. An account in use gets a warning, and its usage
        /// kinds are then fetched and logged one per line. Any other result code is passed over
        /// without logging.
        /// </summary>
        protected void CheckDeleteResult(int number, int id, Response<DeleteAccountResult> checkResponse)
        {
            var resultCode = checkResponse.UnwrapValue().ResultCode;
            if (resultCode == MarkAsDeletedResultCode.EntityNotFound)
            {
                Logger.Warn($"Cannot delte account {number}. Not found.");
                return;
            }

            if (resultCode == MarkAsDeletedResultCode.EntityIsInUse)
            {
                Logger.Warn($"Cannot delte account {number}. Account in use.");
                var usageResult = _accountApi.GetAccountUsage(new GetAccountUsageRequest() { Id = id });
                var used = usageResult.UnwrapGetResultValue().UsageKinds;
                foreach (var usage in used)
                {
                    Logger.Warn($"- {usage.ToString()}");
                }
            }
        }

        /// <summary>
        /// Returns the comma-separated kind values this import handles; a null or blank result
        /// makes GetSourceList throw.
        /// </summary>
        protected abstract string? GetAccountWhere(TImportOptions importOptions);
    }
}
