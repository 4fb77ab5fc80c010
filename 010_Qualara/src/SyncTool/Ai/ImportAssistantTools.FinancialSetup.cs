/*
 * Changes accounting setup through resolved service clients: it creates a financial year split
 * into monthly periods, points financial-setup account roles at accounts from a unit's chart of
 * accounts, and deletes accounts and creditor or debtor categories. Each public method opens a
 * token scope from SessionToken() for the whole call, reads the current data, and reports lookup
 * misses in the returned ConversionSetupResult text instead of throwing. Nothing is written until
 * Confirmed returns true, and the methods with a dryRun flag return their planned changes before
 * that confirmation is asked. Empty input, an unknown role or an error account chosen for a normal
 * role throw ArgumentException.
 */
using System.Reflection;
using Qualara.Accounting.Web.ServiceClients;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Security.Web.ServiceClients;
using Qualara.SyncTool.Common;

namespace Qualara.SyncTool.Ai
{
    public sealed partial class ImportAssistantTools : IImportAssistantTools
    {
        /// <summary>
        /// Refuses a year that touches any existing period, asks the user, then creates one period
        /// with month splitting for the session's unit and reports the new id; only the date parts
        /// of start and end are used.
        /// </summary>
        public ConversionSetupResult CreateFinancialYear(DateTime start, DateTime end)
        {
            // The scope is disposed when the method returns, so every client call below runs under
            // the session token.
            using var _ = Qualara.Core.Contract.Tokens.TokenContext.BeginScope(SessionToken());
            var periodClient = _modelController.Resolve<IFinancialPeriodApiServiceClient>();

            // The overlap test is inclusive: an existing 01-01-2024–31-12-2024 against a new
            // 01-07-2024–30-06-2025 passes both 2024-01-01 <= 2025-06-30 and 2024-12-31 >=
            // 2024-07-01, and even sharing a single day counts as overlap.
            var overlapping = periodClient.GetFinancialPeriods(new GetFinancialPeriodsRequest()).UnwrapValues()
                .Where(it => it.StartDate.Date <= end.Date && it.EndDate.Date >= start.Date).ToList();
            if (overlapping.Count > 0)
            {
                return new ConversionSetupResult(false, $"Sapera has periods there already: "
                    + string.Join(", ", overlapping.Select(it => $"{it.StartDate:dd-MM-yyyy} – {it.EndDate:dd-MM-yyyy}")) + ".");
            }
            // The question comes after the overlap check, so the user is never asked about a year
            // that would be refused anyway.
            if (!Confirmed($"Opret regnskabsåret {start:dd-MM-yyyy} – {end:dd-MM-yyyy} med månedsperioder?"))
            {
                return new ConversionSetupResult(false, "Not confirmed: nothing created.");
            }

            var id = periodClient.CreateFinancialPeriod(new CreateFinancialPeriodCommand
            {
                StartDate = start.Date,
                EndDate = end.Date,
                SplitKind = FinancialPeriodSplitKind.Months,
                OrganizationalUnitId = Qualara.Core.Contract.Api.Optional.New(_modelController.ActiveSessionInfo.OrganizationalUnitId),
            }).UnwrapValue();
            return new ConversionSetupResult(true, $"Financial year {start:dd-MM-yyyy} – {end:dd-MM-yyyy} created (id {id}).");
        }

        /// <summary>
        /// Derives role names by reflection: each property of UpdateFinancialSetupCommand ending in
        /// GeneratedIdColumn, minus those in NotAccountRoles, with the suffix cut off and sorted;
        /// used to list valid roles in the error text.
        /// </summary>
        private static IEnumerable<string> FinancialSetupRoles() =>
            typeof(UpdateFinancialSetupCommand).GetProperties().Where(it => it.Name.EndsWith(GeneratedIdColumn, StringComparison.Ordinal) && !NotAccountRoles.Contains(it.Name))
                .Select(it => it.Name[..^GeneratedIdColumn.Length]).Order();

        // "RevenueSubstraction" is also accepted as "RevenueSubtraction".
        private static string FinancialSetupRole(string role)
        {
            // Trims and drops a trailing GeneratedIdColumn so callers may pass the role or the
            // full property name; that suffix match is case-sensitive.
            var name = role.Trim().EndsWith(GeneratedIdColumn, StringComparison.Ordinal) ? role.Trim()[..^GeneratedIdColumn.Length] : role.Trim();
            // The replacement ignores case, but the GetProperty lookup that uses the result is
            // case-sensitive, so the rest of the role must already match the property's casing.
            return name.Replace("Substraction", "Subtraction", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Builds one UpdateFinancialSetupCommand per distinct financial setup of the chosen units,
        /// with each requested role set to the matching account's id from that unit's chart, then
        /// returns a dry-run text, asks for confirmation, or sends all commands.
        /// </summary>
        public ConversionSetupResult SetFinancialSetupAccounts(IReadOnlyDictionary<string, int> accountsByRole, bool dryRun = false, bool allUnits = false, bool includeRoot = false)
        {
            // Empty input throws before any service call.
            if (accountsByRole.Count == 0)
            {
                throw new ArgumentException("Give at least one role and account number.");
            }

            using var _ = Qualara.Core.Contract.Tokens.TokenContext.BeginScope(SessionToken());

            // The units to set it up on: the session's own unit, or - when "allUnits" - every unit. The company's
            // own unit (no parent) isn't one of them, unless "includeRoot" is set.
            var units = allUnits
                ? _modelController.Resolve<IOrganizationalUnitApiServiceClient>().GetOrganizationalUnits(new GetOrganizationalUnitsRequest()).UnwrapValue()
                    .Where(it => includeRoot || it.Parent != null).Select(it => (it.Id, it.DisplayName)).ToList()
                : [(_modelController.ActiveSessionInfo.OrganizationalUnitId, _modelController.ActiveSessionInfo.OrganizationalUnit)];

            var setupClient = _modelController.Resolve<IFinancialSetupApiServiceClient>();
            var changes = new List<UpdateFinancialSetupCommand>();
            var changeTexts = new List<string>();
            var skipped = new List<string>();
            var seen = new HashSet<int>(); // shared setups are changed once
            foreach (var (organizationalUnitId, unitName) in units)
            {
                var setup = setupClient.GetFinancialSetupByOrganizationUnit(new GetFinancialSetupByOrganizationUnitRequest { OrganizationUnitId = organizationalUnitId }).UnwrapValue().GetValueOrDefault();
                if (setup == null)
                {
                    skipped.Add($"{unitName}: no financial setup");
                    continue;
                }
                // When units share a setup, the first unit in the list decides which chart
                // resolves the account numbers and which unit name appears in the texts.
                if (!seen.Add(setup.Id))
                {
                    continue;
                }

                // Deleted accounts are left out; two live accounts with the same number would make
                // ToDictionary throw.
                var accounts = _modelController.Resolve<IFinancialAccountApiServiceClient>()
                    .GetFinancialAccounts(new GetFinancialAccountsRequest { OrganizationalUnitId = Qualara.Core.Contract.Api.Optional.New(organizationalUnitId) })
                    .UnwrapValues().Where(it => !it.IsDeleted).ToDictionary(it => it.Number);

                var command = new UpdateFinancialSetupCommand { FinancialSetupId = setup.Id };
                var roleTexts = new List<string>();
                foreach (var (role, number) in accountsByRole)
                {
                    var name = FinancialSetupRole(role);
                    // Roles listed in NotAccountRoles are treated like misspelled ones, even
                    // though the command has a matching property.
                    var property = NotAccountRoles.Contains(name + GeneratedIdColumn)
                        ? null : typeof(UpdateFinancialSetupCommand).GetProperty(name + GeneratedIdColumn);
                    if (property == null)
                    {
                        // Throwing here aborts the whole call before anything is sent, since
                        // updates only happen after the loops and the confirmation.
                        throw new ArgumentException($"The financial setup has no account role '{name}'. The roles: {string.Join(", ", FinancialSetupRoles())}.");
                    }
                    // A missing account number only skips that role for this unit; the other roles
                    // are still set.
                    if (!accounts.TryGetValue(number, out var account))
                    {
                        skipped.Add($"{unitName}: account {number} doesn't exist in the unit's chart of accounts");
                        continue;
                    }
                    // Only roles in ErrorAccountRoles may point at an account that
                    // SetupAssistantTools.IsErrorAccount flags by number and name.
                    if (!ErrorAccountRoles.Contains(name) && SetupAssistantTools.IsErrorAccount(account.Number, account.DisplayName))
                    {
                        throw new ArgumentException($"Account {number} {account.DisplayName} is itself an error account: choose a real account for {name}.");
                    }

                    // Each role property holds an id wrapper: a new instance is created, its Value
                    // set to the account's Id, and the wrapper assigned to the command.
                    var id = Activator.CreateInstance(property.PropertyType)!;
                    id.GetType().GetProperty("Value")!.SetValue(id, account.Id);
                    property.SetValue(command, id);
                    // The current account number is read from a "{name}Number" property of
                    // FinancialSetup; if there is none, or it is null, the text shows "–", as in
                    // "X – → 1010 Sales".
                    var current = typeof(FinancialSetup).GetProperty($"{name}Number")?.GetValue(setup);
                    roleTexts.Add($"{name} {current ?? "–"} → {number} {account.DisplayName}");
                }
                // A setup where every role was skipped gets no command and no text.
                if (roleTexts.Count > 0)
                {
                    changes.Add(command);
                    // With a single unit the text leaves out the unit's name.
                    changeTexts.Add(units.Count == 1 ? string.Join("; ", roleTexts) : $"{unitName}: " + string.Join("; ", roleTexts));
                }
            }

            // The text starts with a space so it can be appended straight after a sentence.
            var skippedText = skipped.Count == 0 ? "" : " Not set: " + string.Join("; ", skipped) + ".";
            // Also reached when every role was skipped, so the skipped reasons explain why.
            if (changes.Count == 0)
            {
                return new ConversionSetupResult(false, "Nothing to change." + skippedText);
            }
            // Returns false because nothing was changed, and tells the caller to repeat the call
            // without dryRun after the user agrees.
            if (dryRun)
            {
                return new ConversionSetupResult(false, $"Dry run, nothing changed: {string.Join(" | ", changeTexts)}.{skippedText} Show it and call again without dryRun when the user agrees.");
            }
            // The question names the number of setups when allUnits is set, otherwise the
            // session's unit.
            if (!Confirmed($"Ret finansopsætningen ({(allUnits ? $"{changes.Count} afdelinger" : _modelController.ActiveSessionInfo.OrganizationalUnit)}): {string.Join(" | ", changeTexts)}?"))
            {
                return new ConversionSetupResult(false, "Not confirmed: nothing changed.");
            }

            // Commands go out one at a time in unit order; this method does not roll back earlier
            // updates if a later one fails.
            foreach (var command in changes)
            {
                setupClient.UpdateFinancialSetup(command).EnsureSuccess();
            }
            return new ConversionSetupResult(true, "Financial setup changed: " + string.Join(" | ", changeTexts) + "." + skippedText);
        }

        /// <summary>
        /// Deletes accounts, by number, from the session unit's chart only; repeated numbers are
        /// collapsed, and each account is reported as deleted, refused with its result code, or not
        /// found.
        /// </summary>
        public ConversionSetupResult DeleteFinancialAccounts(IReadOnlyList<int> accountNumbers)
        {
            if (accountNumbers.Count == 0)
            {
                throw new ArgumentException("Give the account numbers.");
            }

            using var _ = Qualara.Core.Contract.Tokens.TokenContext.BeginScope(SessionToken());

            var accounts = _modelController.Resolve<IFinancialAccountApiServiceClient>()
                .GetFinancialAccounts(new GetFinancialAccountsRequest { OrganizationalUnitId = Qualara.Core.Contract.Api.Optional.New(_modelController.ActiveSessionInfo.OrganizationalUnitId) })
                .UnwrapValues().Where(it => !it.IsDeleted).ToDictionary(it => it.Number);

            // Only accounts that exist; the rest are reported.
            var toDelete = accountNumbers.Distinct().Where(accounts.ContainsKey).Select(it => accounts[it]).ToList();
            // Numbers are compared against non-deleted accounts only, so an account already
            // deleted lands here.
            var notFound = accountNumbers.Distinct().Where(it => !accounts.ContainsKey(it)).ToList();
            if (toDelete.Count == 0)
            {
                return new ConversionSetupResult(false, "None of the accounts are in the chart of accounts (or they are not posting accounts): " + string.Join(", ", notFound) + ".");
            }
            // The question lists number and name of each account that will be tried.
            if (!Confirmed($"Slet {toDelete.Count} konti i kontoplanen: {string.Join(", ", toDelete.Select(it => $"{it.Number} {it.DisplayName}"))}? Sapera sletter kun konti, der ikke er i brug."))
            {
                return new ConversionSetupResult(false, "Not confirmed: nothing deleted.");
            }

            // Deletion goes through a different client than the lookup and is keyed by the
            // account's id, not its number.
            var accountClient = _modelController.Resolve<IAccountApiServiceClient>();
            var deleted = new List<int>();
            var failed = new List<string>();
            foreach (var account in toDelete)
            {
                var response = accountClient.DeleteAccount(new DeleteAccountCommand { EntityId = account.Id }).UnwrapValue();
                // Any result code other than Success counts as refused and is reported with that
                // code.
                if (response.ResultCode == MarkAsDeletedResultCode.Success)
                {
                    deleted.Add(account.Number);
                }
                else
                {
                    failed.Add($"{account.Number} ({response.ResultCode})");
                }
            }

            // The result is true when at least one account went; asking for 1, 2 and 3 where 1 is
            // deleted, 2 refused and 3 missing gives "Deleted: 1. Not deleted (in use): 2 (code).
            // Not found: 3."
            return new ConversionSetupResult(deleted.Count > 0,
                "Deleted: " + (deleted.Count == 0 ? "none" : string.Join(", ", deleted)) + "."
                + (failed.Count > 0 ? " Not deleted (in use): " + string.Join(", ", failed) + "." : "")
                + (notFound.Count > 0 ? " Not found: " + string.Join(", ", notFound) + "." : ""));
        }

        /// <summary>
        /// Deletes creditor categories of the session unit, matched by trimmed name,
        /// case-insensitively, against either the system name or the display name.
        /// </summary>
        public ConversionSetupResult DeleteCreditorCategories(IReadOnlyList<string> names, bool dryRun)
        {
            if (names.Count == 0)
            {
                throw new ArgumentException("Give the categories.");
            }

            using var _ = Qualara.Core.Contract.Tokens.TokenContext.BeginScope(SessionToken());

            var organizationalUnitId = _modelController.ActiveSessionInfo.OrganizationalUnitId;
            var client = _modelController.Resolve<ICreditorCategoryApiServiceClient>();

            var categories = client.GetCreditorCategoriesByOrganizationalUnit(new GetCreditorCategoriesByOrganizationalUnitRequest { OrganizationalUnitId = Qualara.Core.Contract.Api.Optional.New(organizationalUnitId) }).UnwrapValue();
            // One name can match several categories, while a category matched by several names is
            // still taken once, since the filter runs over the categories.
            var found = categories.Where(category => names.Any(name => string.Equals(name.Trim(), category.SystemName, StringComparison.OrdinalIgnoreCase) || string.Equals(name.Trim(), category.DisplayName, StringComparison.OrdinalIgnoreCase))).ToList();
            // Unmatched names are reported untrimmed, as the caller gave them.
            var notFound = names.Where(name => !found.Any(category => string.Equals(name.Trim(), category.SystemName, StringComparison.OrdinalIgnoreCase) || string.Equals(name.Trim(), category.DisplayName, StringComparison.OrdinalIgnoreCase))).ToList();
            // When a name is missing, every category of the unit is listed so the caller can pick
            // the right name.
            var notFoundText = notFound.Count == 0 ? ""
                : $" Not found: {string.Join(", ", notFound)}. The unit's categories (name = system name): {CategoryList(categories.Select(it => (it.DisplayName, it.SystemName)))}.";
            if (found.Count == 0)
            {
                return new ConversionSetupResult(false, "None of the categories are in " + _modelController.ActiveSessionInfo.OrganizationalUnit + "." + notFoundText);
            }

            var namesText = string.Join(", ", found.Select(it => it.DisplayName));
            // Returns before the confirmation, with false because nothing was deleted.
            if (dryRun)
            {
                return new ConversionSetupResult(false, $"Dry run, nothing deleted: {found.Count} categories would go in {_modelController.ActiveSessionInfo.OrganizationalUnit}: {namesText}.{notFoundText} Show it and call again without dryRun when the user agrees.");
            }
            if (!Confirmed($"Slet {found.Count} kreditorkategorier i {_modelController.ActiveSessionInfo.OrganizationalUnit}: {namesText}? Leverandører på dem skal være flyttet først."))
            {
                return new ConversionSetupResult(false, "Not confirmed: nothing deleted.");
            }

            var deleted = new List<string>();
            var failed = new List<string>();
            foreach (var category in found)
            {
                // Each deletion is independent: a failed one is noted and the loop goes on with
                // the rest.
                var response = client.DeleteCreditorCategory(new DeleteCreditorCategoryCommand { EntityId = category.Id, OrganizationalUnitId = organizationalUnitId });
                if (response.IsFailed)
                {
                    // If the error has no message, the parentheses stay empty.
                    failed.Add(category.DisplayName + " (" + response.ErrorOrValue.Error?.Message + ")");
                    continue;
                }

                deleted.Add(category.DisplayName);
            }

            // True when at least one category went; the failed ones and the unmatched names follow
            // in the same text.
            return new ConversionSetupResult(deleted.Count > 0, "Deleted: " + (deleted.Count == 0 ? "none" : string.Join(", ", deleted)) + "." + (failed.Count > 0 ? " Not deleted: " + string.Join("; ", failed) + "." : "") + notFoundText);
        }

        /// <summary>
        /// Formats categories as "DisplayName = SystemName" separated by "; ", matching the "(name
        /// = system name)" hint in the not-found text.
        /// </summary>
        private static string CategoryList(IEnumerable<(string DisplayName, string SystemName)> categories) =>
            string.Join("; ", categories.Select(it => it.DisplayName + " = " + it.SystemName));

        /// <summary>
        /// Same flow as DeleteCreditorCategories, for debtor categories, with the name matching
        /// moved into the local function Matches.
        /// </summary>
        public ConversionSetupResult DeleteDebtorCategories(IReadOnlyList<string> names, bool dryRun)
        {
            if (names.Count == 0)
            {
                throw new ArgumentException("Give the categories.");
            }

            using var _ = Qualara.Core.Contract.Tokens.TokenContext.BeginScope(SessionToken());

            var organizationalUnitId = _modelController.ActiveSessionInfo.OrganizationalUnitId;
            var unitName = _modelController.ActiveSessionInfo.OrganizationalUnit;
            var client = _modelController.Resolve<IDebtorCategoryApiServiceClient>();

            var categories = client.GetDebtorCategoriesByOrganizationalUnit(new GetDebtorCategoriesByOrganizationalUnitRequest { OrganizationalUnitId = Qualara.Core.Contract.Api.Optional.New(organizationalUnitId) }).UnwrapValue();
            var found = categories.Where(category => names.Any(name => Matches(name, category))).ToList();
            var notFound = names.Where(name => !found.Any(category => Matches(name, category))).ToList();
            // A local function may be declared after the lines that use it; this one trims the
            // name and compares case-insensitively with both names.
            bool Matches(string name, DebtorCategory category) => string.Equals(name.Trim(), category.SystemName, StringComparison.OrdinalIgnoreCase) || string.Equals(name.Trim(), category.DisplayName, StringComparison.OrdinalIgnoreCase);
            var notFoundText = notFound.Count == 0 ? ""
                : $" Not found: {string.Join(", ", notFound)}. The unit's categories (name = system name): {CategoryList(categories.Select(it => (it.DisplayName, it.SystemName)))}.";
            if (found.Count == 0)
            {
                return new ConversionSetupResult(false, "None of the categories are in " + unitName + "." + notFoundText);
            }

            var namesText = string.Join(", ", found.Select(it => it.DisplayName));
            if (dryRun)
            {
                return new ConversionSetupResult(false, $"Dry run, nothing deleted: {found.Count} categories would go in {unitName}: {namesText}.{notFoundText} Show it and call again without dryRun when the user agrees.");
            }
            // Asked only after the dry-run check, so a dry run never prompts the user.
            if (!Confirmed($"Slet {found.Count} debitorkategorier i {unitName}: {namesText}? Kunder på dem skal være flyttet først."))
            {
                return new ConversionSetupResult(false, "Not confirmed: nothing deleted.");
            }

            var deleted = new List<string>();
            var failed = new List<string>();
            foreach (var category in found)
            {
                // The unit id is sent with the category id, as in the creditor variant.
                var response = client.DeleteDebtorCategory(new DeleteDebtorCategoryCommand { EntityId = category.Id, OrganizationalUnitId = organizationalUnitId });
                if (response.IsFailed)
                {
                    failed.Add(category.DisplayName + " (" + response.ErrorOrValue.Error?.Message + ")");
                    continue;
                }

                deleted.Add(category.DisplayName);
            }

            // Success means at least one deletion, even if others failed or some names were not
            // found.
            return new ConversionSetupResult(deleted.Count > 0, "Deleted: " + (deleted.Count == 0 ? "none" : string.Join(", ", deleted)) + "." + (failed.Count > 0 ? " Not deleted: " + string.Join("; ", failed) + "." : "") + notFoundText);
        }
    }
}
