/*
 * Plans and applies stock-related setup changes: stock drafts that post to the finance system,
 * stock transfer drafts, per-unit incoming transfer drafts, copies of stock drafts, and which
 * unit's stock each organizational unit uses. Each public method opens a token scope for the
 * active session. It then loads current state through the resolved service clients and validates
 * the input, collecting readable problems instead of throwing. Each intended write becomes a
 * PlannedChange made of a description and a closure, so nothing is written while the plan is
 * built. The plan, the problems and dryRun are then passed to ApplyFinanceFix.
 */
using Qualara.Accounting.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Tokens;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.Security.Web.ServiceClients;

namespace Qualara.SyncTool.Ai
{
    /// <summary>
    /// Kladdeopsætning i finansen: lagerkladder og overførselskladder.
    /// </summary>
    public sealed partial class SetupAssistantTools
    {
        /// <summary>
        /// Lader reguleringslagerkladderne danne finans i én finanskladde, peger lageropsætningernes
        /// lageroverførsel på samme kladde og sætter overførselskladder uden finans til kostpris.
        /// </summary>
        public FinanceFixResult SetStockDraftAccounting(string accountingDraftIdentifier, bool dryRun)
        {
            // Every service call below runs inside this scope, so the scope must stay open until
            // the method returns, including while ApplyFinanceFix runs the closures.
            using var _ = TokenContext.BeginScope(_modelController.ActiveSessionInfo.Token);
            // Deleted financial drafts are dropped here, so they can neither be chosen as the
            // target nor count as valid targets for the stock transfer check further down.
            var financialDrafts = _modelController.Resolve<IDraftApiServiceClient>()
                .GetAllDrafts(new GetAllDraftsRequest())
                .UnwrapValue()
                .Where(it => !it.IsDeleted)
                .ToList();
            List<StockDraft> stockDrafts = LoadStockDrafts();
            // Each stock unit is paired with its setup, which may be null. Units without a setup
            // stay in the list so they can be reported as problems later.
            var units = LoadStockUnits().Select(it => (it, setup: StockSetupFor(it.Item1))).ToList();
            // Only setups that exist are passed on, so regulation drafts are worked out from units
            // that actually have a stock setup.
            List<StockDraft> regulations = RegulationStockDrafts(stockDrafts, units.Where(it => it.setup != null).Select(it => it.setup));

            // Uden angivelse bruges den finanskladde, lagerkladderne oftest bogfører i.
            string identifier = Trimmed(accountingDraftIdentifier) ?? regulations
                .Where(it => it.GenerateAccountingEntries && it.AccountingDraftIdentifier != null)
                .GroupBy(it => it.AccountingDraftIdentifier!)
                .OrderByDescending(it => it.Count())
                .Select(it => it.Key)
                .FirstOrDefault();
            var problems = new List<string>();
            // A null identifier skips the lookup, so both "not found" and "nothing to infer" end
            // up in the branch below.
            Draft? target = identifier == null ? null : financialDrafts.FirstOrDefault(it => it.Identifier == identifier);
            if (target == null)
            {
                // An unknown identifier lists the valid financial drafts. A missing identifier
                // asks the caller to supply one.
                string message = identifier != null
                    ? $"Finanskladden '{identifier}' findes ikke. Finanskladderne: {string.Join(", ", financialDrafts.Select(it => it.Identifier))}."
                    : "Ingen lagerkladde danner finans endnu: angiv finanskladden (accountingDraftIdentifier), fx den kladde lagerposteringerne skal i.";
                // Nothing is planned in this case; the result carries only the message.
                return new FinanceFixResult(dryRun, false, message, Array.Empty<string>(), problems, null);
            }

            var draftClient = _modelController.Resolve<IStockDraftApiServiceClient>();
            var plan = new List<PlannedChange>();
            // A draft is skipped only when it already posts entries into exactly this financial
            // draft. Otherwise both settings are written together, so a draft that posts elsewhere
            // is moved.
            foreach (StockDraft draft in regulations.Where(it => !it.GenerateAccountingEntries || it.AccountingDraftIdentifier != identifier))
            {
                // The id is copied into a local so the closure captures a plain int rather than
                // the draft object.
                int id = draft.Id;
                plan.Add(new PlannedChange(
                    $"Lagerkladden '{draft.DisplayName}': danner finans {(draft.GenerateAccountingEntries ? "ja" : "nej")} → ja, finanskladde {draft.AccountingDraftIdentifier ?? "–"} → {identifier} ({target.DisplayName})",
                    () => draftClient.UpdateStockDraft(new UpdateStockDraftCommand
                    {
                        EntityId = id,
                        ModelUpdates = [new ChangeStockDraftModelUpdate { GenerateAccountingEntries = true.ToOptional(), AccountingDraftIdentifier = identifier.ToOptional() }],
                    }).UnwrapValue()));
            }
            var setupClient = _modelController.Resolve<IStockSetupApiServiceClient>();
            // Every stock unit is visited, including those whose setup is null.
            foreach ((var unit, StockSetupOverrideInfo? setup) in units)
            {
                if (setup == null)
                {
                    problems.Add($"{unit.Item2}: ingen lageropsætning");
                    continue;
                }

                // The setup is only repointed when its current transfer draft matches no
                // non-deleted financial draft. A setup that points at a different financial draft
                // that still exists is left unchanged.
                if (!financialDrafts.Any(it => it.Identifier == setup.AccountingDraftIdentifierForStockTransfer))
                {
                    // The update command needs both the setup id and the organizational unit id,
                    // so both are captured for the closure.
                    int setupId = setup.Id, ouId = unit.Item1;
                    plan.Add(new PlannedChange(
                        $"{unit.Item2}: finanskladde til lageroverførsel {setup.AccountingDraftIdentifierForStockTransfer ?? "–"} → {identifier} ({target.DisplayName})",
                        () => setupClient.UpdateStockSetupOverride(new UpdateStockSetupOverrideCommand
                        {
                            EntityId = setupId,
                            OrganizationalUnitId = ouId,
                            ModelUpdates = [new ChangeStockSetupOverrideModelUpdate { AccountingDraftIdentifierForStockTransfer = identifier.ToOptional() }],
                        }).UnwrapValue()));
                }
            }

            var transferClient = _modelController.Resolve<IStockTransferDraftApiServiceClient>();
            // Transfer drafts that post to the finance system are left out by
            // TransferDraftsNotAtCostPrice. Only drafts without finance and without cost price are
            // switched to cost price.
            foreach (StockTransferDraft draft in TransferDraftsNotAtCostPrice())
            {
                int id = draft.Id;
                plan.Add(new PlannedChange(
                    $"Overførselskladden '{draft.DisplayName}' (uden finans): pristype {SalesPriceKindName(draft.SalesPriceKind)} → Kostpris",
                    () => transferClient.UpdateStockTransferDraft(new UpdateStockTransferDraftCommand
                    {
                        EntityId = id,
                        ModelUpdates = [new ChangeStockTransferDraftModelUpdate { SalesPriceKind = Optional.New<StockTransferEntrySalesPriceKind?>(StockTransferEntrySalesPriceKind.CostPrice) }],
                    }).UnwrapValue()));
            }

            // The three kinds of change are combined into one plan under a single title, in this
            // order: stock drafts, then setups, then transfer drafts.
            return ApplyFinanceFix("Lagerkladder og lageroverførsel i finansen", plan, problems, dryRun);
        }

        /// <summary>Overførselskladder uden finans, hvis pristype ikke er kostpris.</summary>
        private List<StockTransferDraft> TransferDraftsNotAtCostPrice()
            => _modelController.Resolve<IStockTransferDraftApiServiceClient>()
                .GetAllStockTransferDrafts(new GetAllStockTransferDraftsRequest())
                .UnwrapValue()
                .Select(it => it.Draft)
                .Where(it => !it.BookAccounting && it.SalesPriceKind != StockTransferEntrySalesPriceKind.CostPrice)
                .ToList();

        /// <summary>
        /// Builds the label shown in plan descriptions. A null kind gets its own wording; unlisted
        /// enum values fall back to their enum name.
        /// </summary>
        private static string SalesPriceKindName(StockTransferEntrySalesPriceKind? kind) => kind switch
        {
            null => "ingen (linjen får Salgspris)",
            StockTransferEntrySalesPriceKind.SalesPrice => "Salgspris",
            StockTransferEntrySalesPriceKind.SalesPriceMinus25Percents => "Salgspris -25%",
            StockTransferEntrySalesPriceKind.DefaultCostPrice => "Standardkostpris",
            StockTransferEntrySalesPriceKind.CostPrice => "Kostpris",
            StockTransferEntrySalesPriceKind.CostPriceMinus10Percents => "Kostpris -10%",
            StockTransferEntrySalesPriceKind.CostPriceMinus70Percents => "Kostpris -70%",
            StockTransferEntrySalesPriceKind.CostPriceMinus90Percents => "Kostpris -90%",
            StockTransferEntrySalesPriceKind.CostPricePlus10Percents => "Kostpris +10%",
            _ => kind.ToString()!
        };

        /// <summary>
        /// Opretter overførselskladder fra én afdelings lager til de angivne afdelinger (eller alle andre
        /// afdelinger med eget lager), uden finans og med pristypen kostpris. Findes kladden allerede, springes den over.
        /// </summary>
        public FinanceFixResult CreateStockTransferDrafts(string source, IReadOnlyList<string> destinations, bool dryRun)
        {
            // The token scope covers the existing-draft lookup and the create closures, which run
            // later.
            using var _ = TokenContext.BeginScope(_modelController.ActiveSessionInfo.Token);
            // Only units with their own stock are loaded, so both source and destinations must
            // come from this set.
            var units = LoadStockUnits();
            var problems = new List<string>();

            (int, string)? ResolveStockUnit(string name)
            {
                foreach ((int, string) unit in units)
                {
                    if (unit.Item2.Equals(name?.Trim(), StringComparison.OrdinalIgnoreCase))
                    {
                        return unit;
                    }
                }

                return null;
            }

            (int, string) from;
            // An unknown source stops the method at once and lists the valid unit names, since no
            // direction can be planned without it.
            if (ResolveStockUnit(source) is { } sourceUnit)
            {
                from = sourceUnit;
            }
            else
            {
                return new FinanceFixResult(dryRun, false, $"'{source}' er ikke en afdeling med eget lager. Afdelingerne med eget lager: {string.Join(", ", units.Select(it => it.Item2))}.", Array.Empty<string>(), problems, null);
            }

            var toUnits = new List<(int, string)>();
            // An empty destination list means every other stock unit. In that case the loop below
            // has nothing to check.
            if (destinations.Count == 0)
            {
                toUnits.AddRange(units.Where(it => it.Item1 != from.Item1));
            }

            foreach (string name in destinations)
            {
                // A destination that cannot be found, or that is the source itself, becomes a
                // problem instead of a draft.
                if (ResolveStockUnit(name) is { } to && to.Item1 != from.Item1)
                {
                    toUnits.Add(to);
                }
                else
                {
                    problems.Add($"{name}: ikke en anden afdeling med eget lager");
                }
            }

            var client = _modelController.Resolve<IStockTransferDraftApiServiceClient>();
            // All existing transfer drafts are read once and used to skip directions that already
            // have a draft.
            List<StockTransferDraft> existingDrafts = client.GetAllStockTransferDrafts(new GetAllStockTransferDraftsRequest())
                .UnwrapValue()
                .Select(it => it.Draft)
                .ToList();
            var plan = new List<PlannedChange>();
            // Duplicate destinations collapse to one draft per unit id. For example, source A with
            // destinations B, b and C plans "A til B" and "A til C".
            foreach ((int toId, string toName) in toUnits.DistinctBy(it => it.Item1))
            {
                // Only the same direction counts as existing. A draft from B to A does not block
                // creating one from A to B.
                if (existingDrafts.FirstOrDefault(it => it.SourceOrganizationalUnitId == from.Item1 && it.DestinationOrganizationalUnitId == toId) is { } existing)
                {
                    problems.Add($"{from.Item2} → {toName} har allerede kladden '{existing.DisplayName}'");
                    continue;
                }

                // The new draft's name is built from the source and destination display names.
                string name = $"{from.Item2} til {toName}";
                plan.Add(new PlannedChange(
                    $"Opret overførselskladden '{name}' ({from.Item2} → {toName}, uden finans, pristype Kostpris)",
                    () => client.CreateStockTransferDraft(new CreateStockTransferDraftCommand
                    {
                        DisplayName = name,
                        GenerateAccountingEntries = false,
                        ModelUpdates =
                        [
                            new ChangeStockTransferDraftModelUpdate
                            {
                                // The draft is created without posting entries and with the cost
                                // price kind. Source, destination, booking flag and price kind
                                // travel as one model update inside the create command.
                                SourceOrganizationalUnitId = Optional.New<int?>(from.Item1),
                                DestinationOrganizationalUnitId = Optional.New<int?>(toId),
                                BookAccounting = false.ToOptional(),
                                SalesPriceKind = Optional.New<StockTransferEntrySalesPriceKind?>(StockTransferEntrySalesPriceKind.CostPrice),
                            },
                        ],
                    }).UnwrapValue()));
            }

            return ApplyFinanceFix("Overførselskladder", plan, problems, dryRun);
        }

        /// <summary>
        /// Giver hver afdeling sin egen modtagekladde (lageropsætningens kladde til indgående lageroverførsel).
        /// Peger afdelingen på en kladde, som deles med andre afdelinger, oprettes en kopi, der hører til
        /// afdelingen, og lageropsætningen peges på den. Afdelinger, der allerede har deres egen kladde, lades være.
        /// </summary>
        public FinanceFixResult SetOwnIncomingTransferDrafts(IReadOnlyList<string> units, bool dryRun)
        {
            // The token scope covers both the create and the update inside each closure.
            using var _ = TokenContext.BeginScope(_modelController.ActiveSessionInfo.Token);
            // Each stock unit is paired with its setup, which may be null.
            var setups = LoadStockUnits().Select(it => (unit: it, setup: StockSetupFor(it.Item1))).ToList();
            var problems = new List<string>();
            // Draft ids used by more than one unit's setup are worked out once here and used to
            // decide which units still need their own draft.
            HashSet<int> shared = SharedIncomingDraftIds(setups.Select(it => it.setup));
            var selected = new List<((int, string), StockSetupOverrideInfo)>();
            if (units.Count == 0)
            {
                // With no names given, every unit with a setup is selected, except setups defined
                // on the public unit, which are inherited rather than owned.
                selected.AddRange(setups.Where(it => it.setup != null && it.setup.DefinedOnOrganizationalUnitId != StockDraftDefaults.PublicOrganisationalUnitId)!);
            }

            foreach (string name in units)
            {
                (var unit, StockSetupOverrideInfo? setup) = setups.FirstOrDefault(it => it.unit.Item2.Equals(name.Trim(), StringComparison.OrdinalIgnoreCase));
                if (setup == null)
                {
                    problems.Add($"{name}: ikke en afdeling med eget lager og lageropsætning");
                    continue;
                }

                selected.Add((unit, setup));
            }

            List<StockDraft> drafts = LoadStockDrafts();
            var draftClient = _modelController.Resolve<IStockDraftApiServiceClient>();
            var setupClient = _modelController.Resolve<IStockSetupApiServiceClient>();
            var plan = new List<PlannedChange>();
            // A unit named twice is handled once.
            foreach ((var unit, StockSetupOverrideInfo? setup) in selected.DistinctBy(it => it.Item1.Item1))
            {
                StockDraftDescriptor? current = setup.DraftForIncomingStockTransfer;
                // A unit whose incoming draft is not shared already has its own draft and is
                // skipped. A null draft falls through and is reported below.
                if (current != null && !shared.Contains(current.Id))
                {
                    problems.Add($"{unit.Item2} har allerede sin egen modtagekladde '{current.DisplayName}'");
                    continue;
                }

                // The shared draft must be among the loaded stock drafts to serve as a template.
                // The name is checked by id, not by display name.
                StockDraft? template = current == null ? null : drafts.FirstOrDefault(it => it.Id == current.Id);
                if (template == null)
                {
                    problems.Add($"{unit.Item2}: ingen indgående overførselskladde at kopiere fra (vælg den i lageropsætningen i Sapera)");
                    continue;
                }

                // The new draft's name is made from the unit's name.
                string name = $"Modtagelse {unit.Item2}";
                // En ny kladde pr. afdeling bygges som kopi af den eksisterende og bindes til afdelingen.
                int ouId = unit.Item1, setupId = setup.Id;
                plan.Add(new PlannedChange(
                    $"{unit.Item2}: modtagekladde '{template.DisplayName}' (fælles) → ny egen kladde '{name}' (kopi, auto-bogfør {(template.IsAutoBookPossible ? "ja" : "nej")})",
                    () =>
                    {
                        // The draft has to be created first, because the setup update needs the id
                        // that creation returns.
                        int created = draftClient.CreateStockDraft(CopyOfStockDraft(template, name, ouId)).UnwrapValue();
                        // The setup's incoming transfer draft is repointed to the newly created
                        // draft.
                        setupClient.UpdateStockSetupOverride(new UpdateStockSetupOverrideCommand
                        {
                            EntityId = setupId,
                            OrganizationalUnitId = ouId,
                            ModelUpdates = [new ChangeStockSetupOverrideModelUpdate { DraftIdForIncomingStockTransfer = Optional.New<int?>(created) }],
                        }).UnwrapValue();
                    }));
            }

            return ApplyFinanceFix("Egen modtagekladde pr. afdeling", plan, problems, dryRun);
        }

        /// <summary>
        /// Opretter en lagerkladde som kopi af en eksisterende (nummerserie, art, moms og negativt lager som den),
        /// på den angivne afdeling med eget lager (ellers kopiens afdeling), evt. med finans, auto-bogføring og modkonto.
        /// </summary>
        public FinanceFixResult CreateStockDraft(StockDraftChange draft, bool dryRun)
        {
            // The token scope also covers the create call in the plan's closure.
            using var _ = TokenContext.BeginScope(_modelController.ActiveSessionInfo.Token);
            List<StockDraft> drafts = LoadStockDrafts();
            var problems = new List<string>();
            // A missing name becomes empty, which the check below reports.
            string name = Trimmed(draft.Name) ?? "";
            // The template is found by display name, ignoring case. A null CopyOf matches nothing,
            // so the template stays null.
            StockDraft? template = drafts.FirstOrDefault(it => it.DisplayName.Equals(draft.CopyOf?.Trim(), StringComparison.OrdinalIgnoreCase));
            (int Id, string Name)? unit = null;
            if (Trimmed(draft.Unit) is { } unitName)
            {
                // Each tuple is cast to a nullable tuple, so FirstOrDefault gives null when
                // nothing matches instead of a default tuple such as (0, null).
                unit = LoadStockUnits().Where(it => it.Name.Equals(unitName, StringComparison.OrdinalIgnoreCase)).Select(it => ((int, string)?)it).FirstOrDefault();
                if (unit == null) problems.Add($"{unitName}: ikke en afdeling med eget lager");
            }
            // All checks run and collect their problems, so the caller sees every issue at once
            // rather than only the first.
            if (name.Length == 0) problems.Add("Angiv kladdens navn (name).");
            else if (drafts.Any(it => it.DisplayName.Equals(name, StringComparison.OrdinalIgnoreCase))) problems.Add($"Lagerkladden '{name}' findes allerede");
            if (template == null) problems.Add($"'{draft.CopyOf}' er ikke en lagerkladde. Lagerkladderne: {string.Join(", ", drafts.Select(it => it.DisplayName))}.");
            else if (template.AppendixNumberSeries == null) problems.Add($"Lagerkladden '{template.DisplayName}' har ingen bilagsnummerserie at kopiere");
            else if (draft.GenerateAccounting && template.AccountingDraftIdentifier == null) problems.Add($"Lagerkladden '{template.DisplayName}' danner ikke finans: kopier en, der gør, eller brug set_stock_draft_accounting bagefter");
            // The contra account is looked up among the accounts of the chosen unit, or of the
            // session's unit when none is named. UsableAccount adds its own problems when the
            // account cannot be used.
            FinancialAccount? contra = draft.ContraAccount is { } number
                ? UsableAccount(LoadFinancialAccountsByNumber(unit?.Id ?? _modelController.ActiveSessionInfo.OrganizationalUnitId), number, $"Modkonto for '{name}'", problems)
                : null;
            // Any problem means nothing is planned; ApplyFinanceFix gets an empty plan and the
            // problems.
            if (problems.Count > 0)
            {
                return ApplyFinanceFix("Opret lagerkladde", Array.Empty<PlannedChange>(), problems, dryRun);
            }

            // After the checks, the template is known to exist. With no unit given, the copy keeps
            // the template's own unit.
            CreateStockDraftCommand command = CopyOfStockDraft(template!, name, unit?.Id ?? template!.OrganizationalUnitId);
            // The copied settings are then overridden by the request: description if given,
            // finance flag, auto-booking and contra account.
            command.Description = Trimmed(draft.Description) ?? command.Description;
            command.GenerateAccountingEntries = draft.GenerateAccounting;
            // When the copy does not post entries, the copied financial draft identifier is
            // replaced by a default Optional. When it does post, it uses the template's
            // identifier, which the checks above have required to be present.
            command.AccountingDraftIdentifier = draft.GenerateAccounting ? template!.AccountingDraftIdentifier.ToOptional() : default;
            command.IsAutoBookPossible = draft.AutoBook;
            // The contra account is added as an extra model update on top of what the copy already
            // carries.
            if (contra != null) command.ModelUpdates.Add(new ChangeStockDraftModelUpdate { ContraAccountNumber = Optional.New<int?>(contra.Number) });
            var draftClient = _modelController.Resolve<IStockDraftApiServiceClient>();
            var plan = new List<PlannedChange>
            {
                new($"Opret lagerkladden '{name}' som kopi af '{template!.DisplayName}' på {unit?.Name ?? "kopiens afdeling"}: danner finans {(draft.GenerateAccounting ? "ja (" + template.AccountingDraftIdentifier + ")" : "nej")}, auto-bogfør {(draft.AutoBook ? "ja" : "nej")}{(contra == null ? "" : $", modkonto {contra.Number} {contra.DisplayName}")}",
                    () => draftClient.CreateStockDraft(command).UnwrapValue()),
            };
            return ApplyFinanceFix("Opret lagerkladde", plan, problems, dryRun);
        }

        /// <summary>A new stock draft like the template: number series, kind, dates, VAT, negative stock and finance.</summary>
        private static CreateStockDraftCommand CopyOfStockDraft(StockDraft template, string name, int? ouId) => new()
        {
            DisplayName = name,
            Description = template.Description ?? "",
            AppendixNumberSeriesId = template.AppendixNumberSeries?.Id ?? throw new InvalidOperationException($"Lagerkladden '{template.DisplayName}' har ingen bilagsnummerserie."),
            Kind = template.Kind,
            StartDate = template.StartDate,
            EndDate = template.EndDate,
            IsExemptVat = template.IsExemptVat,
            IsNegativeStockAllowed = template.IsNegativeStockAllowed,
            IsAutoBookPossible = template.IsAutoBookPossible,
            GenerateAccountingEntries = template.GenerateAccountingEntries,
            AccountingDraftIdentifier = template.AccountingDraftIdentifier.ToOptional(),
            OrganizationalUnitId = ouId.ToOptional(),
        };

        /// <summary>
        /// Sætter, hvilken afdelings lager en afdeling bruger (lageropsætningen); en afdeling, der skal have eget lager,
        /// angives med sig selv som lager.
        /// </summary>
        public FinanceFixResult SetStockUnits(IReadOnlyList<StockUnitChange> changes, bool dryRun)
        {
            // The token scope covers the update calls inside the closures.
            using var _ = TokenContext.BeginScope(_modelController.ActiveSessionInfo.Token);
            // Archived units are left out, so they cannot be found by name either as a unit or as
            // a stock.
            List<OrganizationalUnit> ous = _modelController.Resolve<IOrganizationalUnitApiServiceClient>()
                .GetOrganizationalUnits(new GetOrganizationalUnitsRequest()).UnwrapValue()
                .Where(it => !it.IsArchived).ToList();
            var setupClient = _modelController.Resolve<IStockSetupApiServiceClient>();
            // The stock settings are read once. Every check below uses this snapshot, so a change
            // earlier in the same list that gives a unit its own stock does not let a later change
            // use that unit as a stock.
            IList<StockOuSetting> settings = setupClient.GetStockSetup(new GetStockSetupRequest()).UnwrapValue().StockOuSettings;
            // Grouping by id keeps ToDictionary from failing on repeated ids; the first display
            // name wins.
            var names = ous.GroupBy(it => it.Id).ToDictionary(it => it.Key, it => it.First().DisplayName);
            var problems = new List<string>();
            var plan = new List<PlannedChange>();
            // Names are compared trimmed and without regard to case. Units with no display name
            // never match.
            OrganizationalUnit? Find(string name) => ous.FirstOrDefault(it => it.DisplayName?.Trim().Equals(name?.Trim(), StringComparison.OrdinalIgnoreCase) == true);

            foreach (StockUnitChange change in changes)
            {
                OrganizationalUnit? unit = Find(change.Unit), stock = Find(change.StockUnit);
                // When both names are unknown, only the unit's name is reported.
                if (unit == null || stock == null)
                {
                    problems.Add($"{(unit == null ? change.Unit : change.StockUnit)}: afdelingen findes ikke");
                    continue;
                }
                // A unit without a setting has no current stock (null), so any target counts as a
                // change.
                int? current = settings.FirstOrDefault(it => it.OrganizationalUnitId == unit.Id)?.StockOrganizationalUnitId;
                // Changes that match the current setting are reported and not planned.
                if (current == stock.Id)
                {
                    problems.Add($"{unit.DisplayName} bruger allerede lageret hos {stock.DisplayName}");
                    continue;
                }
                // Another unit's stock can only be used when that unit keeps its own.
                if (stock.Id != unit.Id && !settings.Any(it => it.OrganizationalUnitId == stock.Id && it.StockOrganizationalUnitId == stock.Id))
                {
                    problems.Add($"{stock.DisplayName} har ikke eget lager");
                    continue;
                }
                int unitId = unit.Id, stockId = stock.Id;
                // The description shows the current stock by name when it is known, by id when it
                // is not, and as a dash when there is none.
                plan.Add(new PlannedChange(
                    $"{unit.DisplayName}: lager {(current is { } id ? names.GetValueOrDefault(id) ?? id.ToString() : "–")} → {stock.DisplayName}",
                    () =>
                    {
                        // Each change is sent as its own update with a single setting.
                        UpdateStockSetupResult result = setupClient.UpdateStockSetup(new UpdateStockSetupCommand
                        {
                            StockOuSettingUpdates = Optional.New<IList<StockOuSettingUpdate>>(
                                [new StockOuSettingUpdate { OrganizationalUnitId = unitId, StockOrganizationalUnitId = stockId }]),
                        }).UnwrapValue();
                        // A result that is not successful is turned into an exception, so a
                        // rejected update is not silently treated as done.
                        if (!result.IsSuccess) throw new InvalidOperationException("Sapera afviste lageropsætningen.");
                    }));
            }

            return ApplyFinanceFix("Lager pr. afdeling", plan, problems, dryRun);
        }

        /// <summary>
        /// Holds the unit id compared against in SetOwnIncomingTransferDrafts to skip setups that
        /// are defined on that unit.
        /// </summary>
        private static class StockDraftDefaults
        {
            /// <summary>The top (public) organizational unit, whose setup the others inherit.</summary>
            public const int PublicOrganisationalUnitId = -1;
        }
    }
}
