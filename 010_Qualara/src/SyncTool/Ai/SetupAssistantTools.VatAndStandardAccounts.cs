/*
 * Builds the finance fixes that the setup chat can preview and then apply, plus one read of the
 * standard-chart mapping. Both write methods first load the organisation's chart of accounts, and
 * the VAT types or standard chart they need. They then walk the requested changes and turn each
 * one into either a problem message or a PlannedChange, which pairs preview text with a deferred
 * update call. The two lists then go to ApplyFinanceFix together with dryRun. Each public method
 * opens a token scope from the active session before any service call and disposes it on return.
 */
using Qualara.Accounting.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Tokens;
using Qualara.SyncTool.Common;

namespace Qualara.SyncTool.Ai;

/// <summary>
/// Write tools the setup-and-fix chat uses. Every write tool builds a preview of the planned
/// changes (dryRun) so the chat can summarise and ask, and only executes on the confirmed call.
/// </summary>
public sealed partial class SetupAssistantTools : ISetupAssistantTools
{
    /// <summary>
    /// Corrects the standard VAT type and/or the accounts (ordinary, used VAT and EU) on named
    /// VAT types. The existing rates are kept; a rate from the change is only used where the
    /// VAT type has none.
    /// </summary>
    public FinanceFixResult SetVatTypeAccounts(IReadOnlyList<VatTypeAccountChange> changes, bool dryRun)
    {
        using IDisposable scope = TokenContext.BeginScope(_modelController.ActiveSessionInfo.Token);
        var organizationalUnitId = _modelController.ActiveSessionInfo.OrganizationalUnitId;

        // Keyed by account number; it resolves the numbers the chat gives and, through
        // AccountLabel, names the accounts a VAT type currently points to.
        Dictionary<int, FinancialAccount> byNumber = LoadFinancialAccountsByNumber(organizationalUnitId);
        // All VAT types of the unit are fetched once, and each requested change is then matched
        // against this list in memory.
        List<VatType> vatTypes = _modelController.Resolve<IVatTypeApiServiceClient>()
            .GetAllVatTypes(new GetAllVatTypesRequest { OrganizationalUnitId = organizationalUnitId.ToOptional() })
            .UnwrapValue().ToList();

        var problems = new List<string>();
        var actions = new List<PlannedChange>();
        // Standard VAT types are fetched lazily, only when some change names one, and at most once
        // per call.
        List<StandardVatType>? standards = null;

        foreach (VatTypeAccountChange item in changes)
        {
            // The foreach variable is read-only, so it is copied here so that the used-VAT remap
            // further down can replace it with a `with` copy.
            VatTypeAccountChange change = item;
            // Only the requested code is trimmed, and the match ignores case, so " s1 " finds a
            // VAT type coded "S1".
            VatType? vatType = vatTypes.FirstOrDefault(it =>
                string.Equals(it.Code, change.Code.Trim(), StringComparison.OrdinalIgnoreCase));
            if (vatType is null)
            {
                // The message lists every existing code and name so the chat can pick a valid one
                // on its next attempt.
                problems.Add(
                    $"Momstype '{change.Code}' findes ikke. Der er: {string.Join(", ", vatTypes.Select(it => $"{it.Code} {it.DisplayName}"))}.");
                continue;
            }

            string label = $"Momstype {vatType.Code} {vatType.DisplayName}";
            // A change that asks for nothing is reported rather than silently skipped.
            if (change.Account is null && change.UsedVatAccount is null && change.EuIncomingAccount is null
                && change.EuReverseAccount is null && string.IsNullOrWhiteSpace(change.StandardVatType))
            {
                problems.Add($"{label}: hverken konto, brugtmomskonto, EU-konti eller standardmomstype angivet."
                    + " Kontoudtoget viser dem: brug list_vat_types.");
                continue;
            }

            string? standardCode = Trimmed(change.StandardVatType);
            if (standardCode is not null)
            {
                // `??=` keeps the fetch to the first change that names a standard VAT type.
                standards ??= _modelController.Resolve<IStandardVatTypeApiServiceClient>()
                    .GetAllStandardVatTypes(new GetAllStandardVatTypesRequest()).UnwrapValue().ToList();
                // Code is searched across all standards before CodeNew, so a Code match wins even
                // if another entry's CodeNew also equals the text.
                StandardVatType? standard = standards.FirstOrDefault(it =>
                    string.Equals(it.Code, standardCode, StringComparison.OrdinalIgnoreCase))
                    ?? standards.FirstOrDefault(it =>
                        string.Equals(it.CodeNew, standardCode, StringComparison.OrdinalIgnoreCase));
                if (standard is null)
                {
                    problems.Add($"{label}: standardmomstypen '{standardCode}' findes ikke (list_standard_chart med kind vat_types viser dem).");
                }
                else if (vatType.StandardVatTypeId == standard.Id)
                {
                    // Asking for the standard the type already has only produces a message and no
                    // action.
                    problems.Add($"{label}: har allerede standardmomstypen {standard.Code} {standard.DisplayName}.");
                }
                else
                {
                    // The current standard is shown as "–" when the type has none or its id is not
                    // in the fetched list.
                    StandardVatType? current = standards.FirstOrDefault(it => it.Id == vatType.StandardVatTypeId);
                    actions.Add(new PlannedChange(
                        $"{label}: standardmomstype {(current is null ? "–" : $"{current.Code} {current.DisplayName}")} → {standard.Code} {standard.DisplayName}",
                        () => _modelController.Resolve<IVatTypeApiServiceClient>().UpdateVatType(new UpdateVatTypeCommand
                        {
                            EntityId = vatType.Id,
                            ModelUpdates = [new ChangeVatTypePropertiesModelUpdate { StandardVatTypeId = Optional.New<int?>(standard.Id) }],
                        }).EnsureSuccess()));
                }
            }

            // A type without an ordinary rate but with a used-VAT rate: the given account is
            // meant as its used-VAT account.
            if (change.UsedVatAccount is null
                && vatType.Rate == 0m && vatType.UsedVatRate is > 0m && change is { Account: not null })
            {
                // Example: a type with Rate 0 and UsedVatRate 25 gets Account 5710 and no used
                // rate; the change becomes UsedVatAccount 5710, and the used-VAT branch below then
                // takes 25 from the type. A null Rate does not match `== 0m`, so no remap happens
                // in that case.
                change = change with { UsedVatAccount = change.Account, UsedVatRate = change.UsedVatRate ?? change.Rate, Account = null };
            }

            if (change.Account is int accountNumber)
            {
                // A null result means no action for this number; this method adds no message of
                // its own here.
                FinancialAccount? account = UsableAccount(byNumber, accountNumber, label, problems);
                if (account is not null)
                {
                    // The account the type already uses is reported, not re-sent.
                    if (vatType.AccountId == account.Id)
                    {
                        problems.Add($"{label}: står allerede på {account.Number} {account.DisplayName}.");
                    }
                    else if ((vatType.Rate ?? change.Rate) is not decimal rate)
                    {
                        // The type's own rate is preferred, and change.Rate is used only when the
                        // type has none, so reaching this line means both are null.
                        problems.Add($"{label}: har ingen momssats — angiv rate, eller sæt satsen i Sapera.");
                    }
                    else
                    {
                        // SetVatTypeDetailsModelUpdate carries the deduction rate alongside
                        // account and rate, so the current value is re-sent to leave it as it was.
                        decimal? deductionRate = vatType.DeductionRate; // keep as-is
                        // Example: type Rate 25 with change Rate 12 sends 25, and the preview says
                        // the rate is unchanged.
                        actions.Add(new PlannedChange(
                            $"{label}: konto {AccountLabel(byNumber, vatType.AccountId)} → {account.Number} {account.DisplayName} (sats {rate:0.##} % uændret)",
                            () => _modelController.Resolve<IVatTypeApiServiceClient>().UpdateVatType(
                                new UpdateVatTypeCommand
                                {
                                    EntityId = vatType.Id,
                                    ModelUpdates = [new SetVatTypeDetailsModelUpdate
                                    {
                                        AccountId = account.Id,
                                        Rate = rate,
                                        DeductionRate = Optional.New(deductionRate),
                                    }],
                                }).EnsureSuccess()));
                    }
                }
            }

            // Also reached for an Account that the remap above moved here; it follows the same
            // pattern but uses the used-VAT rate and account.
            if (change.UsedVatAccount is int usedNumber)
            {
                FinancialAccount? usedAccount = UsableAccount(byNumber, usedNumber, $"{label} (brugtmoms)", problems);
                if (usedAccount is not null)
                {
                    if (vatType.UsedVatAccountId == usedAccount.Id)
                    {
                        problems.Add($"{label}: brugtmomskontoen er allerede {usedAccount.Number} {usedAccount.DisplayName}.");
                    }
                    else if ((vatType.UsedVatRate ?? change.UsedVatRate) is not decimal usedRate)
                    {
                        problems.Add($"{label}: har ingen brugtmomssats — angiv usedVatRate, eller sæt den i Sapera.");
                    }
                    else
                    {
                        // The used-VAT update sends only account and rate, with no deduction rate.
                        actions.Add(new PlannedChange(
                            $"{label}: brugtmomskonto {AccountLabel(byNumber, vatType.UsedVatAccountId)} → {usedAccount.Number} {usedAccount.DisplayName} (sats {usedRate:0.##} % uændret)",
                            () => _modelController.Resolve<IVatTypeApiServiceClient>().UpdateVatType(
                                new UpdateVatTypeCommand
                                {
                                    EntityId = vatType.Id,
                                    ModelUpdates = [new Qualara.Accounting.Web.ServiceClients.SetVatTypeUsedDetailsModelUpdate
                                    {
                                        AccountId = usedAccount.Id,
                                        Rate = usedRate,
                                    }],
                                }).EnsureSuccess()));
                    }
                }
            }

            // Without any EU account in the change, this item is finished after the ordinary and
            // used-VAT parts.
            if (change.EuIncomingAccount is null && change.EuReverseAccount is null)
            {
                continue;
            }

            // A side that is not given falls back to the account the type already has, so one EU
            // account can be changed alone when the other is already set.
            FinancialAccount? euIncoming = change.EuIncomingAccount is int incomingNumber
                ? UsableAccount(byNumber, incomingNumber, $"{label} (EU-købsmoms)", problems)
                : vatType.EuIncomingVatAccount;
            FinancialAccount? euReverse = change.EuReverseAccount is int reverseNumber
                ? UsableAccount(byNumber, reverseNumber, $"{label} (moms af EU-køb/omvendt betalingspligt)", problems)
                : vatType.EuReverseVatAccount;
            // A number that was given but could not be used stops the EU part, and no fallback is
            // tried.
            if ((change.EuIncomingAccount is not null && euIncoming is null)
                || (change.EuReverseAccount is not null && euReverse is null))
            {
                continue; // the bad number is already in problems
            }

            // Both EU accounts must end up set, because the update always writes them as a pair.
            if (euIncoming is null || euReverse is null)
            {
                problems.Add($"{label}: både EU-købsmomskonto og modkonto skal være sat — angiv den der mangler.");
                continue;
            }

            // The update is skipped only when both sides are unchanged; if just one differs, both
            // are sent again.
            if (vatType.EuIncomingVatAccount?.Id == euIncoming.Id && vatType.EuReverseVatAccount?.Id == euReverse.Id)
            {
                problems.Add($"{label}: EU-kontiene er allerede {euIncoming.Number} og {euReverse.Number}.");
                continue;
            }

            // change.Rate is shared with the ordinary account part, and here it is used only when
            // the type has no EU rate.
            if ((vatType.EuVatRate ?? change.Rate) is not decimal euRate)
            {
                problems.Add($"{label}: har ingen EU-momssats — angiv rate, eller sæt den i Sapera.");
                continue;
            }

            // Plain ids are captured by the closure instead of the account objects.
            int incomingId = euIncoming.Id;
            int reverseId = euReverse.Id;
            actions.Add(new PlannedChange(
                $"{label}: EU-købsmoms {AccountLabel(byNumber, vatType.EuIncomingVatAccount?.Id)} → {euIncoming.Number} {euIncoming.DisplayName}, modkonto {AccountLabel(byNumber, vatType.EuReverseVatAccount?.Id)} → {euReverse.Number} {euReverse.DisplayName} (sats {euRate:0.##} % uændret)",
                () => _modelController.Resolve<IVatTypeApiServiceClient>().UpdateVatType(
                    new UpdateVatTypeCommand
                    {
                        EntityId = vatType.Id,
                        ModelUpdates = [new SetVatTypeEuDetailsModelUpdate
                        {
                            IncomingAccountId = incomingId,
                            ReverseAccountId = reverseId,
                            Rate = euRate,
                        }],
                    }).EnsureSuccess()));
        }

        // All actions and problems from every change go into one result under a single title.
        return ApplyFinanceFix("Ret konti på momstyper", actions, problems, dryRun);
    }

    /// <summary>
    /// Returns the full mapping, or, when onlyUnmapped is set, new lists keeping only accounts and
    /// VAT types with no StandardNumber.
    /// </summary>
    public StandardMapping GetStandardMapping(bool onlyUnmapped)
    {
        using IDisposable scope = TokenContext.BeginScope(_modelController.ActiveSessionInfo.Token);
        StandardMapping mapping = StandardChartMapping.Read(_modelController, _modelController.ActiveSessionInfo.OrganizationalUnitId);
        if (!onlyUnmapped)
        {
            return mapping;
        }

        return new StandardMapping(
            mapping.Accounts.Where(it => it.StandardNumber is null).ToList(),
            mapping.VatTypes.Where(it => it.StandardNumber is null).ToList());
    }

    /// <summary>
    /// Maps chart accounts to financial standard accounts, using the same preview-then-apply flow
    /// as the VAT method.
    /// </summary>
    public FinanceFixResult SetStandardAccounts(IReadOnlyList<StandardAccountChange> changes, bool dryRun)
    {
        using IDisposable scope = TokenContext.BeginScope(_modelController.ActiveSessionInfo.Token);
        var organizationalUnitId = _modelController.ActiveSessionInfo.OrganizationalUnitId;

        Dictionary<int, FinancialAccount> byNumber = LoadFinancialAccountsByNumber(organizationalUnitId);
        // Only Financial standard accounts are kept, so sums and headings count as missing.
        // Grouping by number keeps the first entry for a repeated number, so ToDictionary does not
        // fail on duplicates.
        Dictionary<int, StandardAccount> standardByNumber = _modelController.Resolve<IStandardAccountApiServiceClient>()
            .GetAllStandardAccounts(new GetAllStandardAccountsRequest())
            .UnwrapValue()
            .Where(it => it.Kind == StandardAccountKind.Financial)
            .GroupBy(it => it.Number)
            .ToDictionary(it => it.Key, it => it.First());
        // A reverse index used only to label the current mapping; a mapping to a non-financial
        // standard shows as "–".
        Dictionary<int, StandardAccount> standardById = standardByNumber.Values.ToDictionary(it => it.Id);

        var problems = new List<string>();
        var actions = new List<PlannedChange>();

        foreach (StandardAccountChange change in changes)
        {
            if (!byNumber.TryGetValue(change.Account, out FinancialAccount? account))
            {
                problems.Add($"Konto {change.Account} findes ikke i kontoplanen.");
                continue;
            }

            // A number that is absent or not Financial gives the same message.
            if (!standardByNumber.TryGetValue(change.StandardAccount, out StandardAccount? standard))
            {
                problems.Add($"Konto {change.Account}: standardkonto {change.StandardAccount} findes ikke, eller er en sum eller overskrift (list_standard_chart viser dem).");
                continue;
            }

            // Unlike the VAT method, an unchanged mapping is dropped without a problem message.
            if (account.StandardAccountId == standard.Id)
            {
                continue; // already mapped — the preview need not mention it
            }

            string current = account.StandardAccountId is int standardId && standardById.TryGetValue(standardId, out StandardAccount? existing)
                ? $"{existing.Number} {existing.DisplayName}" : "–";
            actions.Add(new PlannedChange(
                $"Konto {account.Number} {account.DisplayName}: standardkonto {current} → {standard.Number} {standard.DisplayName}",
                () => _modelController.Resolve<IFinancialAccountApiServiceClient>().UpdateFinancialAccount(
                    new UpdateFinancialAccountCommand
                    {
                        EntityId = account.Id,
                        ModelUpdates = [new ChangeFinancialAccountModelUpdate { StandardAccountId = Optional.New<int?>(standard.Id) }],
                    }).EnsureSuccess()));
        }

        // An empty change list yields a result with no actions and no problems.
        return ApplyFinanceFix("Sæt standardkonti (SAF-T)", actions, problems, dryRun);
    }
}
