/*
 * Imports per-account budget amounts for up to twelve period slots from a query source into the
 * accounting API. Init loads the non-deleted financial accounts keyed by number and reads the
 * twelve optional start-date settings. It then requires the earliest and latest configured dates
 * to fall in one financial period, and keeps that period's parts in _periodParts. The overridden
 * members supply source rows and destination budget views keyed by account-number strings, compare
 * each slot with its period part's amount, and write slots one part at a time. ResolvePeriodPart
 * maps a slot's date to a part, and any slot whose date is missing or lies outside every part is
 * skipped.
 */
using System.Text.Json;
using Qualara.Accounting.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.SyncTool.Actions.FinancialDraftEntriesImportAction;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.DataProviders;
using Qualara.SyncTool.Sync.BaseClasses;
using Qualara.SyncTool.Sync.Extensions;

namespace Qualara.SyncTool.Actions.AccountBudgetImportAction {
    public class AccountBudgetImport : BaseEntityImportV2<ExternalAccountBudget, FinancialAccountBudgetView, BaseModificationInfo, FinancialDraftEntriesImportOptions> {

        /// <summary>
        /// Non-deleted accounts keyed by number, filled in Init; GetDestinationList skips
        /// identifiers whose number is not a key here.
        /// </summary>
        Dictionary<int, FinancialAccount> _financialAccounts;

        private readonly IFinancialAccountBudgetApiServiceClient _accountBudgetApiServiceClient;

        private readonly IFinancialPeriodApiServiceClient _financialPeriodApiServiceClient;

        /// <summary>
        /// Both API clients come from the container at construction; the financial account client
        /// is resolved only when Init needs it.
        /// </summary>
        public AccountBudgetImport(ModelController modelController,
            FinancialDraftEntriesImportOptions baseImportOptions) : base(modelController, baseImportOptions) {
            _accountBudgetApiServiceClient = AppContainer.Resolve<IFinancialAccountBudgetApiServiceClient>();
            _financialPeriodApiServiceClient = AppContainer.Resolve<IFinancialPeriodApiServiceClient>();
        }

        protected override void Init() {
            base.Init();

            // The active step's settings hold the twelve StartDateOfPeriodNN parameters that
            // AccountBudgetImportAction.GetParameters declares.
            var stepSettings = Model.Settings.ActiveStepSettings;

            var request = new GetFinancialAccountsRequest {
                OrganizationalUnitId = Optional.New(OrganizationalUnitId)
            };

            // The accounts are restricted to this organizational unit, so account numbers from the
            // source are matched only against that unit.
            var financialAccountResult =
                AppContainer.Resolve<IFinancialAccountApiServiceClient>().GetFinancialAccounts(request);

            // ToDictionary throws ArgumentException if two non-deleted accounts share a number;
            // deleted accounts are dropped first, so they cannot collide.
            _financialAccounts = financialAccountResult.UnwrapValues()
                .Where(fa => fa.IsDeleted == false)
                .ToDictionary(fa => fa.Number, fa => fa);

            // Each setting is read independently and is null when not configured, which later
            // makes the matching AmountNN slot resolve to no period part.
            _dateTimePart1 = stepSettings.GetDateTimeParameterValueOrNull("StartDateOfPeriod01");
            _dateTimePart2 = stepSettings.GetDateTimeParameterValueOrNull("StartDateOfPeriod02");
            _dateTimePart3 = stepSettings.GetDateTimeParameterValueOrNull("StartDateOfPeriod03");
            _dateTimePart4 = stepSettings.GetDateTimeParameterValueOrNull("StartDateOfPeriod04");
            _dateTimePart5 = stepSettings.GetDateTimeParameterValueOrNull("StartDateOfPeriod05");
            _dateTimePart6 = stepSettings.GetDateTimeParameterValueOrNull("StartDateOfPeriod06");
            _dateTimePart7 = stepSettings.GetDateTimeParameterValueOrNull("StartDateOfPeriod07");
            _dateTimePart8 = stepSettings.GetDateTimeParameterValueOrNull("StartDateOfPeriod08");
            _dateTimePart9 = stepSettings.GetDateTimeParameterValueOrNull("StartDateOfPeriod09");
            _dateTimePart10 = stepSettings.GetDateTimeParameterValueOrNull("StartDateOfPeriod10");
            _dateTimePart11 = stepSettings.GetDateTimeParameterValueOrNull("StartDateOfPeriod11");
            _dateTimePart12 = stepSettings.GetDateTimeParameterValueOrNull("StartDateOfPeriod12");

            // Only configured dates are kept here, so the min/max check below ignores unset slots.
            var allDates = new[] {
                    _dateTimePart1,
                    _dateTimePart2,
                    _dateTimePart3,
                    _dateTimePart4,
                    _dateTimePart5,
                    _dateTimePart6,
                    _dateTimePart7,
                    _dateTimePart8,
                    _dateTimePart9,
                    _dateTimePart10,
                    _dateTimePart11,
                    _dateTimePart12,
                }
                .Where(date => date.HasValue)
                .ToList();

            // If no date is configured, the list is empty and Min over nullable dates returns
            // null, so minDate.Value below throws InvalidOperationException.
            var minDate = allDates.Min();
            var maxDate = allDates.Max();

            // Only the earliest and latest dates are looked up, costing two API calls; the dates
            // in between are not looked up individually.
            var periodForMinDate = _financialPeriodApiServiceClient
                .GetFinancialPeriodByDate(new GetFinancialPeriodByDateRequest {
                    Date = minDate.Value,
                    OrganizationalUnitId = OrganizationalUnitId
                })
                .UnwrapGetResultValue();

            var periodForMaxDate = _financialPeriodApiServiceClient
                .GetFinancialPeriodByDate(new GetFinancialPeriodByDateRequest {
                    Date = maxDate.Value,
                    OrganizationalUnitId = OrganizationalUnitId
                })
                .UnwrapGetResultValue();

            // For example, if slot 01 is the earliest date and slot 12 the latest, both must
            // resolve to the same period Id, or the import stops here.
            if (periodForMinDate.Id != periodForMaxDate.Id) {
                throw new Exception($"Min date and max date must be part of same period: {minDate} - {maxDate}");
            }

            // Every later date-to-part lookup searches only this list, so a date outside this
            // period's parts resolves to null.
            _periodParts = periodForMinDate.Parts;
        }

        /// <summary>
        /// moreRows is assigned before the call because an out parameter must be set on every path;
        /// Process then overwrites it.
        /// </summary>
        protected override Dictionary<string, ExternalAccountBudget> GetSourceList(out bool moreRows, HashSet<string> allIdentifiersInSource) {
            moreRows = false;

            // The callback fills one ExternalAccountBudget per reader row; column names must match
            // the query and the AmountNN names listed by the action.
            var accountBudgetList = _oleDbDataRetriever.Process(
                (reader, accountBudget) => {

                    // AccountNumber
                    accountBudget.AccountNumber = reader.GetIntOrDefault("AccountNumber", 0);
                    // 01
                    accountBudget.Amount1 = reader.GetDecimalOrDefault("Amount01", null, 2);
                    // 02
                    accountBudget.Amount2 = reader.GetDecimalOrDefault("Amount02", null, 2);
                    // 03
                    accountBudget.Amount3 = reader.GetDecimalOrDefault("Amount03", null, 2);
                    // 04
                    accountBudget.Amount4 = reader.GetDecimalOrDefault("Amount04", null, 2);
                    // 05
                    accountBudget.Amount5 = reader.GetDecimalOrDefault("Amount05", null, 2);
                    // 06
                    accountBudget.Amount6 = reader.GetDecimalOrDefault("Amount06", null, 2);
                    // 07
                    accountBudget.Amount7 = reader.GetDecimalOrDefault("Amount07", null, 2);
                    // 08
                    accountBudget.Amount8 = reader.GetDecimalOrDefault("Amount08", null, 2);
                    // 09
                    accountBudget.Amount9 = reader.GetDecimalOrDefault("Amount09", null, 2);
                    // 10
                    accountBudget.Amount10 = reader.GetDecimalOrDefault("Amount10", null, 2);
                    // 11
                    accountBudget.Amount11 = reader.GetDecimalOrDefault("Amount11", null, 2);
                    // 12
                    accountBudget.Amount12 = reader.GetDecimalOrDefault("Amount12", null, 2);

                    return true;
                }, out moreRows);

            // Duplicates are removed before the dictionary is built, because ToDictionary would
            // throw on a repeated account-number key.
            accountBudgetList = RemoveDuplicates(accountBudgetList, allIdentifiersInSource);

            // Keys use the same int-to-string form as GetSourceIdentifier, so account 4010 becomes
            // "4010" on both source and destination sides.
            return accountBudgetList
                .OrderBy(de => de.AccountNumber)
                .ToDictionary(de => de.AccountNumber.ToString(), de => de);
        }

        /// <summary>
        /// Returns the first cached part whose inclusive StartDate..EndDate range contains the
        /// date; a date equal to a part's EndDate still matches. A null date, an empty part list or
        /// a date outside every part returns null.
        /// </summary>
        private FinancialPeriodPart ResolvePeriodPart(DateTime? accountBudgetFinancialDate) {
            if (accountBudgetFinancialDate == null) {
                return null;
            }

            return _periodParts.FirstOrDefault(periodPart =>
                periodPart.StartDate <= accountBudgetFinancialDate &&
                periodPart.EndDate >= accountBudgetFinancialDate);
        }

        /// <summary>
        /// Builds one destination view per identifier that parses as an int and names a known
        /// account; any other numeric identifier is skipped, so that row has no destination.
        /// </summary>
        protected override IList<FinancialAccountBudgetView> GetDestinationList(HashSet<string> identifiersToFetch) {
            var result = new List<FinancialAccountBudgetView>();

            foreach (var identifierToFetch in identifiersToFetch) {
                // A non-numeric identifier aborts the whole fetch with an exception rather than
                // skipping that one row.
                if (int.TryParse(identifierToFetch, out var accountNumber) == false) {
                    throw new Exception("Could not resolve account number from identifier: " + identifierToFetch);
                }

                if (!_financialAccounts.TryGetValue(accountNumber, out var financialAccount)) continue;
                // The first configured date is the only date used here; the period it resolves to is
                // assumed to be the same for all twelve dates, as checked in Init.
                var configuredDate = _dateTimePart1 ?? _dateTimePart2 ?? _dateTimePart3 ?? _dateTimePart4 ??
                    _dateTimePart5 ?? _dateTimePart6 ?? _dateTimePart7 ?? _dateTimePart8 ??
                    _dateTimePart9 ?? _dateTimePart10 ?? _dateTimePart11 ?? _dateTimePart12;
                // This is reached only when all twelve dates are null.
                if (configuredDate == null) {
                    throw new Exception("Could not resolve any date time parameter");
                }
                // Makes one API call per account, passing the first non-null configured date.
                result.Add(GetFinancialAccountBudget(configuredDate.Value, accountNumber));
            }

            return result;
        }

        /// <summary>
        /// Turns a date into its period part and fails loudly when the date lies in no cached part,
        /// instead of silently returning no destination.
        /// </summary>
        private FinancialAccountBudgetView GetFinancialAccountBudget(DateTime financialDate, int account) {
            var periodPart = ResolvePeriodPart(financialDate);
            if (periodPart == null) {
                throw new Exception("Could not get period part for date: " + financialDate);
            }

            return GetFinancialAccountBudget(periodPart, account);
        }

        /// <summary>
        /// The request carries the part's PeriodId, so the returned view is fetched for the whole
        /// period, and its FinancialPeriodPartModels are later searched per part.
        /// </summary>
        private FinancialAccountBudgetView GetFinancialAccountBudget(FinancialPeriodPart periodPart, int account) {
            return _accountBudgetApiServiceClient.GetFinancialAccountBudgetView(
                new GetFinancialAccountBudgetViewRequest {
                    OrganizationalUnitId = OrganizationalUnitId,
                    FinancialAccountNumber = account,
                    FinancialPeriodId = periodPart.PeriodId
                })
                .UnwrapGetResultValue();
        }

        /// <summary>
        /// The string must match GetSourceIdentifier's format for the two sides to pair; both use
        /// the account number's int ToString.
        /// </summary>
        protected override string GetDestinationIdentifier(FinancialAccountBudgetView dest) {
            return dest.FinancialAccount.Number.ToString();
        }

        protected override string GetSourceIdentifier(ExternalAccountBudget src) {
            return src.AccountNumber.ToString();
        }

        /// <summary>
        /// Adds up to twelve entries, one per slot. The AmountNN field names here must match those
        /// checked in PersistUpdated, or a changed slot is never written.
        /// </summary>
        protected override void GetModificationInfo(ExternalAccountBudget source, FinancialAccountBudgetView destination,
            BaseModificationInfo baseModificationInfo) {
            // 01
            AddPeriodPartModificationInfo(destination, baseModificationInfo, ResolvePeriodPart(_dateTimePart1), "Amount01", source.Amount1);
            // 02
            AddPeriodPartModificationInfo(destination, baseModificationInfo, ResolvePeriodPart(_dateTimePart2), "Amount02", source.Amount2);
            // 03
            AddPeriodPartModificationInfo(destination, baseModificationInfo, ResolvePeriodPart(_dateTimePart3), "Amount03", source.Amount3);
            // 04
            AddPeriodPartModificationInfo(destination, baseModificationInfo, ResolvePeriodPart(_dateTimePart4), "Amount04", source.Amount4);
            // 05
            AddPeriodPartModificationInfo(destination, baseModificationInfo, ResolvePeriodPart(_dateTimePart5), "Amount05", source.Amount5);
            // 06
            AddPeriodPartModificationInfo(destination, baseModificationInfo, ResolvePeriodPart(_dateTimePart6), "Amount06", source.Amount6);
            // 07
            AddPeriodPartModificationInfo(destination, baseModificationInfo, ResolvePeriodPart(_dateTimePart7), "Amount07", source.Amount7);
            // 08
            AddPeriodPartModificationInfo(destination, baseModificationInfo, ResolvePeriodPart(_dateTimePart8), "Amount08", source.Amount8);
            // 09
            AddPeriodPartModificationInfo(destination, baseModificationInfo, ResolvePeriodPart(_dateTimePart9), "Amount09", source.Amount9);
            // 10
            AddPeriodPartModificationInfo(destination, baseModificationInfo, ResolvePeriodPart(_dateTimePart10), "Amount10", source.Amount10);
            // 11
            AddPeriodPartModificationInfo(destination, baseModificationInfo, ResolvePeriodPart(_dateTimePart11), "Amount11", source.Amount11);
            // 12
            AddPeriodPartModificationInfo(destination, baseModificationInfo, ResolvePeriodPart(_dateTimePart12), "Amount12", source.Amount12);
        }

        /// <summary>
        /// Compares one slot with the destination part of the same Id. A null part, from an unset
        /// date or a date outside the period, adds no entry.
        /// </summary>
        private static void AddPeriodPartModificationInfo(FinancialAccountBudgetView destination, BaseModificationInfo baseModificationInfo,
            FinancialPeriodPart sourcePeriodPart, string fieldName, decimal sourceAmount) {
            if (sourcePeriodPart == null) {
                return;
            }

            // SingleOrDefault throws if two part models share the Id, and yields null when the
            // view has none for this part.
            var destinationPeriodPart = destination.BudgetAmountsModel
                .FinancialPeriodPartModels
                .SingleOrDefault(periodPartsModel => periodPartsModel.FinancialPeriodPart.Id == sourcePeriodPart.Id);
            
            // When the destination has no model for the part, null is passed as the destination
            // amount.
            baseModificationInfo.AddModificationInfo(fieldName, sourceAmount, destinationPeriodPart?.Amount, 0.1m, true, null, false);
        }

        /// <summary>
        /// Writes all configured amounts for accounts with no destination; errors from
        /// PersistNewOrUpdate are gathered per account into the returned map.
        /// </summary>
        protected override Dictionary<string, OperationResult> PersistNew(IList<ExternalAccountBudget> source) {
            var errors = new Dictionary<string, OperationResult>();

            foreach (var externalAccountBudget in source) {
                // Each account collects errors from all twelve slots in one result; a failing slot
                // does not stop the remaining slots from being written.
                var result = new OperationResult();
                // Slots whose date resolves to no part return an empty result from
                // PersistNewOrUpdate, so they add no errors and send no request.
                result.AddRange(PersistNewOrUpdate(externalAccountBudget.AccountNumber, ResolvePeriodPart(_dateTimePart1), externalAccountBudget.Amount1).Errors);
                result.AddRange(PersistNewOrUpdate(externalAccountBudget.AccountNumber, ResolvePeriodPart(_dateTimePart2), externalAccountBudget.Amount2).Errors);
                result.AddRange(PersistNewOrUpdate(externalAccountBudget.AccountNumber, ResolvePeriodPart(_dateTimePart3), externalAccountBudget.Amount3).Errors);
                result.AddRange(PersistNewOrUpdate(externalAccountBudget.AccountNumber, ResolvePeriodPart(_dateTimePart4), externalAccountBudget.Amount4).Errors);
                result.AddRange(PersistNewOrUpdate(externalAccountBudget.AccountNumber, ResolvePeriodPart(_dateTimePart5), externalAccountBudget.Amount5).Errors);
                result.AddRange(PersistNewOrUpdate(externalAccountBudget.AccountNumber, ResolvePeriodPart(_dateTimePart6), externalAccountBudget.Amount6).Errors);
                result.AddRange(PersistNewOrUpdate(externalAccountBudget.AccountNumber, ResolvePeriodPart(_dateTimePart7), externalAccountBudget.Amount7).Errors);
                result.AddRange(PersistNewOrUpdate(externalAccountBudget.AccountNumber, ResolvePeriodPart(_dateTimePart8), externalAccountBudget.Amount8).Errors);
                result.AddRange(PersistNewOrUpdate(externalAccountBudget.AccountNumber, ResolvePeriodPart(_dateTimePart9), externalAccountBudget.Amount9).Errors);
                result.AddRange(PersistNewOrUpdate(externalAccountBudget.AccountNumber, ResolvePeriodPart(_dateTimePart10), externalAccountBudget.Amount10).Errors);
                result.AddRange(PersistNewOrUpdate(externalAccountBudget.AccountNumber, ResolvePeriodPart(_dateTimePart11), externalAccountBudget.Amount11).Errors);
                result.AddRange(PersistNewOrUpdate(externalAccountBudget.AccountNumber, ResolvePeriodPart(_dateTimePart12), externalAccountBudget.Amount12).Errors);
                // Only accounts with at least one error appear in the map, keyed by the account
                // number string.
                if (result.Errors.Any()) {
                    errors[externalAccountBudget.AccountNumber.ToString()] = result;
                }
            }

            return errors;
        }

        /// <summary>
        /// Despite its name, periodPartId holds the whole part; its Id is sent. The same update
        /// command serves both new and changed budgets.
        /// </summary>
        private OperationResult PersistNewOrUpdate(int account, FinancialPeriodPart periodPartId, decimal amount) {
            var result = new OperationResult();
            // A missing part returns an empty result without calling the API, which is how unset
            // slots are skipped.
            if (periodPartId == null) {
                return result;
            }

            var response = _accountBudgetApiServiceClient.UpdateFinancialAccountBudgetEntry(
                new UpdateFinancialAccountBudgetEntryCommand {
                    Amount = amount,
                    FinancialAccountNumber = account,
                    FinancialPeriodPartId = periodPartId.Id,
                    OrganizationalUnitId = OrganizationalUnitId
                });
            // On success the result stays empty; on failure it carries the single response error.
            if (response.IsFailed) {
                result.Add(response.Error);
            }

            return result;
        }

        /// <summary>
        /// Writes only the slots flagged as modified, collecting every slot's errors into one
        /// shared result.
        /// </summary>
        protected override OperationResult PersistUpdated(BaseModificationInfo modificationInfo, ExternalAccountBudget source,
            FinancialAccountBudgetView destination) {
            var result = new OperationResult();

            PersistUpdated(modificationInfo, source, "Amount01", ResolvePeriodPart(_dateTimePart1), source.Amount1, result);
            PersistUpdated(modificationInfo, source, "Amount02", ResolvePeriodPart(_dateTimePart2), source.Amount2, result);
            PersistUpdated(modificationInfo, source, "Amount03", ResolvePeriodPart(_dateTimePart3), source.Amount3, result);
            PersistUpdated(modificationInfo, source, "Amount04", ResolvePeriodPart(_dateTimePart4), source.Amount4, result);
            PersistUpdated(modificationInfo, source, "Amount05", ResolvePeriodPart(_dateTimePart5), source.Amount5, result);
            PersistUpdated(modificationInfo, source, "Amount06", ResolvePeriodPart(_dateTimePart6), source.Amount6, result);
            PersistUpdated(modificationInfo, source, "Amount07", ResolvePeriodPart(_dateTimePart7), source.Amount7, result);
            PersistUpdated(modificationInfo, source, "Amount08", ResolvePeriodPart(_dateTimePart8), source.Amount8, result);
            PersistUpdated(modificationInfo, source, "Amount09", ResolvePeriodPart(_dateTimePart9), source.Amount9, result);
            PersistUpdated(modificationInfo, source, "Amount10", ResolvePeriodPart(_dateTimePart10), source.Amount10, result);
            PersistUpdated(modificationInfo, source, "Amount11", ResolvePeriodPart(_dateTimePart11), source.Amount11, result);
            PersistUpdated(modificationInfo, source, "Amount12", ResolvePeriodPart(_dateTimePart12), source.Amount12, result);

            return result;
        }

        private void PersistUpdated(BaseModificationInfo modificationInfo, ExternalAccountBudget source, string fieldName,
            FinancialPeriodPart periodPart, decimal amount, OperationResult result) {
            // IsFieldModified is keyed by the same AmountNN names that GetModificationInfo used
            // when recording the comparisons.
            if (modificationInfo.IsFieldModified(fieldName)) {
                    var r = PersistNewOrUpdate(source.AccountNumber, periodPart, amount);

                result.AddRange(r.Errors);
            }
        }

        /// <summary>
        /// Returns an empty result without calling any API, so destination budgets without a source
        /// row are left unchanged.
        /// </summary>
        protected override OperationResult Delete(FinancialAccountBudgetView newEntity) {
            return new OperationResult();
        }

        /// <summary>
        /// Slot dates set in Init from StartDateOfPeriod01..12; slot N pairs with AmountN and stays
        /// null when its setting is absent.
        /// </summary>
        Nullable<DateTime> _dateTimePart1 = null;
        Nullable<DateTime> _dateTimePart2 = null;
        Nullable<DateTime> _dateTimePart3 = null;
        Nullable<DateTime> _dateTimePart4 = null;
        Nullable<DateTime> _dateTimePart5 = null;
        Nullable<DateTime> _dateTimePart6 = null;
        Nullable<DateTime> _dateTimePart7 = null;
        Nullable<DateTime> _dateTimePart8 = null;
        Nullable<DateTime> _dateTimePart9 = null;
        Nullable<DateTime> _dateTimePart10 = null;
        Nullable<DateTime> _dateTimePart11 = null;
        Nullable<DateTime> _dateTimePart12 = null;

        /// <summary>
        /// Starts empty, so ResolvePeriodPart returns null for every date until Init replaces it
        /// with the period's parts.
        /// </summary>
        private IList<FinancialPeriodPart> _periodParts = new List<FinancialPeriodPart>();
    }
}
