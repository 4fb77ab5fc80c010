using Microsoft.AspNetCore.Components;

namespace Qualara.PointOfSale.OfflinePos.App.Bookkeeping;

/// <summary>
/// What the rows of the sheet (<see cref="DraftEntryRow"/>) are given, and what they call back.
/// </summary>
public partial class DraftEntriesEditor
{
    /// <summary>The mails a row can link to its appendix, read when the editor opens.</summary>
    private IReadOnlyList<InboxMail> _inboxMails = [];

    /// <summary>The accounts a row's account fields are looked up in.</summary>
    private IReadOnlyList<LedgerAccount> _accountHits => _accounts ?? [];

    /// <summary>Appendix numbers with at least one line saved in Sapera.</summary>
    private IReadOnlySet<int> _bookedAppendices =>
        _lines.Where(it => it.Id != null).Select(it => it.AppendixNo).OfType<int>().ToHashSet();

    /// <summary>Per appendix, the net of its lines saved in Sapera.</summary>
    private IReadOnlyDictionary<int, decimal> _bookedAmounts =>
        _lines.Where(it => it.Id != null && it.AppendixNo != null)
            .GroupBy(it => it.AppendixNo!.Value)
            .ToDictionary(it => it.Key, it => it.Sum(line => line.Amount));

    /// <summary>Per appendix, its first line: the row that carries the appendix's documents and mail.</summary>
    private IReadOnlyDictionary<int, DraftLine> _appendices =>
        _lines.Where(it => it.AppendixNo != null)
            .GroupBy(it => it.AppendixNo!.Value)
            .ToDictionary(it => it.Key, it => it.First());

    private bool _showCurrency => _currencies.Count > 1;

    /// <summary>Document counts are shown once some have been read from the archive.</summary>
    private bool _showDocumentCount => _documentCounts.Count > 0;

    private IReadOnlyList<DraftLine> Lines => _lines;

    private int DocumentCountAt(int? appendixNo) =>
        appendixNo is { } number ? _documentCounts.GetValueOrDefault(number) : 0;

    /// <summary>Links the mail picked on a row to the row's appendix, as the mail picker does.</summary>
    private Task SaveMailLinkAsync(DraftLine line)
    {
        if (line.AppendixNo is not { } appendixNo || _inboxMails.FirstOrDefault(it => it.Id == line.MailId) is not { } mail)
        {
            return Task.CompletedTask;
        }

        _mailPick = new MailPick(appendixNo);
        return PickMailAsync(mail);
    }

    /// <summary>Keeps a line whose save failed as it is: the error is dropped and the line saved again.</summary>
    private Task SetAsIsAsync(DraftLine line)
    {
        line.SaveError = null;
        return line.IsSaving ? Task.CompletedTask : SaveAsync(line);
    }

    /// <summary>
    /// Saves the lines a row has changed (marked dirty, or complete and not in Sapera yet), then reads
    /// the draft again when <paramref name="reloadAfter"/> is set.
    /// </summary>
    private async Task SaveAsync(bool reloadAfter)
    {
        foreach (var line in _lines.Where(it => !it.IsSaving && (it.IsDirty || (it.Id == null && it.IsComplete))).ToList())
        {
            await SaveAsync(line);
        }

        if (!reloadAfter)
        {
            return;
        }

        try
        {
            await ReloadAsync();
        }
        catch (Exception e) when (e is not OutOfMemoryException)
        {
            _error = Errors.Report(e);
        }
    }

    /// <summary>
    /// A row moved its line to another appendix: the lines are put back in appendix order, the next
    /// appendix number is worked out again and the changed lines are saved.
    /// </summary>
    private async Task RenumberAppendicesAsync(IReadOnlyList<DraftLine> lines)
    {
        _lines = lines.OrderBy(it => it.AppendixNo ?? int.MaxValue).ToList();
        _nextAppendix = null;
        await SaveAsync(reloadAfter: false);
    }

    /// <summary>
    /// A block pasted from a spreadsheet: the first row fills <paramref name="line"/>, each further
    /// row the new line, which is then added as Enter on its last cell does.
    /// </summary>
    private async Task ApplyPasteAsync(DraftLine line, IReadOnlyList<IReadOnlyList<string>> rows)
    {
        foreach (var cells in rows)
        {
            await ChangeAsync(line, it => PasteAsync(it, cells));
            if (!ReferenceEquals(line, _new))
            {
                line = _new;
                continue;
            }

            await LineDone();
            if (ReferenceEquals(line, _new))
            {
                // LineDone left the incomplete line in place and said what is missing.
                return;
            }

            line = _new;
        }
    }

    /// <summary>The cells in the sheet's column order: appendix, type, date, account, contra account,
    /// actor, debit, credit, invoice, requisition, description. Empty cells leave the field as it is.</summary>
    private async Task PasteAsync(DraftLine line, IReadOnlyList<string> cells)
    {
        string? Cell(int index) => index < cells.Count && cells[index].Trim() is { Length: > 0 } cell ? cell : null;

        line.AppendixNo = Int(Cell(0)) ?? line.AppendixNo;
        SetKind(line, Cell(1));
        line.Date = Day(Cell(2)) ?? line.Date;
        if (Cell(3) is { } account) SetAccount(line, account);
        if (Cell(4) is { } contra) SetContraAccount(line, contra);
        if (Cell(5) is { } actor) await SetActorAsync(line, actor);
        if (Amount(Cell(6)) is { } debit) (line.Debit, line.Credit) = (debit, null);
        if (Amount(Cell(7)) is { } credit) (line.Debit, line.Credit) = (null, credit);
        line.InvoiceIdentifier = Cell(8) ?? line.InvoiceIdentifier;
        line.RequisitionNumber = Cell(9) ?? line.RequisitionNumber;
        line.Description = Cell(10) ?? line.Description;
    }
}
