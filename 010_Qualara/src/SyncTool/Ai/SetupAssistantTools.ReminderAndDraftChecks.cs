/*
 * Holds three setup checks that each gather data from service clients resolved through
 * _modelController and return a SetupCheckItem built by Ok, Warning or Missing, with every body
 * passed to Safe under a fixed key and title. The reminder check compares the reminder flow
 * against each organizational unit's financial setup, using DueDebtorEntryCount to decide whether
 * a missing fee account matters. The stock-draft check joins stock units, their stock setups,
 * stock drafts and live financial drafts into one problem list. The payment check works on one
 * unit and resolves account names through the AccountResolver passed in.
 */
using Qualara.Accounting.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.SyncTool.Common;

namespace Qualara.SyncTool.Ai;

public sealed partial class SetupAssistantTools : ISetupAssistantTools
{
    /// <summary>
    /// Checks whether a configured reminder flow can run for every unit that has a financial setup.
    /// An empty flow returns Ok with nothing else looked up. Otherwise each unit's reminder draft
    /// must exist among the non-deleted drafts, and a missing fee account counts only when the unit
    /// has due debtor entries.
    /// </summary>
    private SetupCheckItem CheckReminders()
    {
        return Safe("reminders", "Rykkere", () =>
                    {
                        // The setup is used only when the result code is Success. Any other code
                        // leaves it null, which gives a count of zero below.
                        ReminderSetup? setup = _modelController.Resolve<IReminderSetupApiServiceClient>()
                            .GetReminderSetup(new GetReminderSetupRequest())
                            .UnwrapValue() is { ResultCode: Qualara.Core.Contract.Api.Response.Result.GetResultCode.Success } result
                                ? result.UnwrapValue()
                                : null;
                        // Counts the configured reminder levels, from 0 to 3. For example,
                        // Reminder1 and Reminder2 set with Reminder3 null gives 2.
                        int count = new[] { setup?.Reminder1, setup?.Reminder2, setup?.Reminder3 }
                            .Count(it => it != null);
                        if (count == 0) return Ok("reminders", "Rykkere",
                            "Intet rykkerflow sat op: rykkere bruges ikke.");

                        // The identifiers of deleted drafts are left out, so a setup pointing at a
                        // deleted draft is reported as not found. Ordinal comparison means
                        // identifiers that differ only in case do not match.
                        HashSet<string> draftIdentifiers = _modelController.Resolve<IDraftApiServiceClient>()
                            .GetAllDrafts(new GetAllDraftsRequest()).UnwrapValue()
                            .Where(it => !it.IsDeleted).Select(it => it.Identifier).ToHashSet(StringComparer.Ordinal);
                        IFinancialSetupApiServiceClient financialApi = _modelController.Resolve<IFinancialSetupApiServiceClient>();
                        IList<Qualara.Security.Web.ServiceClients.OrganizationalUnit> units = _modelController.Resolve<Qualara.Security.Web.ServiceClients.IOrganizationalUnitApiServiceClient>()
                            .GetOrganizationalUnits(new Qualara.Security.Web.ServiceClients.GetOrganizationalUnitsRequest()).UnwrapValue();

                        var missingDraft = new List<string>();
                        var missingFeeAccount = new List<string>();
                        var feeOptional = new List<string>();
                        int withSetup = 0;
                        // Units without a financial setup are skipped and are not counted in
                        // withSetup, so the totals in the messages cover only units that have one.
                        foreach (Qualara.Security.Web.ServiceClients.OrganizationalUnit unit in units)
                        {
                            FinancialSetup? financialSetup = financialApi
                                .GetFinancialSetupByOrganizationUnit(new GetFinancialSetupByOrganizationUnitRequest { OrganizationUnitId = unit.Id })
                                .UnwrapValue().GetValueOrDefault();
                            if (financialSetup == null) continue;
                            withSetup++;
                            // A draft problem is either no identifier at all or an identifier
                            // absent from the live drafts. Only the first matching case is
                            // recorded per unit.
                            if (financialSetup.ReminderDraftIdentifier == null)
                                missingDraft.Add("Ingen rykkerkladde: " + unit.DisplayName);
                            else if (!draftIdentifiers.Contains(financialSetup.ReminderDraftIdentifier))
                                missingDraft.Add("Rykkerkladden " + financialSetup.ReminderDraftIdentifier + " findes ikke: " + unit.DisplayName);

                            // When the count lookup fails it returns -1, which is nonzero, so that
                            // unit lands in missingFeeAccount rather than feeOptional.
                            if (financialSetup.ReminderFeeAccountId == null)
                            {
                                int dueEntries = DueDebtorEntryCount(unit.Id);
                                if (dueEntries != 0)
                                    missingFeeAccount.Add("Ingen gebyrkonto: " + unit.DisplayName);
                                else
                                    feeOptional.Add("Ingen gebyrkonto, men ingen forfaldne poster: " + unit.DisplayName);
                            }
                        }

                        // Only missing drafts and required fee accounts trigger a Warning. The
                        // feeOptional entries are appended to the details but never change the
                        // outcome on their own.
                        if (missingDraft.Count > 0 || missingFeeAccount.Count > 0)
                        {
                            var problems = new List<string>();
                            // With 4 units that have a setup and 1 lacking a draft, the message
                            // reads "af 4 afdelinger er 1 uden rykkerkladde (set_reminder_draft)".
                            if (missingDraft.Count > 0) problems.Add(missingDraft.Count + " uden rykkerkladde (set_reminder_draft)");
                            if (missingFeeAccount.Count > 0) problems.Add(missingFeeAccount.Count + " uden gebyrkonto (set_financial_setup_accounts ReminderFeeAccount)");
                            return Warning("reminders", "Rykkere", "Rykkerflow med " + count + " rykkere, men af "
                                + withSetup + " afdelinger er " + string.Join(" og ", problems)
                                + ". Sapera afviser hele rykkerkørslen, når en afdeling med forfaldne poster mangler dem.",
                                missingDraft.Concat(missingFeeAccount).Concat(feeOptional).ToList());
                        }
                        // Reached only when both problem lists are empty; the optional fee notes
                        // are still passed on as details.
                        return Ok("reminders", "Rykkere", "Rykkerflow med " + count + " rykkere; rykkerkladde på alle "
                            + withSetup + " afdelinger og gebyrkonto hvor der er forfaldne poster.", feeOptional);
                    });
    }

    /// <summary>
    /// Returns the number of due debtor entries for one unit. It requests a page of a single entry
    /// filtered to that unit and asks for the overall count, so little data is transferred. A null
    /// count becomes 0, and any exception becomes -1.
    /// </summary>
    private int DueDebtorEntryCount(int ouId)
    {
        try
        {
            return _modelController.Resolve<IReminderOperationApiServiceClient>()
                .GetDueDebtorEntriesPage(new GetDueDebtorEntriesPageRequest
                {
                    Offset = 0,
                    Count = 1,
                    IncludeOverallEntryCount = true,
                    Filter = Optional.ToOptional(new DueDebtorEntriesFilter { OrganizationalUnitIds = Optional.New<IList<int>>([ouId]) })
                }).UnwrapValue().OverallEntryCount ?? 0;
        }
        catch (Exception)
        {
            return -1;
        }
    }

    /// <summary>
    /// Verifies that regulation stock drafts post to existing financial drafts, and that every unit
    /// loaded by LoadStockUnits has a transfer accounting draft plus outgoing and incoming transfer
    /// drafts. It also checks that no incoming draft is shared between units and that transfer
    /// drafts without accounting move stock at cost price. All findings go into one problems list.
    /// </summary>
    private SetupCheckItem CheckStockDrafts()
    {
        return Safe("stock_drafts", "Lagerkladder i finansen", () =>
                    {
                        HashSet<string> financialDrafts = _modelController.Resolve<IDraftApiServiceClient>()
                            .GetAllDrafts(new GetAllDraftsRequest()).UnwrapValue()
                            .Where(it => !it.IsDeleted).Select(it => it.Identifier).ToHashSet(StringComparer.Ordinal);
                        List<(int Id, string Name)> units = LoadStockUnits();
                        // Pairs each unit with its stock setup. The setup may be null, and a null
                        // setup fails both transfer-draft checks below.
                        List<((int Id, string Name) Unit, StockSetupOverrideInfo? Setup)> setups = units
                            .Select(it => (Unit: it, Setup: StockSetupFor(it.Id))).ToList();
                        // Only non-null setups are passed on to select the regulation drafts out
                        // of all stock drafts.
                        var regulationDrafts = RegulationStockDrafts(LoadStockDrafts(),
                            setups.Where(it => it.Setup != null).Select(it => it.Setup!));

                        var problems = new List<string>();
                        // Regulation drafts that do not generate accounting entries at all.
                        List<StockDraft> unmapped = regulationDrafts.Where(it => !it.GenerateAccountingEntries).ToList();
                        problems.AddRange(unmapped.Select(it => "Danner ikke finans: lagerkladden '" + it.DisplayName + "'"));
                        // Regulation drafts that do generate entries but name an accounting draft
                        // missing from the live financial drafts.
                        List<StockDraft> dangling = regulationDrafts.Where(it => it.GenerateAccountingEntries
                            && !financialDrafts.Contains(it.AccountingDraftIdentifier ?? "")).ToList();
                        problems.AddRange(dangling.Select(it => "Finanskladden '" + it.AccountingDraftIdentifier
                            + "' findes ikke: lagerkladden '" + it.DisplayName + "'"));
                        List<string> missingAccDraft = setups.Where(it => it.Setup == null
                                || !financialDrafts.Contains(it.Setup.AccountingDraftIdentifierForStockTransfer ?? "")).Select(it => it.Unit.Name).ToList();
                        problems.AddRange(missingAccDraft.Select(it => "Ingen finanskladde til lageroverførsel: " + it));
                        // Units lacking either the outgoing or the incoming transfer draft,
                        // counted once even when both are absent.
                        List<string> missingTransferDraft = setups
                            .Where(it => it.Setup?.DraftForOutgoingStockTransfer == null || it.Setup.DraftForIncomingStockTransfer == null)
                            .Select(it => it.Unit.Name).ToList();
                        problems.AddRange(missingTransferDraft.Select(it => "Mangler udgående eller indgående lagerkladde til overførsel (lageropsætning): " + it));
                        // Collects the incoming draft ids that SharedIncomingDraftIds reports
                        // across all setups. Each unit whose incoming draft id is in that set is
                        // listed by name.
                        HashSet<int> sharedIncoming = SharedIncomingDraftIds(setups.Select(it => it.Setup));
                        List<string> sharedSetups = setups.Where(it => it.Setup?.DraftForIncomingStockTransfer != null
                            && sharedIncoming.Contains(it.Setup.DraftForIncomingStockTransfer.Id)).Select(it => it.Unit.Name).ToList();
                        problems.AddRange(sharedSetups.Select(it => "Deler modtagekladde med andre afdelinger (godkender ikke kun sine egne modtagelser): " + it));
                        List<StockTransferDraft> notAtCost = TransferDraftsNotAtCostPrice();
                        problems.AddRange(notAtCost.Select(it => "Overførselskladden '" + it.DisplayName
                            + "' er uden finans men har pristype " + SalesPriceKindName(it.SalesPriceKind)
                            + ": modtageren får varen ind til en anden værdi end afsenderen afgav den til, uden at finans følger med"));
                        // The summary counts unmapped and dangling drafts together. For example, 2
                        // unmapped plus 1 dangling out of 5 regulation drafts reads "3 af 5
                        // reguleringskladder".
                        if (problems.Count > 0)
                            return Warning("stock_drafts", "Lagerkladder i finansen", unmapped.Count + dangling.Count + " af " + regulationDrafts.Count
                                + " reguleringskladder bogfører ikke i finansen; " + missingAccDraft.Count + " af " + units.Count
                                + " afdelinger med eget lager mangler en finanskladde til lageroverførsel og " + missingTransferDraft.Count
                                + " en udgående/indgående overførselskladde (så afvises en overførsel); " + notAtCost.Count
                                + " overførselskladder uden finans flytter ikke til kostpris; " + sharedSetups.Count
                                + " afdelinger deler modtagekladde. Ret med set_stock_draft_accounting og set_own_incoming_transfer_drafts"
                                + " (mangler en udgående/indgående kladde helt, vælges den i lageropsætningen i Sapera).", problems);
                        // The Ok text names every regulation draft, joined with commas.
                        return Ok("stock_drafts", "Lagerkladder i finansen",
                            regulationDrafts.Count + " reguleringskladder danner finans ("
                            + string.Join(", ", regulationDrafts.Select(it => it.DisplayName)) + "); alle "
                            + units.Count + " afdelinger med eget lager har finanskladde og udgående/indgående kladde til lageroverførsel, hver med sin egen modtagekladde; overførselskladder uden finans flytter til kostpris.");
                    });
    }

    /// <summary>
    /// Checks the incoming payment options of one unit. None at all gives Missing. Disabled options
    /// are reported as details only, while the counts and account checks use only enabled options.
    /// </summary>
    private SetupCheckItem CheckPaymentInOptions(int ouId, AccountResolver accounts)
    {
        return Safe("payment_in_options", "Indbetalingsmuligheder", () =>
                    {
                        List<IncomingPaymentOption> options = _modelController.Resolve<IIncomingPaymentOptionApiServiceClient>()
                            .GetIncomingPaymentOptionsByOrganizationalUnit(new GetIncomingPaymentOptionsByOrganizationalUnitRequest
                            {
                                OrganizationalUnitId = Optional.ToOptional(ouId)
                            }).UnwrapGetResultValue().Items.ToList();
                        if (options.Count == 0)
                            return Missing("payment_in_options", "Indbetalingsmuligheder", "Ingen indbetalingsmuligheder oprettet.");
                        var disabled = new List<string>();
                        disabled.AddRange(options.Where(it => !it.IsEnabled).Select(it => "Deaktiveret: " + it.DisplayName));
                        options = options.Where(it => it.IsEnabled).ToList();
                        var withoutAccount = new List<string>();
                        // A FinancialAccountId of zero or below is treated as no account.
                        withoutAccount.AddRange(options.Where(it => it.FinancialAccountId <= 0).Select(it => it.DisplayName));
                        var withAccount = new List<string>();
                        // The detail list holds enabled options with their resolved account,
                        // followed by the disabled notes.
                        withAccount.AddRange(options.Where(it => it.FinancialAccountId > 0).Select(it => it.DisplayName + " → " + accounts.ById(it.FinancialAccountId)));
                        withAccount.AddRange(disabled);

                        var bookingErrors = new List<string>();
                        bookingErrors.AddRange(options.Where(it => it.FinancialAccountId > 0 && accounts.IsErrorById(it.FinancialAccountId))
                            .Select(it => it.DisplayName + " → " + accounts.ById(it.FinancialAccountId)));
                        // Error accounts are reported only when every enabled option has an
                        // account; a missing account takes precedence and hides booking errors.
                        // For example, 3 enabled options with one at FinancialAccountId 0 yield "1
                        // af 3 indbetalingsmuligheder mangler konto." even if another account is
                        // flagged as an error.
                        if (withoutAccount.Count == 0 && bookingErrors.Count > 0)
                            return WarnOnErrorAccounts("payment_in_options", "Indbetalingsmuligheder", bookingErrors, options.Count, "indbetalingsmuligheder", withAccount);
                        if (withoutAccount.Count == 0)
                            return Ok("payment_in_options", "Indbetalingsmuligheder", options.Count
                                + " indbetalingsmuligheder, alle med konto.", withAccount);
                        // Missing-account lines come first, followed by the with-account and
                        // disabled details.
                        return Warning("payment_in_options", "Indbetalingsmuligheder", withoutAccount.Count + " af "
                            + options.Count + " indbetalingsmuligheder mangler konto.",
                            withoutAccount.Select(it => "Mangler konto: " + it).Concat(withAccount).ToList());
                    });
    }
}
