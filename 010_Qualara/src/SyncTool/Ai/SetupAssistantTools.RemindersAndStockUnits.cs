/*
 * Adds tools that read the standard accounts and VAT codes, plan changes to the reminder steps and
 * reminder email, and point each financial setup at a reminder draft, plus private helpers that
 * load stock units, stock setup overrides and stock drafts. Each public tool opens a token scope
 * from the active session and reads the current state through resolved service clients. It then
 * builds a list of PlannedChange entries whose actions hold the write calls, so building the list
 * sends no update. The list, any collected errors and the dryRun flag go to ApplyFinanceFix, and
 * its result may get extra text appended.
 */
using System.ComponentModel;
using Qualara.Accounting.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Tokens;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.SyncTool.Common;
using Qualara.Security.Web.ServiceClients;

namespace Qualara.SyncTool.Ai;

/// <summary>Read/write tools for the careful parts of setting up a new Saphire installation — the ones a
/// consultant otherwise clicks through customer by customer: accounts, VAT types, stock drafts and rykker
/// settings. Documented writes only, each previewed (dryRun) and confirmed in the panel.</summary>
public sealed partial class SetupAssistantTools : ISetupAssistantTools
{
    /// <summary>
    /// Builds formatted rows: financial-kind standard accounts as "number name", or VAT types as
    /// "code name (declaration)", with the bracket left out when the declaration is blank. The rows
    /// are sorted by number or code, then filtered by the search text.
    /// </summary>
    public IReadOnlyList<string> ListStandardChart(
        [Description("'accounts' (the standardkontoplan: \"4911 E-mobility omsætning, Omsætning\") or 'vat_types' (the standard momskoder: \"T20 Salg af varer i EU med 20 procent moms, Tilmelding til EU-omsætningskontrol\").")]
        string kind,
        [Description("Text to look for inside those. Two-digit prefixes (40-49) make useful range searches; omit for the whole list.")]
        string? search = null)
    {
        using var _ = TokenContext.BeginScope(_modelController.ActiveSessionInfo.Token);
        // The kind is trimmed and lower-cased, so " Accounts " still matches. Any other value
        // throws before the search term is looked at.
        IEnumerable<string> rows = kind.Trim().ToLowerInvariant() switch
        {
            // Only the financial group:
            "accounts" => _modelController.Resolve<IStandardAccountApiServiceClient>().GetAllStandardAccounts(new GetAllStandardAccountsRequest()).UnwrapValue()
                .Where(it => it.Kind == StandardAccountKind.Financial)
                .OrderBy(it => it.Number)
                .Select(it => $"{it.Number} {it.DisplayName}"),
            "vat_types" => _modelController.Resolve<IStandardVatTypeApiServiceClient>().GetAllStandardVatTypes(new GetAllStandardVatTypesRequest()).UnwrapValue()
                .OrderBy(it => it.Code)
                .Select(it => it.Code + " " + it.DisplayName + (string.IsNullOrWhiteSpace(it.Declaration) ? "" : " (" + it.Declaration + ")")),
            _ => throw new ArgumentException("kind must be 'accounts' or 'vat_types', not '" + kind + "'."),
        };

        // A null term keeps every row. Otherwise the match is a case-insensitive substring test
        // against the whole formatted row, so "49" hits "4911 …" but also any name or declaration
        // that contains "49".
        var term = Trimmed(search);
        return rows.Where(it => term is null || it.Contains(term, StringComparison.OrdinalIgnoreCase)).ToList();
    }

    /// <summary>
    /// Reads the current reminder setup once and compares each requested value against it. One
    /// planned change is made per step that really differs, plus one each for the email subject and
    /// body.
    /// </summary>
    public FinanceFixResult SetReminderSetup(
        [Description("The rykkere to change — possibly just a few. step = 1, 2 or 3.")]
        IReadOnlyList<ReminderStepChange> steps,
        [Description("New subject of the rykker email — null leaves it alone. '%FinancialCaseIdentifier%' in it becomes the customer's case number; '%DebtorName%' in the body becomes the customer's name.")]
        string? emailSubject,
        [Description("New text of the rykker email — null leaves it alone.")]
        string? emailBody,
        bool dryRun)
    {
        using var _ = TokenContext.BeginScope(_modelController.ActiveSessionInfo.Token);
        var client = _modelController.Resolve<IReminderSetupApiServiceClient>();
        GetResult<ReminderSetup> setupResult = client.GetReminderSetup(new GetReminderSetupRequest()).UnwrapValue();
        // Any result code other than Success leaves setup null. Every "current" value below then
        // reads as absent, so each supplied value counts as a change.
        ReminderSetup? setup = setupResult.ResultCode == GetResultCode.Success ? setupResult.UnwrapValue() : null;

        // Step n is found at index n-1. Each entry is null when the setup or that step is missing.
        ReminderStepSetup?[] steps3 = [setup?.Reminder1, setup?.Reminder2, setup?.Reminder3];
        var errors = new List<string>();
        var changes = new List<PlannedChange>();
        foreach (ReminderStepChange change in steps)
        {
            // An out-of-range step is recorded as an error and skipped, which also keeps the index
            // into steps3 within 0–2. The other steps are still processed.
            if (change.Step is < 1 or > 3)
            {
                errors.Add($"Rykker {change.Step}: Sapera har rykker 1, 2 og 3.");
                continue;
            }
            // A negative days or fee value rejects the whole step, including its valid fields.
            if (change.Days is < 0 || change.FeeAmount is < 0)
            {
                errors.Add($"Rykker {change.Step}: dage og gebyr kan ikke være negative.");
                continue;
            }

            ReminderStepSetup? current = steps3[change.Step - 1];
            var sentence = new List<string>();
            var update = new ChangeReminderStepSetupModelUpdate();
            // A null value leaves the field alone, and a value equal to the current one is
            // skipped. Example: current days 10 and requested 14 gives "dage 10 → 14"; requested
            // 10 adds nothing.
            if (change.Days.HasValue && change.Days.Value != current?.ReminderDays)
            {
                update.ReminderDays = Optional.New<int?>(change.Days.Value);
                sentence.Add($"dage {current?.ReminderDays?.ToString() ?? "–"} → {change.Days.Value}");
            }
            if (change.FeeAmount.HasValue && change.FeeAmount.Value != current?.ReminderFeeAmount)
            {
                update.ReminderFeeAmount = Optional.New<decimal?>(change.FeeAmount.Value);
                sentence.Add($"gebyr {current?.ReminderFeeAmount?.ToString("0.00") ?? "–"} → {change.FeeAmount.Value:0.00} kr.");
            }
            // The comparison is by string value, so an empty text against a null current text
            // still counts as a change.
            if (change.FeeText is { } feeText && feeText != current?.ReminderFeeText)
            {
                update.ReminderFeeText = feeText.ToOptionalNullableRefType();
                sentence.Add($"gebyrtekst \"{current?.ReminderFeeText}\" → \"{feeText}\"");
            }
            if (change.Text is { } text && text != current?.ReminderText)
            {
                update.ReminderText = text.ToOptionalNullableRefType();
                sentence.Add($"rykkertekst → \"{Clip(text)}\"");
            }
            // When no field of this step differs, no planned change is added for it.
            if (sentence.Count == 0) continue;

            // The closure keeps this iteration's step number and update object for when the action
            // runs later.
            var step = change.Step;
            changes.Add(new PlannedChange($"Rykker {step}: {string.Join(", ", sentence)}", () =>
            {
                // Only the slot for this step carries the update. The other two stay default, so
                // each command touches a single step.
                var command = new UpdateReminderSetupCommand
                {
                    ReminderStep1Update = step == 1 ? update.ToOptional() : default,
                    ReminderStep2Update = step == 2 ? update.ToOptional() : default,
                    ReminderStep3Update = step == 3 ? update.ToOptional() : default,
                };
                client.UpdateReminderSetup(command).EnsureSuccess();
            }));
        }

        // Subject and body each become their own command. Null leaves them unchanged, and text
        // equal to the current text adds nothing.
        if (emailSubject is not null && emailSubject != setup?.EmailSubject)
            changes.Add(new PlannedChange($"E-mailens emne \"{setup?.EmailSubject}\" → \"{emailSubject}\"", () =>
                client.UpdateReminderSetup(new UpdateReminderSetupCommand { EmailSubject = emailSubject.ToOptionalNullableRefType() }).EnsureSuccess()));
        if (emailBody is not null && emailBody != setup?.EmailBody)
            changes.Add(new PlannedChange($"E-mailens tekst → \"{Clip(emailBody)}\"", () =>
                client.UpdateReminderSetup(new UpdateReminderSetupCommand { EmailBody = emailBody.ToOptionalNullableRefType() }).EnsureSuccess()));

        FinanceFixResult result = ApplyFinanceFix("Ret rykkerflow", changes, errors, dryRun);
        // A real run returns ApplyFinanceFix's result unchanged; only a preview gets the extra
        // text below.
        if (!dryRun) return result;

        // On a preview: the whole flow as it stands before the changes, so the panel can show both.
        var overview = string.Join(" ", steps3.Select((it, index) =>
            $"Rykker {index + 1}: {it?.ReminderDays?.ToString() ?? "–"} dage, {it?.ReminderFeeAmount?.ToString("0.00") ?? "–"} kr. ({it?.ReminderFeeText ?? "–"})"));
        // The summary is built from steps3, so it shows the values from before the planned
        // changes, with "–" where a value is missing.
        return result with { Message = $"{result.Message} Nu: {overview} E-mail: \"{setup?.EmailSubject}\" / \"{Clip(setup?.EmailBody)}\". %DebtorName% i teksten bliver til debitorens navn." };
    }

    /// <summary>
    /// Makes sure a draft with the given identifier exists, creating it from a copy of a normal
    /// draft when needed. It then plans to point each distinct financial setup at that draft,
    /// unless the setup already names another existing draft.
    /// </summary>
    public FinanceFixResult SetReminderDraft(
        [Description("Identifier for the draft that takes over as rykkerkladden (letters, digits, underscores, dots). If it already exists, the setups are just pointed at it.")]
        string identifier,
        [Description("Display name (Visningsnavn) for that draft, e.g. 'Rykkergebyrer'. Only used when the draft has to be created.")]
        string displayName,
        bool dryRun)
    {
        // A blank identifier becomes "Rykker". Every character outside ASCII letters, digits,
        // underscore and dot becomes an underscore, so "Rykker gebyr!" turns into "Rykker_gebyr_"
        // and "æ" turns into "_".
        identifier = System.Text.RegularExpressions.Regex.Replace(string.IsNullOrWhiteSpace(identifier) ? "Rykker" : identifier.Trim(), @"[^._a-zA-Z0-9]", "_");
        displayName = string.IsNullOrWhiteSpace(displayName) ? "Rykkergebyrer" : displayName.Trim();

        using var _ = TokenContext.BeginScope(_modelController.ActiveSessionInfo.Token);
        var ouId = _modelController.ActiveSessionInfo.OrganizationalUnitId;
        var draftClient = _modelController.Resolve<IDraftApiServiceClient>();
        // The non-deleted kladder, for two things: to find one to copy and to check whether the identifier
        // already points at one.
        var drafts = draftClient.GetAllDrafts(new GetAllDraftsRequest()).UnwrapValue().Where(it => !it.IsDeleted).ToList();
        // The ordinal comparer makes the lookup case-sensitive, so "rykker" and "Rykker" are
        // different identifiers.
        var knownIdentifiers = drafts.Select(it => it.Identifier).ToHashSet(StringComparer.Ordinal);

        var changes = new List<PlannedChange>();
        var errors = new List<string>();
        if (!knownIdentifiers.Contains(identifier))
        {
            // Copy nummerserie and kladdetype from an existing kladde instead of guessing the company's numbering:
            // a normal one (not the system's own, not hidden, not a cost kladde, not auto-fill), the DailyOperationDraft
            // first, then one whose OU matches the active session's OU — falling back to any OU-less one, then any normal
            // one at all. DefaultSelectedCell carries over too, so the new kladde opens with the same cell selected.
            Draft? source = drafts
                .Where(it => !it.IsSystem && !it.IsHidden && !it.IsCostDraft && !it.IsAutoBookPossible && it.AppendixNumberSeries is not null && it.DraftType is not null)
                .OrderBy(it => it.Identifier == "DailyOperationDraft" ? 0 : 1)
                .ThenBy(it => it.OrganizationalUnitId == ouId ? 0 : it.OrganizationalUnitId is null ? 1 : 2)
                .ThenBy(it => it.Id)
                .FirstOrDefault();
            // With no usable source draft, the method returns a failed result at once, even on a
            // preview. No setups are read and nothing is planned.
            if (source is null) return new FinanceFixResult(dryRun, false, "Ingen almindelig kladde at tage nummerserie og kladdetype fra: opret rykkerkladden i Sapera og kald igen med dens identifier.", Array.Empty<string>(), Array.Empty<string>(), null);

            var command = new CreateDraftCommand
            {
                Identifier = identifier,
                DisplayName = displayName,
                AppendixNumberSeriesId = source.AppendixNumberSeries.Id,
                DraftTypeId = source.DraftType.Id,
                DefaultSelectedCell = source.DefaultSelectedCell,
                OrganizationalUnitId = ouId.ToOptional(),
            };
            // A plain kladde: no automatic filling, no cost kladde, not hidden; entry type and VAT handling as the source.
            command.ModelUpdates.Add(new ChangeDraftModelUpdate
            {
                DefaultEntryTypeId = source.DefaultEntryTypeId.ToOptional(),
                IsAutoBookPossible = false.ToOptional(),
                IsCostDraft = false.ToOptional(),
                IsHidden = false.ToOptional(),
                SkipSetDraftEntriesVatTypeAutomatically = source.SkipSetDraftEntriesVatTypeAutomatically.ToOptional(),
            });
            // The creation is added to the list before any setup change. The description names the
            // source draft whose series and type are copied.
            changes.Add(new PlannedChange($"Opret kladden \"{displayName}\" ({identifier}) med bilagsnummerserie og kladdetype som \"{source.DisplayName}\"", () => draftClient.CreateDraft(command).EnsureSuccess()));
        }

        // Point every organization unit's setup at the rykkerkladde — units whose setup already names another existing
        // kladde keep it.
        var setupClient = _modelController.Resolve<IFinancialSetupApiServiceClient>();
        // Collects "unit keeps identifier" notes for units left alone, so they can be appended to
        // the message.
        var keptOthers = new List<string>();
        // Holds setup ids already seen. A setup shared by several units is planned only once,
        // under the first unit's name.
        var handled = new HashSet<int>();
        foreach (OrganizationalUnit unit in _modelController.Resolve<IOrganizationalUnitApiServiceClient>().GetOrganizationalUnits(new GetOrganizationalUnitsRequest()).UnwrapValue())
        {
            FinancialSetup? setup = setupClient.GetFinancialSetupByOrganizationUnit(new GetFinancialSetupByOrganizationUnitRequest { OrganizationUnitId = unit.Id }).UnwrapValue().GetValueOrDefault();
            // Units without a financial setup are skipped, as are setups already handled through
            // another unit.
            if (setup is null || !handled.Add(setup.Id)) continue;

            var current = setup.ReminderDraftIdentifier;
            // A setup that already names this identifier needs no change.
            if (current == identifier) continue;
            // A setup naming another non-deleted draft is kept and reported. One naming nothing,
            // or an identifier not among the non-deleted drafts, is repointed, and the description
            // marks the missing one.
            if (current is not null && knownIdentifiers.Contains(current)) { keptOthers.Add($"{unit.DisplayName} beholder {current}"); continue; }

            // The id is copied so the deferred action updates this setup and not the loop's last
            // one.
            var setupId = setup.Id;
            changes.Add(new PlannedChange($"{unit.DisplayName}: rykkerkladde {(current is null ? "–" : current + " (findes ikke)")} → {identifier}", () =>
                setupClient.UpdateFinancialSetup(new UpdateFinancialSetupCommand { FinancialSetupId = setupId, ReminderDraftIdentifier = identifier.ToOptionalNullableRefType() }).EnsureSuccess()));
        }

        FinanceFixResult applied = ApplyFinanceFix("Sæt rykkerkladde", changes, errors, dryRun);
        // The kept list is appended only when at least one unit kept its own draft.
        return keptOthers.Count == 0 ? applied : applied with { Message = $"{applied.Message} Uændret: {string.Join("; ", keptOthers)}." };
    }

    /// <summary>Org units that keep their own stock (their stock setting points at themselves), with their names
    /// where known and their id otherwise.</summary>
    private List<(int Id, string Name)> LoadStockUnits()
    {
        // ToDictionary throws if the unit list holds the same id twice.
        Dictionary<int, string> names = _modelController.Resolve<IOrganizationalUnitApiServiceClient>()
            .GetOrganizationalUnits(new GetOrganizationalUnitsRequest()).UnwrapValue()
            .ToDictionary(it => it.Id, it => it.DisplayName);
        // Keeps only settings whose unit is its own stock unit, and drops ids of zero or below. A
        // unit with no known name gets its id as text.
        return _modelController.Resolve<IStockSetupApiServiceClient>().GetStockSetup(new GetStockSetupRequest()).UnwrapValue()
            .StockOuSettings.Where(it => it.OrganizationalUnitId == it.StockOrganizationalUnitId && it.OrganizationalUnitId > 0)
            .Select(it => (it.OrganizationalUnitId, names.GetValueOrDefault(it.OrganizationalUnitId) ?? it.OrganizationalUnitId.ToString()))
            .OrderBy(it => it.Item1).ToList();
    }

    private StockSetupOverrideInfo StockSetupFor(int ouId) =>
        _modelController.Resolve<IStockSetupApiServiceClient>().GetStockSetupOverride(new GetStockSetupOverrideRequest { OrganizationalUnitId = ouId.ToOptional() }).UnwrapValue().GetValueOrDefault();

    /// <summary>Every non-deleted stock draft, fetched a page of 100 at a time.</summary>
    private List<StockDraft> LoadStockDrafts()
    {
        var client = _modelController.Resolve<IStockDraftApiServiceClient>();
        var drafts = new List<StockDraft>();
        // Fetches pages of 100 and stops at the first short page. For example, 250 drafts take
        // offsets 0, 100 and 200, and the third page of 50 ends the loop. With exactly 200, one
        // extra empty page is fetched.
        for (int offset = 0; ; offset += 100)
        {
            StockDraftPageResult page = client.GetStockDraftPage(new GetStockDraftPageRequest { Offset = offset, Count = 100, IsDeletedOptions = BoolFilterOptions.No.ToOptional() }).UnwrapValue();
            drafts.AddRange(page.Entries);
            if (page.Entries.Count < 100) return drafts;
        }
    }

    /// <summary>Drafts pointed at by some stock setup override (the draft a transaction is put into automatically),
    /// excluded as regulering targets. A hidden draft, or one for settlement or internal transfer, is not a real
    /// regulering kladde either.</summary>
    private List<StockDraft> RegulationStockDrafts(List<StockDraft> drafts, IEnumerable<StockSetupOverrideInfo> setups)
    {
        // Gathers the purchase, incoming-transfer and outgoing-transfer draft ids of every
        // override. Overrides without such a draft add no id.
        var excluded = setups.SelectMany(it => new[] { it.DraftForPurchase?.Id, it.DraftForIncomingStockTransfer?.Id, it.DraftForOutgoingStockTransfer?.Id })
            .Where(it => it.HasValue).Select(it => it!.Value).ToHashSet();
        // A draft is kept only if it is not a settlement or internal-transfer kind, is not hidden
        // and is not one of the excluded ids.
        return drafts.Where(it => it.Kind is not (StockDraftKind.Settlement or StockDraftKind.InternalTransfer) && !it.IsHidden && !excluded.Contains(it.Id)).ToList();
    }
}
