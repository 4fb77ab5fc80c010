using System.IO;
using Qualara.Accounting.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.App;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.JSInterop;

namespace Qualara.PointOfSale.OfflinePos.App.Bookkeeping;

/// <summary>
/// The register form of a draft's journal entries. Every line of the draft is a
/// row, and one extra blank row at the bottom is where the next one is entered.
/// Once a line is complete it is saved to Sapera on its own, in the background,
/// and the blank row becomes the next line. Files and mails can be attached to
/// the appendix a line is on.
/// </summary>
public partial class DraftEntriesEditor : ComponentBase, IAsyncDisposable
{
    private const int MaxDocumentsAtOnce = 10;
    private const int CountedAppendices = 40;

    [Inject] private PostingDrafts Books { get; set; } = null!;
    [Inject] private OutgoingPayments Payments { get; set; } = null!;
    [Inject] private IJSRuntime Js { get; set; } = null!;
    [Inject] private TimeProvider Time { get; set; } = null!;
    [Inject] private PostingArchive Archive { get; set; } = null!;
    [Inject] private SnapshotCatalog Catalog { get; set; } = null!;
    [Inject] private RegisterAccess Access { get; set; } = null!;
    [Inject] private MailInbox Inbox { get; set; } = null!;

    /// <summary>
    /// The units are read from the catalog once, on first use, and kept for the life of the
    /// component.
    /// </summary>
    private IReadOnlyList<NamedItem> _units => _unitList ??= Catalog.OrganizationalUnits();
    private IReadOnlyList<NamedItem>? _unitList;
    [Parameter, EditorRequired] public DraftSummary Draft { get; set; } = null!;
    [Parameter, EditorRequired] public EventCallback OnBack { get; set; }

    /// <summary>
    /// A line to start the new row from. When it is given, the cursor lands on
    /// its account.
    /// </summary>
    [Parameter] public DraftLine? Prefill { get; set; }

    private DraftLine? _attachTo;
    private bool _attaching;
    private MailPick? _mailPick;
    private IReadOnlyList<InboxMail>? _mails;
    private DraftLine? _prototypeFor;
    private IReadOnlyList<PrototypeEntry>? _prototypes;
    private IReadOnlyList<LedgerAccount>? _accounts;
    private ElementReference _table;
    private IJSObjectReference? _module;
    private DotNetObjectReference<DraftEntriesEditor>? _self;
    private bool _attached;
    private bool _busy;
    private bool _confirmBook;
    private bool _confirmClosed;
    private IReadOnlyList<int>? _skipInvalid;
    private string? _error;
    private string? _message;
    private string? _focus;
    private DraftLine? _current;
    private int? _appendixNo;
    private int? _confirmAppendix;
    private IReadOnlyList<AccountMovementRow>? _movements;
    private bool _allAccounts;
    private int? _nextAppendix;
    private bool _isPaymentDraft;
    private bool _payingOut;
    private Renumbering? _renumber;
    private int? _renumberTo;
    private bool _moreOpen;
    private (int? AppendixNo, bool All)? _confirmClear;
    private bool _closedAfterSkip;
    private DraftLine? _settleFor;
    private IReadOnlyList<OpenEntry>? _openEntries;
    private decimal? _settleToSpread;
    private bool _settleSplit;

    /// <summary>
    /// A line counts as pending while it is saving or has not been created in Sapera yet.
    /// </summary>
    private bool Pending => _lines.Any(it => it.IsSaving || it.Id == null);

    /// <summary>The lines that count — the new row only once it has an amount.</summary>
    private IEnumerable<DraftLine> Counted => _new.Amount == 0 ? _lines : _lines.Append(_new);

    /// <summary>
    /// Appendices whose lines do not add up to zero in this draft. The lines of
    /// one voucher must net out.
    /// </summary>
    private IReadOnlyList<(int AppendixNo, decimal Difference)> Unbalanced =>
        Counted
            .Where(it => it.AppendixNo != null && it.ContraAccountId is null)
            .GroupBy(it => it.AppendixNo!.Value)
            .Select(it => (it.Key, Sum: it.Sum(it => it.Amount)))
            .Where(it => it.Sum != 0)
            .OrderBy(it => it.Key)
            .ToList();

    protected override async Task OnInitializedAsync()
    {
        try
        {
            _vatCodes = await Books.VatCodesAsync();
            var accounts = await Books.AccountsAsync();

            // The pick list in the header. Without it the editor still opens.
            try
            {
                _currencies = await Books.CurrenciesAsync();
            }
            catch (Exception e) when (e is not OutOfMemoryException and not OfflineException)
            {
                Errors.Log(e);
            }

            // The mails a row can link to its appendix. Without them the editor still opens.
            try
            {
                _inboxMails = (await Inbox.ListAsync(MailFolder.Open)).Where(it => it.CanProcess).ToList();
            }
            catch (Exception e) when (e is not OutOfMemoryException and not OfflineException)
            {
                Errors.Log(e);
            }

            await ReloadAsync();
            await CheckPaymentDraftAsync();

            if (Prefill != null)
            {
                _new = Prefill;
            }

            // The accounts are assigned last. OnAfterRenderAsync does nothing while they are null,
            // so the table script is attached only after loading is finished.
            _accounts = accounts;
            _focus = Prefill != null ? "account" : FirstCell();
        }
        catch (OfflineException)
        {
            // On failure the accounts are set to an empty list, so the editor still renders and
            // its script still attaches.
            _accounts ??= Array.Empty<LedgerAccount>();
            _error = T["Sapera kan ikke nås lige nu. Bogføringen kræver forbindelse."];
        }
        catch (Exception e) when (e is not OutOfMemoryException)
        {
            _accounts ??= Array.Empty<LedgerAccount>();
            _error = Errors.Report(e);
        }
    }

    private async Task CheckPaymentDraftAsync()
    {
        try
        {
            _isPaymentDraft = await Payments.IsPaymentDraftAsync(Draft);
        }
        catch (Exception e) when (e is not OutOfMemoryException)
        {
            Errors.Log(e);
        }
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        // Until initialization has finished there is nothing to attach the script to.
        if (_accounts == null)
        {
            return;
        }

        if (!_attached)
        {
            // The flag is set before the import is awaited, so a render that happens meanwhile
            // does not attach a second time.
            _attached = true;
            _self ??= DotNetObjectReference.Create(this);
            _module = await Js.InvokeAsync<IJSObjectReference>("import", "./_content/Qualara.PointOfSale.OfflinePos.Shared/ledger.js");
            await _module.InvokeVoidAsync("attach", _table, _self);
        }

        if (_focus is { } cell && _module != null)
        {
            // The request is cleared before the call, so each focus request is carried out once.
            _focus = null;
            await _module.InvokeVoidAsync("focusLine", _table, "new", cell);
        }
    }

    // ---------- Keys -----------------------------------------------------

    /// <summary>
    /// Enter on the last cell of the new line: the line is added to the entries
    /// above (queued to save) and a fresh one follows. Empty line — Enter does
    /// nothing.
    /// </summary>
    [JSInvokable]
    public async Task LineDone()
    {
        if (_new.IsBlank)
        {
            return;
        }

        // The browser sends the new cell's value on its own timer, so what was
        // typed last may not be back yet.
        for (var i = 0; i < 60 && !_new.IsComplete; i++)
        {
            await Task.Delay(50);
        }

        // The loop above waits at most 60 × 50 ms, about three seconds, for the last typed value
        // to arrive. After that an incomplete line is reported instead of saved.
        if (!_new.IsComplete)
        {
            // A financial line, or one that already has an actor, lacks its basic fields.
            // Otherwise the customer or supplier is what is missing.
            _error = T[_new.Kind == EntryKind.Financial || _new.ActorId != null
                ? "Udfyld bilagsnr., finanskonto, beskrivelse og et beløb, før linjen gemmes."
                : "Vælg kunden eller leverandøren, før linjen gemmes."];
            StateHasChanged();
            return;
        }

        _error = null;
        // A new line changes the totals, so earlier appendix problems no longer apply.
        _problems = Array.Empty<AppendixProblem>();

        // The line and its next line are added first, so that rendering them
        // does not wait for Sapera.
        var saved = _new;
        _lines.Add(saved);
        _new = await NextLineAsync(saved);

        // A line on the same appendix lands on the account; a new appendix
        // starts from the first cell.
        _focus = _new.AppendixNo == saved.AppendixNo ? "account" : FirstCell();
        StateHasChanged();

        // The guard keeps a line from being created twice in Sapera. For example, a new row that a
        // file attachment already saved has an Id or is still saving, so no second save starts
        // here.
        if (saved.Id == null && !saved.IsSaving)
        {
            _ = SaveAsync(saved);
        }
    }

    // ---------- Renaming an appendix -------------------------------------

    /// <summary>Opens the change offered for the appendix its current line is on.</summary>
    private async Task StartRenumberAsync()
    {
        var appendixNo = _current?.AppendixNo;
        if (appendixNo == null)
        {
            return;
        }

        _busy = true;
        _error = null;
        _message = null;
        try
        {
            var found = await Books.AppendixToRenumberAsync(appendixNo.Value);
            if (found == null)
            {
                // Saved locally and not in Sapera yet: there is nothing to rename
                // in Sapera.
                _error = T.Format("Bilag {0} er ikke gemt i Sapera endnu.", appendixNo.Value);
            }
            else if (found.Value.HasBookedEntries && !found.Value.IsAdmin)
            {
                // The entry holds booked postings, which only an administrator may renumber.
                _error = T.Format("Bilag {0} indeholder bogførte posteringer.", appendixNo.Value)
                    + " " + T["Kontakt en administrator."];
            }
            else
            {
                _renumber = new Renumbering(appendixNo.Value, found.Value.Id, found.Value.HasBookedEntries, false);
                _renumberTo = appendixNo;
            }
        }
        catch (Exception e) when (e is not OutOfMemoryException)
        {
            _error = e is OfflineException ? T["Sapera kan ikke nås lige nu."] : Errors.Report(e);
        }
        finally
        {
            _busy = false;
        }
    }

    private async Task RenumberAsync()
    {
        if (_renumber is not { } renumber || _renumberTo is not { } to)
        {
            return;
        }

        _busy = true;
        _error = null;
        _message = null;
        try
        {
            _error = await Books.ChangeAppendixNumberAsync(renumber.AppendixId, renumber.AppendixNo, to, renumber.HasBooked);

            if (_error == null)
            {
                _message = T.Format("Bilagsnummer ændret fra {0} til {1}", renumber.AppendixNo, to);
                _renumber = null;

                // Every line that carries the number moves with it.
                await ReloadAsync();
                // After the reload the old line objects are gone, so the current line becomes the
                // new row.
                _current = _new;
            }
        }
        catch (Exception e) when (e is not OutOfMemoryException)
        {
            _error = e is OfflineException ? T["Sapera kan ikke nås lige nu."] : Errors.Report(e);
        }
        finally
        {
            _busy = false;
        }
    }

    /// <summary>
    /// Clears the draft once it has been confirmed, passing the confirmed
    /// appendix number along, and reads its lines again.
    /// </summary>
    private async Task ClearAsync()
    {
        if (_confirmClear is not { } confirm)
        {
            return;
        }

        _busy = true;
        _error = null;
        // The confirmation is cleared before the call, so the dialog closes whether or not
        // clearing succeeds.
        _confirmClear = null;
        try
        {
            _error = await Books.ClearAsync(Draft.Id, confirm.AppendixNo);
            await ReloadAsync();
            // The lines are new objects after the reload, so the current line is pointed at the
            // new row.
            _current = _new;
        }
        catch (Exception e) when (e is not OutOfMemoryException)
        {
            _error = e is OfflineException ? T["Sapera kan ikke nås lige nu."] : Errors.Report(e);
        }
        finally
        {
            _busy = false;
        }
    }

    // ---------- Sapera ---------------------------------------------------

    private async Task ReloadAsync()
    {
        var lines = await Books.LinesAsync(Draft.Id);
        _lines = lines.ToList();
        // Only actor ids without a known name are sent to Sapera. Names already looked up are kept
        // between reloads.
        var missing = _lines.Select(it => it.ActorId).OfType<int>().Distinct().Where(it => !_actorNames.ContainsKey(it)).ToList();
        foreach (var (actorId, name) in await Books.ActorNamesAsync(missing))
        {
            _actorNames[actorId] = name;
        }
        // The next appendix number is reset so that NextLineAsync works it out again from the
        // reloaded lines.
        _nextAppendix = null;
        _new = await NextLineAsync(_lines.LastOrDefault());
        // The document counts load in the background, so reloading does not wait on the archive.
        _ = CountDocumentsAsync();
    }

    /// <summary>
    /// Saves the line to Sapera, and again with whatever has been typed since if
    /// it changed meanwhile. Saves run one at a time.
    /// </summary>
    private async Task SaveAsync(DraftLine line)
    {
        line.IsSaving = true;
        // IsSaving is set before waiting for the gate. A change made while this save is still
        // queued therefore only marks the line dirty and does not start a second save for the same
        // line.
        await _saves.WaitAsync();
        try
        {
            do
            {
                // The flag is reset before the call to Sapera. A change typed while the call is
                // awaited sets it again, so the loop saves once more with the newer values.
                line.IsDirty = false;
                if (line.Id == null)
                {
                    // The first round creates the line and keeps its Id. Any further round for
                    // pending edits then goes through UpdateAsync.
                    line.Id = await Books.CreateAsync(Draft.Id, line);
                }
                else
                {
                    await Books.UpdateAsync(line);
                }
            }
            while (line.IsDirty);

            line.SaveError = null;
        }
        catch (Exception e) when (e is not OutOfMemoryException)
        {
            line.SaveError = Errors.Report(e);
            // The appendix number is formatted with the invariant culture so it shows without
            // group separators. A line without an appendix shows a dash.
            _error = T.Format("Bilag {0}: {1}", line.AppendixNo?.ToString(System.Globalization.CultureInfo.InvariantCulture) ?? "–", line.SaveError);
        }
        finally
        {
            line.IsSaving = false;
            _saves.Release();
            // The save finishes outside the render flow, so the re-render is marshalled through
            // InvokeAsync. It runs on success and on failure.
            await InvokeAsync(StateHasChanged);
        }
    }

    private Task ChangeAsync(DraftLine line, Action<DraftLine> change) =>
        ChangeAsync(line, it => { change(it); return Task.CompletedTask; });

    /// <summary>
    /// Applies a change to <paramref name="line"/> and saves it right away, or once
    /// the save it is running for has finished.
    /// </summary>
    private async Task ChangeAsync(DraftLine line, Func<DraftLine, Task> change)
    {
        _error = null;

        await change(line);

        // The new row is not saved until it is complete; lines that exist
        // already are saved as they change.
        if (line == _new && !line.IsComplete)
        {
            return;
        }

        // Any change to a saved line changes the totals, so earlier appendix problems are cleared.
        _problems = Array.Empty<AppendixProblem>();
        if (line.IsSaving)
        {
            // The running save sees this flag at the end of its loop and saves the line again.
            // Changes are never dropped and never saved in parallel.
            line.IsDirty = true;
        }
        else
        {
            _ = SaveAsync(line);
        }
    }

    // ---------- Documents ------------------------------------------------

    /// <summary>Remembers the row a file is about to be attached to.</summary>
    [JSInvokable]
    public void AttachTo(string key)
    {
        // Row keys come from the browser as the line's Guid in "N" format, 32 hex digits without
        // dashes. An unknown key falls back to the current line.
        _attachTo = key == "new"
            ? _new
            : _lines.FirstOrDefault(it => it.Key.ToString("N") == key) ?? _current;
    }

    private int DocumentCount(DraftLine line) =>
        line.AppendixNo is { } appendixNo ? _documentCounts.GetValueOrDefault(appendixNo) : 0;

    private async Task AttachFilesAsync(InputFileChangeEventArgs e)
    {
        var line = _attachTo ?? _current;
        // The target is used once. A later attachment without a fresh AttachTo goes to the current
        // line.
        _attachTo = null;
        if (line?.AppendixNo is not { } appendixNo)
        {
            _error = T["Vælg en linje med et bilagsnr., og vedhæft filen der."];
            return;
        }

        _attaching = true;
        _error = null;
        _message = null;
        try
        {
            // A complete new row is saved first, so its appendix exists in Sapera.
            if (line == _new && line.Id == null && line.IsComplete && !line.IsSaving)
            {
                // This save is awaited, not started in the background. The appendix must exist in
                // Sapera before its id can be looked up.
                await SaveAsync(line);
            }

            var found = await AppendixIdWhenSavedAsync(appendixNo);
            if (found is not { } appendixId)
            {
                throw new InvalidOperationException(T.Format("Bilag {0} er ikke gemt i Sapera endnu. Udfyld linjen, så den gemmes, og vedhæft så filen.", appendixNo));
            }

            // No more than MaxDocumentsAtOnce (10) files are taken at once. Blazor throws when
            // more are picked, and that lands in the catch below as an error message.
            var files = e.GetMultipleFiles(MaxDocumentsAtOnce);
            foreach (var file in files)
            {
                // Each file is limited to 30,000,000 bytes. A larger file makes the read throw.
                // Files added before it stay attached.
                await using var stream = file.OpenReadStream(30_000_000);
                using var memory = new MemoryStream();
                await stream.CopyToAsync(memory);

                // A pasted picture comes without a name of its own.
                var name = string.IsNullOrWhiteSpace(file.Name) || file.Name == "image.png"
                    ? $"Bilag {appendixNo} {DateTime.Now:yyyyMMdd-HHmmss}.png"
                    : file.Name;
                await Archive.AddDocumentAsync(appendixId, name, file.ContentType, memory.ToArray());
            }

            // The count is read back from the archive rather than increased by the number of
            // files. It then also covers documents added elsewhere.
            _documentCounts[appendixNo] = (await Archive.DocumentsAsync(appendixId)).Count;
            _message = files.Count == 1
                ? T.Format("{0} er vedhæftet bilag {1}.", files[0].Name, appendixNo)
                : T.Format("{0} filer er vedhæftet bilag {1}.", files.Count, appendixNo);
        }
        catch (Exception ex) when (ex is not OutOfMemoryException)
        {
            _error = Errors.Report(ex);
        }
        finally
        {
            _attaching = false;
        }
    }

    /// <summary>
    /// The appendix's id in Sapera, once the lines on it have finished saving;
    /// null while none of them is saved.
    /// </summary>
    private async Task<int?> AppendixIdWhenSavedAsync(int appendixNo)
    {
        // The wait is at most 20 × 250 ms, about five seconds, for saves still running on this
        // appendix. The delay goes through the injected TimeProvider.
        for (var tries = 0; tries < 20 && Counted.Any(it => it.AppendixNo == appendixNo && it.IsSaving); tries++)
        {
            await Task.Delay(TimeSpan.FromMilliseconds(250), Time);
        }

        // Without any saved line on the appendix there is nothing in Sapera to look up, so null is
        // returned.
        return Counted.Any(it => it.AppendixNo == appendixNo && it.Id != null)
            ? await Archive.AppendixIdAsync(appendixNo)
            : null;
    }

    /// <summary>Looks up how many files the saved appendices have that are not counted yet.</summary>
    private async Task CountDocumentsAsync()
    {
        // At most CountedAppendices (40) appendices are looked up per call. Counted appendices are
        // skipped, so the rest follow on later calls.
        var appendices = _lines
            .Where(it => it.Id != null)
            .Select(it => it.AppendixNo)
            .OfType<int>()
            .Distinct()
            .Where(it => !_documentCounts.ContainsKey(it))
            .Take(CountedAppendices)
            .ToList();

        foreach (var appendixNo in appendices)
        {
            try
            {
                if (await Archive.AppendixIdAsync(appendixNo) is { } appendixId)
                {
                    _documentCounts[appendixNo] = (await Archive.DocumentsAsync(appendixId)).Count;
                }
            }
            catch (Exception e) when (e is not OutOfMemoryException)
            {
                Errors.Log(e);
                // The first failure ends the round without a re-render. Appendices not counted are
                // tried again on the next call.
                return;
            }
        }

        await InvokeAsync(StateHasChanged);
    }

    // ---------- Mail -----------------------------------------------------

    /// <summary>Opens the list of mails that can be attached to <paramref name="appendixNo"/>, or made into a new voucher.</summary>
    private async Task StartMailPickAsync(int? appendixNo)
    {
        _mailPick = new MailPick(appendixNo);
        _mails = null;
        _error = null;
        _message = null;
        try
        {
            var mails = await Inbox.ListAsync(MailFolder.Open);
            _mails = mails.Where(it => it.CanProcess).ToList();
        }
        catch (Exception e) when (e is not OutOfMemoryException)
        {
            var error = Errors.Report(e);
            // The error text is taken first, then the picker is closed, and only then is the error
            // shown.
            _mailPick = null;
            _error = error;
        }
    }

    private async Task PickMailAsync(InboxMail mail)
    {
        if (_mailPick is not { } pick)
        {
            return;
        }

        // The picker closes before the work starts, so a second click on a mail does nothing.
        _mailPick = null;
        await RunAsync(async () =>
        {
            IReadOnlyList<string> skipped;
            if (pick.AppendixNo is { } appendixNo)
            {
                skipped = await Inbox.LinkToAppendixAsync(mail.Id, appendixNo);
                // The cached count is dropped so that CountDocumentsAsync below counts the linked
                // mail's files.
                _documentCounts.Remove(appendixNo);
                _message = T.Format("Mailen er knyttet til bilag {0}.", appendixNo);
            }
            else
            {
                var (voucher, notCopied) = await Inbox.CreateVoucherAsync(mail, Draft.Id);
                skipped = notCopied;
                _new = voucher.Line;
                _documentCounts.Remove(voucher.AppendixNo);
                _focus = "account";
                _message = T.Format("Mailen er knyttet til bilag {0}.", voucher.AppendixNo);
            }

            if (skipped.Count > 0)
            {
                _message += " " + T.Format("Disse filer kom ikke med over: {0}", string.Join(", ", skipped));
            }

            // The counting is awaited here, so the message and the new counts appear together.
            await CountDocumentsAsync();
        });
    }

    // ---------- Prototypes -----------------------------------------------

    /// <summary>Lists earlier entries on the current line's account (or contra account) to copy from.</summary>
    private async Task PickPrototypeAsync(bool contra)
    {
        var line = _current;
        // Only an editable line with the chosen account set can be used as a template.
        if (line is not { CanEdit: true } || (contra ? line.ContraAccountId : line.AccountId) is not { } accountId)
        {
            return;
        }

        _prototypeFor = line;
        _prototypes = null;
        await RunAsync(async () =>
        {
            _prototypes = await Archive.AccountEntriesAsync(accountId);
        });
    }

    /// <summary>Fills what is still empty on the picked line from <paramref name="prototype"/>.</summary>
    private Task UsePrototypeAsync(PrototypeEntry prototype)
    {
        var line = _prototypeFor;
        _prototypeFor = null;
        _prototypes = null;
        if (line == null)
        {
            return Task.CompletedTask;
        }

        return ChangeAsync(line, it =>
        {
            if (it.Debit == null && it.Credit == null)
            {
                // A positive prototype amount becomes a debit and a negative one a credit. For
                // example, -250 gives Credit 250. An amount of zero leaves both empty.
                it.Debit = prototype.Amount > 0 ? prototype.Amount : null;
                it.Credit = prototype.Amount < 0 ? -prototype.Amount : null;
            }

            if (string.IsNullOrWhiteSpace(it.Description))
            {
                it.Description = prototype.Description;
            }

            // Values already entered on the line are kept. Only empty fields are filled from the
            // template.
            it.InvoiceIdentifier ??= prototype.InvoiceIdentifier;
            it.DueDate ??= prototype.DueDate;
            it.VatTypeId ??= prototype.VatTypeId;
            it.AlternativeAppendixNumber ??= prototype.AlternativeAppendixNumber;

            // A date left at its default counts as not entered.
            if (it.Date == default)
            {
                it.Date = prototype.Date;
            }
        });
    }
}
