using Qualara.Accounting.Web.ServiceClients;
using Qualara.Core.Contract.Tokens;
using Qualara.Inventory.Web.ServiceClients;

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
            // The scope stays open until the method returns, so the changes ApplyFinanceFix runs
            // on line 85 also execute under the active session token.
            using var _ = TokenContext.BeginScope(_modelController.ActiveSessionInfo.Token);
            var financialDrafts = _modelController.Resolve<IDraftApiServiceClient>()
                .GetAllDrafts(new GetAllDraftsRequest())
                .UnwrapValue()
                .Where(it => it.DraftType == DraftType.FinancialDraft)
                .ToList();
            List<StockDraft> stockDrafts = LoadStockDrafts();
            // Each stock unit is paired with its setup override, looked up by the unit's Item1.
            // The setup is null when the unit has none, and such units are reported as problems
            // further down.
            var units = LoadStockUnits().Select(it => (it, setup: LoadStockSetupOverride(it.Item1))).ToList();
            // Regulation drafts are picked only from units that have a setup. Units without a
            // setup add nothing here.
            List<StockDraft> regulations = RegulationStockDrafts(stockDrafts, units.Where(it => it.setup != null).Select(it => it.setup));

            // Uden angivelse bruges den finanskladde, lagerkladderne oftest bogfører i.
            string identifier = Trimmed(accountingDraftIdentifier) ?? regulations
                .Where(it => it.GenerateAccountingEntries && it.AccountingDraftIdentifier != null)
                .GroupBy(it => it.AccountingDraftIdentifier!)
                .OrderByDescending(it => it.Count())
                .Select(it => it.Key)
                .FirstOrDefault();
            var problems = new List<string>();
            // With no identifier given and no regulation draft generating accounting entries,
            // identifier is null, so no target is found and the method returns early.
            Draft? target = identifier == null ? null : financialDrafts.FirstOrDefault(it => it.DraftIdentifier == identifier);
            if (target == null)
            {
                string message = identifier != null
                    ? $"Finanskladden '{identifier}' findes ikke. Finanskladderne: {string.Join(", ", financialDrafts.Select(it => it.DraftIdentifier))}."
                    : "Ingen lagerkladde danner finans endnu: angiv finanskladden (accountingDraftIdentifier), fx den kladde lagerposteringerne skal i.";
                // Returning here means nothing is planned or applied, even when dryRun is false.
                return new FinanceFixResult(dryRun, false, message, Array.Empty<string>(), problems, null);
            }

            var draftClient = _modelController.Resolve<IStockDraftApiServiceClient>();
            var plan = new List<PlannedChange>();
            // This only includes drafts that need a change. For example, a draft already
            // generating entries into the target is skipped, while one generating entries into
            // another finance draft, or none at all, gets both fields set.
            foreach (StockDraft draft in regulations.Where(it => !it.GenerateAccountingEntries || it.AccountingDraftIdentifier != identifier))
            {
                // The lambda captures only the id, so each planned change updates its own draft
                // when it runs later.
                int id = draft.Id;
                plan.Add(new PlannedChange(
                    $"Lagerkladden '{draft.DisplayName}': danner finans {(draft.GenerateAccountingEntries ? "ja" : "nej")} → ja, finanskladde {draft.AccountingDraftIdentifier ?? "–"} → {identifier} ({target.DisplayName})",
                    () => draftClient.UpdateDraft(id, new UpdateDraftRequest { GenerateAccountingEntries = true, AccountingDraftIdentifier = identifier }).UnwrapValue()));
            }
            var setupClient = _modelController.Resolve<IStockSetupApiServiceClient>();
            foreach ((var unit, StockSetupOverrideInfo? setup) in units)
            {
                if (setup == null)
                {
                    problems.Add($"{unit.Item2}: ingen lageropsætning");
                    continue;
                }

                // A setup is only repointed when its stock transfer draft id matches no existing
                // finance draft. A setup that already points at a different, valid finance draft
                // is left unchanged.
                if (!financialDrafts.Any(it => it.Id == setup.AccountingDraftIdForStockTransfer))
                {
                    int setupId = setup.Id, ouId = unit.Item1;
                    plan.Add(new PlannedChange(
                        $"{unit.Item2}: finanskladde til lageroverførsel {setup.AccountingDraftIdentifierForStockTransfer ?? "–"} → {identifier} ({target.DisplayName})",
                        () => setupClient.UpdateStockSetup(setupId, ouId, new UpdateStockSetupRequest { AccountingDraftIdForStockTransfer = target.Id }).UnwrapValue()));
                }
            }

            var transferClient = _modelController.Resolve<IStockTransferDraftApiServiceClient>();
            // Transfer drafts that book accounting are never touched here. Only those without
            // accounting and with a price kind other than cost price are planned. This step does
            // not depend on the chosen target draft.
            foreach (StockTransferDraft draft in TransferDraftsNotAtCostPrice())
            {
                int id = draft.Id;
                plan.Add(new PlannedChange(
                    $"Overførselskladden '{draft.DisplayName}' (uden finans): pristype {SalesPriceKindName(draft.SalesPriceKind)} → Kostpris",
                    () => transferClient.UpdateStockTransferDraft(id, new UpdateStockTransferDraftRequest { SalesPriceKind = StockTransferEntrySalesPriceKind.CostPrice }).UnwrapValue()));
            }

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
        /// A null kind is labelled as giving the line a sales price. Unnamed enum values fall back
        /// to their ToString text.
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
            using var _ = TokenContext.BeginScope(_modelController.ActiveSessionInfo.Token);
            var units = LoadStockUnits();
            var problems = new List<string>();

            (int, string)? ResolveStockUnit(string name)
            {
                foreach ((int, string) unit in units)
                {
                    // A null name never matches, because Trim is skipped and Equals(null) is
                    // false. Matching ignores case and surrounding whitespace.
                    if (unit.Item2.Equals(name?.Trim(), StringComparison.OrdinalIgnoreCase))
                    {
                        return unit;
                    }
                }

                return null;
            }

            (int, string) from;
            if (ResolveStockUnit(source) is { } sourceUnit)
            {
                from = sourceUnit;
            }
            else
            {
                // When the source is unknown, nothing is planned. The message lists the valid unit
                // names.
                return new FinanceFixResult(dryRun, false, $"'{source}' er ikke en afdeling med eget lager. Afdelingerne med eget lager: {string.Join(", ", units.Select(it => it.Item2))}.", Array.Empty<string>(), problems, null);
            }

            var toUnits = new List<(int, string)>();
            // An empty list means every other unit with its own stock. Given names are resolved
            // one by one instead.
            if (destinations.Count == 0)
            {
                toUnits.AddRange(units.Where(it => it.Item1 != from.Item1));
            }

            foreach (string name in destinations)
            {
                // Unknown names and the source unit itself end up in problems rather than in the
                // plan.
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
            // Existing drafts are read once before planning. DistinctBy on line 168 keeps a
            // destination that is named twice from producing two creations in the same run.
            List<StockTransferDraft> existingDrafts = client.GetAllStockTransferDrafts(new GetAllStockTransferDraftsRequest())
                .UnwrapValue()
                .Select(it => it.Draft)
                .ToList();
            var plan = new List<PlannedChange>();
            foreach ((int toId, string toName) in toUnits.DistinctBy(it => it.Item1))
            {
                // A draft counts as existing when its source/destination stock pair matches,
                // whatever its name.
                if (existingDrafts.FirstOrDefault(it => it.SourceStockId == from.Item1 && it.DestinationStockId == toId) is { } existing)
                {
                    problems.Add($"{from.Item2} → {toName} har allerede kladden '{existing.DisplayName}'");
                    continue;
                }

                string name = $"{from.Item2} til {toName}";
                // The new draft belongs to the source unit: OrganisationalUnitId is set to the
                // source id, not the destination id.
                plan.Add(new PlannedChange(
                    $"Opret overførselskladden '{name}' ({from.Item2} → {toName}, uden finans, pristype Kostpris)",
                    () => client.CreateStockTransferDraft(new CreateStockTransferDraftRequest
                    {
                        DisplayName = name,
                        SourceStockId = from.Item1,
                        DestinationStockId = toId,
                        OrganisationalUnitId = from.Item1,
                        GenerateAccountingEntries = false,
                        BookAccounting = false,
                        CreateLocationTransfer = false,
                        PricesInclVat = false,
                        SalesPriceKind = StockTransferEntrySalesPriceKind.CostPrice,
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
            using var _ = TokenContext.BeginScope(_modelController.ActiveSessionInfo.Token);
            var setups = LoadStockUnits().Select(it => (unit: it, setup: LoadStockSetupOverride(it.Item1))).ToList();
            var problems = new List<string>();
            // Sharing is worked out across all units' setups, not just the selected ones. A draft
            // used by an unselected unit still counts as shared.
            HashSet<int> shared = SharedIncomingDraftIds(setups.Select(it => it.setup));
            var selected = new List<((int, string), StockSetupOverrideInfo)>();
            if (units.Count == 0)
            {
                // With no names given, every unit that has a setup is selected, except the public
                // organisational unit. The null-forgiving operator relies on the setup != null
                // filter.
                selected.AddRange(setups.Where(it => it.setup != null && it.setup.OrganisationalUnitId != StockDraftDefaults.PublicOrganisationalUnitId)!);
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
            // Units are deduplicated by id, so a name given twice plans only one copy.
            foreach ((var unit, StockSetupOverrideInfo? setup) in selected.DistinctBy(it => it.Item1.Item1))
            {
                StockDraft? current = setup.DraftForIncomingStockTransfer;
                // If the incoming draft is not shared, the unit already has its own draft, and
                // nothing is done.
                if (current != null && !shared.Contains(current.Id))
                {
                    problems.Add($"{unit.Item2} har allerede sin egen modtagekladde '{current.DisplayName}'");
                    continue;
                }

                // The copy is built from the loaded stock draft, not from the setup's reference.
                // If the draft is missing from that list, the unit is reported and skipped.
                StockDraft? template = current == null ? null : drafts.FirstOrDefault(it => it.Id == current.Id);
                if (template == null)
                {
                    problems.Add($"{unit.Item2}: ingen indgående overførselskladde at kopiere fra (vælg den i lageropsætningen i Sapera)");
                    continue;
                }

                string name = $"Modtagelse {unit.Item2}";
                // En ny kladde pr. afdeling bygges som kopi af den eksisterende og bindes til afdelingen.
                int ouId = unit.Item1, setupId = setup.Id;
                plan.Add(new PlannedChange(
                    $"{unit.Item2}: modtagekladde '{template.DisplayName}' (fælles) → ny egen kladde '{name}' (kopi, auto-bogfør {(template.IsAutoBookPossible ? "ja" : "nej")})",
                    () =>
                    {
                        // The draft is created first because the setup needs its id. If the setup
                        // update then fails, the created draft remains without any setup pointing
                        // to it.
                        var created = draftClient.CreateDraft(new CreateDraftRequest
                        {
                            DraftName = name,
                            OrganisationalUnitId = ouId,
                            IncomingStockTransfer = template.IncomingStockTransfer,
                            IsAutoBookPossible = template.IsAutoBookPossible,
                            CanProductionDecreaseStock = template.CanProductionDecreaseStock,
                            StockLocationActivation = template.StockLocationActivation,
                            SerialNumberOption = template.SerialNumberOption,
                            BatchNumberOption = template.BatchNumberOption,
                            MandatoryDeliveryDateOption = template.MandatoryDeliveryDateOption,
                            StockDraftDisplayChangeLocationTransferOption = template.StockDraftDisplayChangeLocationTransferOption,
                        }).UnwrapValue();
                        // The setup is repointed through StockTransferDraftId to the newly created
                        // draft.
                        setupClient.UpdateStockSetup(setupId, ouId, new UpdateStockSetupRequest { StockTransferDraftId = created.Id }).UnwrapValue();
                    }));
            }

            return ApplyFinanceFix("Egen modtagekladde pr. afdeling", plan, problems, dryRun);
        }
    }
}
