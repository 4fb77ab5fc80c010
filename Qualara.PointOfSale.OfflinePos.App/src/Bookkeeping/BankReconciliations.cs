/*
 * Wraps the remote accounting and bank-integration service clients behind bank reconciliation
 * operations: listing, creating, updating and deleting reconciliation drafts, importing bank
 * files, paging lines and match candidates, matching and clearing matches, posting matched lines
 * to a target accounting draft, and reading balances, accounts and sync state for bank-connected
 * drafts. Every operation goes through access.Session.CallAsync with a callback that resolves a
 * service client, sends one request and unwraps its result, passing the method name as the call
 * label. Listing methods page through results in steps of PageSize up to MaxListed. Server results
 * are mapped into local records such as BankDraft, BankLine, MatchCandidate and BankBalance, so
 * callers never see the service contract types.
 */
using Qualara.Accounting.Web.ServiceClients;
using Qualara.ApplicationBuilder.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Container;
using Qualara.Core.Contract.App;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.Store.Localization;

namespace Qualara.PointOfSale.OfflinePos.App.Bookkeeping;

/// <summary>
/// Holds no mutable state of its own, so one instance can serve any number of calls; everything
/// session-related comes from the RegisterAccess it is given.
/// </summary>
public sealed class BankReconciliations(RegisterAccess access)
{
    /// <summary>
    /// Supplies the session that every remote call runs through, and the organizational unit id
    /// used when reading settings.
    /// </summary>
    private readonly RegisterAccess access = access;

    /// <summary>
    /// Upper bound on rows fetched by LinesAsync and CandidatesAsync; with PageSize 100 the loops
    /// request at most five pages, at offsets 0, 100, 200, 300 and 400, so anything past the 500th
    /// row is not fetched.
    /// </summary>
    public const int MaxListed = 500;
    private const int PageSize = 100;

    /// <summary>
    /// Fetches all drafts in one request and maps each to a BankDraft, sorted by name
    /// case-insensitively in the current culture; the threshold falls back to 5 days when the
    /// server has none, the connected flag is false when no connection state is returned, and
    /// stored column names pass through Blank so whitespace-only names arrive as null.
    /// </summary>
    public async Task<IReadOnlyList<BankDraft>> DraftsAsync() =>
        (await access.Session.CallAsync(
            async clients =>
            {
                var api = clients.Resolve<IImportAccountingApiServiceAsyncClient>();
                var plans = (await api.GetAllImportAccountingDraftInfosAsync(
                    new GetAllImportAccountingDraftInfosRequest())).UnwrapValue();
                return plans;
            }, nameof(DraftsAsync))).Select(it => new BankDraft(
                it.Id,
                it.Draft.DisplayName,
                it.Draft.AccountNumber,
                it.EntriesCount,
                it.Draft.DefaultAccountingDraftId,
                it.Draft.DefaultThresholdInDays ?? 5,
                it.Draft.Mode == ImportAccountingDraftMode.Aiia,
                it.AiiaState?.IsConnected ?? false,
                it.Draft.ShouldShowMatchedByDefault)
            {
                DateColumn = Blank(it.Draft.FinancialDateColumnName),
                TextColumn = Blank(it.Draft.DescriptionColumnName),
                AmountColumn = Blank(it.Draft.AmountColumnName),
                IgnoreBefore = it.Draft.IgnoreEntriesBeforeDate
            }).OrderBy(it => it.Name, StringComparer.CurrentCultureIgnoreCase).ToList();

    /// <summary>
    /// Always creates a file-based draft with a trimmed name, setting the account and optional
    /// target draft in the same command, and returns the id the server assigned.
    /// </summary>
    public async Task<int> CreateDraftAsync(string name, int accountNumber, int? targetDraftId = null)
    {
        var result = await access.Session.CallAsync(
            async clients =>
            {
                var api = clients.Resolve<IImportAccountingApiServiceAsyncClient>();
                return (await api.CreateImportAccountingDraftAsync(new CreateImportAccountingDraftCommand
                {
                    DisplayName = name.Trim(),
                    Mode = ImportAccountingDraftMode.File,
                    ModelUpdates =
                    [
                        new ChangeImportAccountingDraftModelUpdate
                        {
                            AccountNumber = new Optional<int?> { Value = accountNumber },
                            DefaultAccountingDraftId = new Optional<int?> { Value = targetDraftId }
                        }
                    ]
                })).UnwrapValue();
            }, nameof(CreateDraftAsync));
        return result.Id;
    }

    /// <summary>
    /// Writes every editable setting of the draft in a single model update, so each field the
    /// caller leaves unchanged is still sent with its current value; column names are normalized
    /// with Blank so clearing a text box stores null rather than spaces.
    /// </summary>
    public async Task SaveSettingsAsync(BankDraft draft) =>
        await access.Session.CallAsync(
            async clients =>
            {
                var api = clients.Resolve<IImportAccountingApiServiceAsyncClient>();
                return (await api.UpdateImportAccountingDraftAsync(new UpdateImportAccountingDraftCommand
                {
                    EntityId = draft.Id,
                    ModelUpdates =
                    [
                        new ChangeImportAccountingDraftModelUpdate
                        {
                            DisplayName = draft.Name.Trim().ToOptional(),
                            AccountNumber = new Optional<int?> { Value = draft.AccountNumber },
                            DefaultAccountingDraftId = new Optional<int?> { Value = draft.TargetDraftId },
                            DefaultThresholdInDays = new Optional<int?> { Value = draft.ThresholdInDays },
                            FinancialDateColumnName = new Optional<string?> { Value = Blank(draft.DateColumn) },
                            DescriptionColumnName = new Optional<string?> { Value = Blank(draft.TextColumn) },
                            AmountColumnName = new Optional<string?> { Value = Blank(draft.AmountColumn) },
                            IgnoreEntriesBeforeDate = new Optional<DateTimeOffset?> { Value = draft.IgnoreBefore }
                        }
                    ]
                })).UnwrapValue();
            }, nameof(SaveSettingsAsync));

    /// <summary>
    /// Treats null, empty and whitespace-only text alike as null and trims anything else, e.g. "
    /// Amount " becomes "Amount" and "   " becomes null; used both when reading and when saving
    /// column names so the two sides agree.
    /// </summary>
    private static string? Blank(string? text) =>
        string.IsNullOrWhiteSpace(text) ? null : text.Trim();

    /// <summary>
    /// Deletes the whole draft by id; the result is unwrapped only so a failed response surfaces as
    /// an exception.
    /// </summary>
    public async Task DeleteDraftAsync(int draftId) =>
        await access.Session.CallAsync(
            async clients =>
            {
                var api = clients.Resolve<IImportAccountingApiServiceAsyncClient>();
                return (await api.DeleteImportAccountingDraftAsync(
                    new DeleteImportAccountingDraftCommand { EntityId = draftId })).UnwrapValue();
            }, nameof(DeleteDraftAsync));

    /// <summary>
    /// Imports a bank file in two round trips: the server first parses the bytes into columns and
    /// entries, then this method works out which columns hold the date, text and amount, and
    /// finally sends the parsed entries back with that mapping. Returns the number of entries that
    /// were sent.
    /// </summary>
    public async Task<int> ImportFileAsync(BankDraft draft, string fileName, byte[] content)
    {
        // Checked before any request so a draft without an account never has its file uploaded or
        // parsed.
        var account = draft.AccountNumber
            ?? throw new InvalidOperationException(Texts.L("Bankafstemningen har ingen konto"));
        // The file travels base64-encoded and is always treated as having a header row.
        var parsed = await access.Session.CallAsync(
            async clients =>
            {
                var api = clients.Resolve<IImportAccountingApiServiceAsyncClient>();
                return (await api.ParseImportAccountingFileAsync(new ParseImportAccountingFileCommand
                {
                    FileName = fileName,
                    FileContentBase64 = Convert.ToBase64String(content),
                    IncludesHeader = true
                })).UnwrapValue();
            }, nameof(ImportFileAsync));
        // Only the unsupported-extension code is turned into a user message here; any other result
        // code continues with whatever columns and entries were returned.
        if (parsed.ResultCode == ParseImportAccountingFileResultCode.NotSupportedFileExtension)
            throw new InvalidOperationException(Texts.L(
                "Sapera kan ikke læse den slags fil. Brug en CSV-fil fra banken."));
        // Column indexes from the server may have gaps, so width is the highest index plus one;
        // e.g. columns at indexes 0 and 3 give width 4 and headers like ["Date", "", "",
        // "Amount"]. With no columns the width is 0 and every list built below is empty.
        var width = parsed.Columns.Count == 0 ? 0 : parsed.Columns.Max(it => it.ColumnIndex) + 1;
        var headers = Enumerable.Range(0, width)
            .Select(index => parsed.Columns.FirstOrDefault(it => it.ColumnIndex == index)?.ColumnName ?? "")
            .ToList();
        // Rebuilds each entry as a dense row of width cells in index order, using "" for indexes
        // the entry has no value for, so every row lines up with the headers list.
        var headerlessRows = parsed.Entries
            .Select(entry => (IReadOnlyList<string>)Enumerable.Range(0, width)
                .Select(index => entry.ColumnValues.FirstOrDefault(it => it.ColumnIndex == index)
                    ?.Value ?? "")
                .ToList())
            .ToList();
        // The draft's stored column names are passed along with the headers and rebuilt rows; the
        // three indexes that come back decide how the server will read each entry.
        var (dateColumn, textColumn, amountColumn) =
            BankFileColumns.Find(headers, headerlessRows, draft.DateColumn, draft.TextColumn, draft.AmountColumn);
        // Sends the original parsed entries rather than the rebuilt rows; the dense grid exists
        // only to choose the columns.
        await access.Session.CallAsync(
            async clients =>
            {
                var api = clients.Resolve<IImportAccountingApiServiceAsyncClient>();
                return (await api.ImportAccountingToDraftAsync(new ImportAccountingToDraftCommand
                {
                    DraftId = draft.Id,
                    AccountNumber = account,
                    Culture = "da".ToOptional(),
                    Columns =
                    [
                        new ImportAccountingParsedColumnToKind
                        {
                            // These three mappings are the only columns the import uses, so every
                            // other column in the file is left out.
                            ColumnIndex = dateColumn,
                            Kind = ImportAccountingParsedColumnKind.FinancialDate
                        },
                        new ImportAccountingParsedColumnToKind
                        {
                            ColumnIndex = textColumn,
                            Kind = ImportAccountingParsedColumnKind.Description
                        },
                        new ImportAccountingParsedColumnToKind
                        {
                            ColumnIndex = amountColumn,
                            Kind = ImportAccountingParsedColumnKind.Amount
                        }
                    ],
                    Entries = parsed.Entries
                })).UnwrapValue();
            }, nameof(ImportFileAsync));
        // This is the count of entries parsed and sent, not a figure reported back by the import
        // call.
        return parsed.Entries.Count;
    }

    /// <summary>
    /// Reads the single MatchTrivialityLimit setting for the current organizational unit and
    /// returns its absolute value, so a stored -10 and a stored 10 both give 10; when no value
    /// comes back the limit is 0.
    /// </summary>
    public async Task<decimal> MatchTrivialityLimitAsync()
    {
        var values = await access.Session.CallAsync(
            async clients =>
            {
                var api = clients.Resolve<ISettingsApiServiceAsyncClient>();
                return (await api.GetSettingValuesOnlyAsync(new GetSettingValuesOnlyRequest
                {
                    CategorySystemName = "BankImport",
                    SettingSystemNames = ["MatchTrivialityLimit"],
                    LevelId = new LevelId { Id = access.OrganizationalUnitId, TypeSystemName = "OrganizationalUnit" }
                })).UnwrapValue();
            }, nameof(MatchTrivialityLimitAsync));
        return Math.Abs(values.FirstOrDefault()?.DecimalValue ?? decimal.Zero);
    }

    /// <summary>
    /// Deletes one imported line by its entry id.
    /// </summary>
    public async Task DeleteLineAsync(int lineId) =>
        await access.Session.CallAsync(
            async clients =>
            {
                var api = clients.Resolve<IImportAccountingApiServiceAsyncClient>();
                return (await api.DeleteImportAccountingDraftEntryAsync(
                    new DeleteImportAccountingDraftEntryCommand { EntityId = lineId })).UnwrapValue();
            }, nameof(DeleteLineAsync));

    /// <summary>
    /// Returns the appendix number and accounting draft id created for a bank-connected line, or
    /// null when the service reports no value for it.
    /// </summary>
    public async Task<(int appendixNumber, int draftId)?> CreatedAppendixAsync(int lineId)
    {
        var result = await access.Session.CallAsync(
            async clients =>
            {
                var api = clients.Resolve<IAiiaIntegrationApiServiceAsyncClient>();
                return (await api.GetAiiaEntryCreatedAppendixAsync(
                    new GetAiiaEntryCreatedAppendixRequest { EntryId = lineId })).UnwrapValue().GetValueOrDefault();
            }, nameof(CreatedAppendixAsync));
        // The property pattern both tests for a value and binds it, turning a missing result into
        // a null tuple instead of default numbers.
        return result is { } appendix ? (appendix.AppendixNumber, appendix.DraftId) : null;
    }

    /// <summary>
    /// Deletes one line that the bank-integration service marks as removed from the bank.
    /// </summary>
    public async Task DeleteRemovedFromBankAsync(int lineId) =>
        await access.Session.CallAsync(
            async clients =>
            {
                var api = clients.Resolve<IAiiaIntegrationApiServiceAsyncClient>();
                return (await api.DeleteImportDraftEntryRemovedFromBankAsync(
                    new DeleteImportDraftEntryRemovedFromBankCommand { EntryId = lineId })).UnwrapValue();
            }, nameof(DeleteRemovedFromBankAsync));

    /// <summary>
    /// Pages through a draft's lines; includeMatched false limits the result to unmatched lines,
    /// and onlyRemovedFromBank true limits it to lines removed from the bank, while each flag in
    /// its other state applies no filter at all.
    /// </summary>
    public async Task<IReadOnlyList<BankLine>> LinesAsync(int draftId, bool includeMatched,
        bool onlyRemovedFromBank = false)
    {
        var lines = new List<BankLine>();
        for (var offset = 0; offset < MaxListed; offset += PageSize)
        {
            // The callback is awaited inside the iteration, so it reads offset before the loop
            // advances it even though a for loop shares one variable across iterations.
            var page = await access.Session.CallAsync(
                async clients =>
                {
                    var api = clients.Resolve<IImportAccountingApiServiceAsyncClient>();
                    return (await api.GetImportAccountingDraftEntriesPageAsync(
                        new GetImportAccountingDraftEntriesPageRequest
                        {
                            Offset = offset,
                            Count = PageSize,
                            DraftId = draftId,
                            Filter = new ImportAccountingDraftEntriesFilter
                            {
                                IsMatched = includeMatched ? null : BoolFilterOptions.No.ToOptional(),
                                IsRemovedFromBank = onlyRemovedFromBank
                                    ? BoolFilterOptions.Yes.ToOptional()
                                    : null
                            }
                        })).UnwrapValue();
                }, nameof(LinesAsync));
            // The text falls back from Description to OriginalText to "", the match id is null for
            // unmatched lines, and a line counts as removed from the bank whenever it has a
            // removal timestamp.
            lines.AddRange(page.Entries.Select(it => new BankLine(
                it.Id, it.FinancialDate, it.Description ?? it.OriginalText ?? "",
                it.Amount, it.AccountNumber, it.MatchRelation?.MatchId,
                it.IsReadyForProcessing, it.IsProcessed,
                it.RemovedFromBankAt.HasValue)));
            // A short page means the server has no more rows, which saves a request; a full fifth
            // page still ends the loop because offset then reaches MaxListed.
            if (page.Entries.Count < PageSize) break;
        }
        // Sorting by date and then id gives lines on the same date a fixed order no matter how the
        // pages arrived.
        return lines.OrderBy(it => it.Date).ThenBy(it => it.Id).ToList();
    }

    /// <summary>
    /// Pages through entries that could be matched against the draft's lines, filtered by draft,
    /// optional account, matched state and the day threshold. The result is sorted only by date;
    /// since OrderBy is stable, candidates on the same date keep their server order.
    /// </summary>
    public async Task<IReadOnlyList<MatchCandidate>> CandidatesAsync(int draftId, int? accountNumber,
        bool includeMatched, int thresholdInDays)
    {
        var candidates = new List<MatchCandidate>();
        for (var offset = 0; offset < MaxListed; offset += PageSize)
        {
            var page = await access.Session.CallAsync(
                async clients =>
                {
                    var api = clients.Resolve<IImportAccountingApiServiceAsyncClient>();
                    return (await api.GetImportAccountingMatchCandidatesPageAsync(
                        new GetImportAccountingMatchCandidatesPageRequest
                        {
                            Offset = offset,
                            Count = PageSize,
                            Filter = new ImportAccountingMatchCandidatesFilter
                            {
                                DraftId = draftId,
                                AccountNumber = accountNumber?.ToOptional(),
                                IsMatched = includeMatched ? null : BoolFilterOptions.No.ToOptional(),
                                ThresholdInDays = thresholdInDays.ToOptional()
                            }
                        })).UnwrapValue();
                }, nameof(CandidatesAsync));
            // Keeps the key's kind and both optional ids, because MatchAsync later splits
            // candidates by which of the two ids is present.
            candidates.AddRange(page.Entries.Select(it => new MatchCandidate(
                it.Key.Kind, it.Key.FinancialEntryId, it.Key.DraftEntryId,
                it.FinancialDate, it.Description ?? "", it.Amount,
                it.FinancialAccountNumber, it.IsMatched)));
            if (page.Entries.Count < PageSize) break;
        }
        return candidates.OrderBy(it => it.Date).ToList();
    }

    /// <summary>
    /// Returns the draft's unmatched total, or 0 when the service returns no value.
    /// </summary>
    public async Task<decimal> NotMatchedAmountAsync(int draftId)
    {
        var amount = (await access.Session.CallAsync(
            async clients =>
            {
                var api = clients.Resolve<IImportAccountingApiServiceAsyncClient>();
                return (await api.GetImportAccountingDraftNotMatchedAmountAsync(
                    new GetImportAccountingDraftNotMatchedAmountRequest { DraftId = draftId })).UnwrapValue()
                    .GetValueOrDefault();
            }, nameof(NotMatchedAmountAsync)))?.NotMatchedAmount;
        return amount ?? decimal.Zero;
    }

    /// <summary>
    /// Lets the server match the whole draft itself, using the same account and day threshold that
    /// CandidatesAsync filters by.
    /// </summary>
    public async Task AutoMatchAsync(int draftId, int? accountNumber, int thresholdInDays) =>
        await access.Session.CallAsync(
            async clients =>
            {
                var api = clients.Resolve<IImportAccountingApiServiceAsyncClient>();
                return (await api.MatchImportAccountingDraftEntriesAsync(
                    new MatchImportAccountingDraftEntriesCommand
                    {
                        EntityId = draftId,
                        AccountNumber = accountNumber?.ToOptional(),
                        ThresholdInDays = thresholdInDays.ToOptional()
                    })).UnwrapValue();
            }, nameof(AutoMatchAsync));

    /// <summary>
    /// Sends one match linking all given lines to all given candidates. OfType&lt;int&gt; drops
    /// null ids, so each candidate lands in the list for the id it has; e.g. candidates (financial
    /// 7, draft none) and (financial none, draft 9) send financial ids [7] and draft entry ids [9].
    /// </summary>
    public async Task MatchAsync(IReadOnlyList<int> lineIds, IReadOnlyList<MatchCandidate> candidates) =>
        await access.Session.CallAsync(
            async clients =>
            {
                var api = clients.Resolve<IImportAccountingApiServiceAsyncClient>();
                return (await api.CreateImportAccountingDraftEntriesMatchAsync(
                    new CreateImportAccountingDraftEntriesMatchCommand
                    {
                        ImportDraftEntryIds = lineIds.ToList().ToOptional<IList<int>>(),
                        MatchedFinancialEntryIds = candidates.Select(it => it.FinancialEntryId)
                            .OfType<int>().ToList().ToOptional<IList<int>>(),
                        MatchedDraftEntryIds = candidates.Select(it => it.DraftEntryId)
                            .OfType<int>().ToList().ToOptional<IList<int>>()
                    })).UnwrapValue();
            }, nameof(MatchAsync));

    /// <summary>
    /// Clears the match of a single line by its entry id.
    /// </summary>
    public async Task ClearMatchAsync(int lineId) =>
        await access.Session.CallAsync(
            async clients =>
            {
                var api = clients.Resolve<IImportAccountingApiServiceAsyncClient>();
                return (await api.ClearImportAccountingDraftEntryMatchAsync(
                    new ClearImportAccountingDraftEntryMatchCommand { EntityId = lineId })).UnwrapValue();
            }, nameof(ClearMatchAsync));

    /// <summary>
    /// Clears matches for the given lines, draft entries and financial entries in the draft at
    /// once; this command is checked with EnsureSuccess instead of unwrapped, so the callback
    /// returns true only to give CallAsync a result to carry.
    /// </summary>
    public async Task ClearMatchesAsync(int draftId, IReadOnlyList<int> lineIds,
        IReadOnlyList<int> draftEntryIds, IReadOnlyList<int> financialEntryIds) =>
        await access.Session.CallAsync(
            async clients =>
            {
                var api = clients.Resolve<IImportAccountingApiServiceAsyncClient>();
                (await api.ClearImportAccountingDraftEntryMatchesAsync(
                    new ClearImportAccountingDraftEntryMatchesCommand
                    {
                        DraftId = draftId,
                        ImportDraftEntryIds = lineIds.ToOptional(),
                        DraftEntryIds = draftEntryIds.ToOptional(),
                        FinancialEntryIds = financialEntryIds.ToOptional()
                    })).EnsureSuccess();
                return true;
            }, nameof(ClearMatchesAsync));

    /// <summary>
    /// Clears the draft's contents through its own command, separate from the match-clearing
    /// commands below.
    /// </summary>
    public async Task ClearDraftAsync(int draftId) =>
        await access.Session.CallAsync(
            async clients =>
            {
                var api = clients.Resolve<IImportAccountingApiServiceAsyncClient>();
                return (await api.ClearImportAccountingDraftAsync(
                    new ClearImportAccountingDraftCommand { EntityId = draftId })).UnwrapValue();
            }, nameof(ClearDraftAsync));

    /// <summary>
    /// Uses the same command as ClearMatchesAsync but sets only the draft id, leaving all three id
    /// lists unset.
    /// </summary>
    public async Task ClearAllMatchesAsync(int draftId) =>
        await access.Session.CallAsync(
            async clients =>
            {
                var api = clients.Resolve<IImportAccountingApiServiceAsyncClient>();
                return (await api.ClearImportAccountingDraftEntryMatchesAsync(
                    new ClearImportAccountingDraftEntryMatchesCommand { DraftId = draftId })).UnwrapValue();
            }, nameof(ClearAllMatchesAsync));

    /// <summary>
    /// Posts the draft's lines to the target accounting draft with an empty filter, then turns the
    /// result code into a message: null on success, a short text when there was nothing to post,
    /// and an exception for any other code.
    /// </summary>
    public async Task<string?> ProcessAsync(int draftId, int targetDraftId, int? accountNumber)
    {
        var result = await access.Session.CallAsync(
            async clients =>
            {
                var api = clients.Resolve<IImportAccountingApiServiceAsyncClient>();
                return (await api.ProcessImportAccountingDraftEntriesAsync(
                    new ProcessImportAccountingDraftEntriesCommand
                    {
                        DraftId = draftId,
                        AccountNumber = accountNumber?.ToOptional(),
                        TargetAccountingDraftId = targetDraftId,
                        Filter = new ImportAccountingDraftEntriesFilter()
                    })).UnwrapValue();
            }, nameof(ProcessAsync));
        return result.ResultCode switch
        {
            ProcessImportAccountingDraftEntriesResultCode.Success => null,
            ProcessImportAccountingDraftEntriesResultCode.NothingToProcess => Texts.L("Der var intet at bogføre"),
            _ => throw ExhaustiveMatching.ExhaustiveMatch.Failed(result.ResultCode)
        };
    }

    /// <summary>
    /// Builds the balance view in one session call: the ledger balance is fetched only when a
    /// ledger account id is given, drafts that are not bank-connected return at that point, and
    /// bank-connected drafts then look up the linked bank account.
    /// </summary>
    public async Task<BankBalance> BalanceAsync(BankDraft draft, int? ledgerAccountId) =>
        await access.Session.CallAsync(
            async clients =>
            {
                var finance = clients.Resolve<IFinancialEntryApiServiceAsyncClient>();
                var ledgerBalance = ledgerAccountId is { } id
                    ? (await finance.GetFinancialAccountBalanceAsync(
                        new GetFinancialAccountBalanceRequest { AccountId = id })).UnwrapValue().Balance
                    : (decimal?)null;
                if (!draft.IsAiia)
                    return new BankBalance(ledgerBalance, null, null, null, null, false, false);
                var aiia = clients.Resolve<IAiiaIntegrationApiServiceAsyncClient>();
                // Declared outside the try so the result can still be inspected after the catch
                // has been passed.
                GetResult<GetAiiaAccountResult> result;
                try
                {
                    result = (await aiia.GetAiiaAccountAsync(
                        new GetAiiaAccountRequest { ImportAccountingDraftId = draft.Id })).UnwrapValue();
                }
                catch (MisaviaRefusedException)
                {
                    return new BankBalance(ledgerBalance, null, null, null, null, false, true);
                }
                // A draft with no linked bank account yields only the ledger balance and both
                // flags false, unlike the refusal case.
                if (result.ResultCode == GetResultCode.NotExists)
                    return new BankBalance(ledgerBalance, null, null, null, null, false, false);
                var value = result.GetValueOrDefault();
                // A result that exists but carries no value is reported the same way as a refusal,
                // with the final flag set.
                if (value is null)
                    return new BankBalance(ledgerBalance, null, null, null, null, false, true);
                var account = value.Account;
                return new BankBalance(
                    ledgerBalance,
                    (decimal)account.BookedBalance,
                    $"{account.Name} ({account.Owner})",
                    account.LastSynchronized,
                    account.SyncStatus,
                    value.IsManualUpdateRequired,
                    account.SyncStatus == AiiaAccountSyncStatus.Failed);
            }, nameof(BalanceAsync));

    /// <summary>
    /// Lists the bank accounts that can be linked to the draft, labeled as "Name (Owner, number)",
    /// where the number is the IBAN when present and otherwise the BBAN; when both are missing the
    /// label ends with an empty number after the comma.
    /// </summary>
    public async Task<IReadOnlyList<AiiaBankAccount>> AiiaAccountsAsync(int draftId)
    {
        var accounts = await access.Session.CallAsync(
            async clients =>
            {
                var api = clients.Resolve<IAiiaIntegrationApiServiceAsyncClient>();
                return (await api.GetAvailableAiiaAccountsAsync(
                    new GetAvailableAiiaAccountsRequest { ImportAccountingDraftId = draftId })).UnwrapValue();
            }, nameof(AiiaAccountsAsync));
        return accounts.Select(it => new AiiaBankAccount(
            it.Id,
            $"{it.Name} ({it.Owner}, {it.Number?.Iban ?? it.Number?.Bban})",
            (decimal)it.BookedBalance)).ToList();
    }

    /// <summary>
    /// Links the chosen bank account to the draft; aiiaAccountId is an id returned by
    /// AiiaAccountsAsync.
    /// </summary>
    public async Task ChooseAiiaAccountAsync(int draftId, string aiiaAccountId) =>
        await access.Session.CallAsync(
            async clients =>
            {
                var api = clients.Resolve<IAiiaIntegrationApiServiceAsyncClient>();
                return (await api.SetImportAccountingDraftAiiaAccountAsync(
                    new SetImportAccountingDraftAiiaAccountCommand
                    {
                        ImportAccountingDraftId = draftId,
                        AccountId = aiiaAccountId
                    })).UnwrapValue();
            }, nameof(ChooseAiiaAccountAsync));

    /// <summary>
    /// Asks the service to refresh the linked account and reports true only for the Success result
    /// kind; every other kind returns false rather than throwing.
    /// </summary>
    public async Task<bool> SyncWithBankAsync(int draftId)
    {
        var result = await access.Session.CallAsync(
            async clients =>
            {
                var api = clients.Resolve<IAiiaIntegrationApiServiceAsyncClient>();
                return (await api.TriggerAiiaAccountUpdateAsync(
                    new TriggerAiiaAccountUpdateCommand { AccountingDraftId = draftId })).UnwrapValue();
            }, nameof(SyncWithBankAsync));
        return result.Kind == TriggerAiiaAccountUpdateResultKind.Success;
    }

    /// <summary>
    /// True while any pending request for bank transactions is still loading for the draft.
    /// </summary>
    public async Task<bool> IsLoadingFromBankAsync(int draftId)
    {
        var result = await access.Session.CallAsync(
            async clients =>
            {
                var api = clients.Resolve<IAiiaIntegrationApiServiceAsyncClient>();
                return (await api.CheckPendingAiiaTransactionsLoadingAsync(
                    new CheckPendingAiiaTransactionsLoadingRequest { ImportAccountingDraftId = draftId })).UnwrapValue();
            }, nameof(IsLoadingFromBankAsync));
        return result.AnyPendingRequisition;
    }

    /// <summary>
    /// Fetches bank transactions for the given date range into the draft. Unlike ImportFileAsync,
    /// the missing-account check runs inside the callback while the command is being built, so the
    /// exception is raised within the session call, before the request is sent.
    /// </summary>
    public async Task FetchFromBankAsync(BankDraft draft, DateTimeOffset from, DateTimeOffset to) =>
        await access.Session.CallAsync(
            async clients =>
            {
                var api = clients.Resolve<IAiiaIntegrationApiServiceAsyncClient>();
                return (await api.ImportAiiaAccountingToDraftAsync(new ImportAiiaAccountingToDraftCommand
                {
                    ImportAccountingDraftId = draft.Id,
                    AccountNumber = draft.AccountNumber
                        ?? throw new InvalidOperationException(Texts.L("Bankafstemningen har ingen konto")),
                    FinancialDateRange = new Range<DateTimeOffset> { From = from, To = to }
                })).UnwrapValue();
            }, nameof(FetchFromBankAsync));
}
