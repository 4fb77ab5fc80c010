/*
 * Books a draft's balancing vouchers period by period, checks the finance setup against the
 * extract's fiscal year start, writes and reads decision notes, and runs reconciliation reports.
 * BookFinancialDraft collects the period's unbooked lines plus the booked lines of unbalanced
 * vouchers, and keeps only the vouchers that sum to zero. It then asks for confirmation unless a
 * stored approval already covers the period, and sends the vouchers in batches through
 * BookAppendices. _bookingApproval and _bookedDrafts outlive a single call, so later periods up to
 * an approved cutoff are booked without asking again. NoteDeviation writes dated list items that
 * DecisionOn later parses, and ExtractFolder remembers the folder it resolves.
 */
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Qualara.Accounting.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Tokens;
using Qualara.SyncTool.Ai.SourceDb;

namespace Qualara.SyncTool.Ai;

public sealed partial class ImportAssistantTools: IImportAssistantTools
{
    /// <summary>Books one draft's balancing vouchers dated 'from' through 'to' (inclusive) into Sapera via BookDraftEntriesForAppendixes once the user confirms; vouchers that don't balance stay in the draft, and what Sapera refuses is reported.</summary>
    public ConversionSetupResult BookFinancialDraft(string draftIdentifier, DateTime from, DateTime to, DateTime? approveThrough = null)
    {
        // Every service call below runs inside this session token scope.
        using var scope = TokenContext.BeginScope(SessionToken());
        // The identifier may be either the display name or the id as text. The first draft that
        // matches either one is used.
        var draft = _modelController.Resolve<IDraftApiServiceClient>().GetAllDrafts(new GetAllDraftsRequest()).UnwrapValue()
                        .FirstOrDefault(it => it.DisplayName == draftIdentifier || it.Id.ToString() == draftIdentifier)
                    ?? throw new ArgumentException($"No financial draft '{draftIdentifier}'.");
        var entryClient = _modelController.Resolve<IDraftEntryApiServiceClient>();
        var periodFrom = new DateTimeOffset(from.Date);
        // The end is the last tick of the 'to' day, so entries from any time on that day are
        // included. For example, to = 31-03 gives 31-03 23:59:59.9999999.
        var periodTo = new DateTimeOffset(to.Date.AddDays(1).AddTicks(-1));
        var periodEntries = UnbookedEntriesInPeriods(entryClient, draft, periodFrom, periodTo);
        // Booked lines are added for vouchers that don't balance on their unbooked lines alone,
        // and then each voucher is summed over everything. For example, voucher 7 has unbooked
        // lines of +100 and a booked line of -100, so it sums to 0 and is booked. Vouchers are
        // ordered by their earliest line date, then by number.
        var toBook = periodEntries
            .Concat(AlreadyBookedUnbalanced(entryClient, draft, periodEntries))
            .GroupBy(it => it.Appendix.AppendixNo)
            .Select(it => (Voucher: it.Key, Entered: it.Min(entry => entry.FinancialDate), Sum: it.Sum(entry => entry.Amount), Lines: it.Count()))
            .OrderBy(it => it.Entered)
            .ThenBy(it => it.Voucher)
            .ToList();
        // This returns before any prompt, so an empty period never asks the user or changes the
        // stored approval.
        if (toBook.Count == 0)
            return new ConversionSetupResult(false, $"The draft '{draftIdentifier}' has no unbooked entries dated {from:dd-MM-yyyy} – {to:dd-MM-yyyy}.");

        // Any voucher with a nonzero sum is never sent. It is only listed in the result message,
        // at most 20 of them.
        var sums = toBook.Where(it => it.Sum != 0).ToList();
        toBook = toBook.Where(it => it.Sum == 0).ToList();
        var sumNote = sums.Count == 0 ? "" : $" {sums.Count} bilag går ikke i nul og bliver i kladden.";
        // No prompt is needed when a stored approval for this draft reaches at least to the end of
        // this period.
        var asked = _bookingApproval?.DraftId == draft.Id && to.Date <= _bookingApproval.Value.Through;
        if (!asked)
        {
            // The dialog's own cutoff travels with the tool call, so it always answers the question that was asked.
            var approveFurther = approveThrough is { } cutoff && cutoff.Date > to.Date;
            // Without a later cutoff from the dialog, a run-through is offered only when the draft
            // was booked this session or already has booked entries. In that case PlanCutoff
            // supplies the cutoff.
            if (!approveFurther)
                approveThrough = !_bookedDrafts.Contains(draft.Id) && !ContinueLastBookingPhase() ? null : PlanCutoff();
            // A cutoff that is not after 'to' adds nothing, so the prompt falls back to asking
            // about this single period.
            var through = approveThrough is { } it && it.Date > to.Date ? it.Date : (DateTime?)null;
            var prompt = through is { } cut
                ? $"Bogfør kladden \"{draft.DisplayName}\" periode for periode til og med {cut:dd-MM-yyyy}, uden at spørge igen? Først {from:dd-MM-yyyy} – {to:dd-MM-yyyy}: {toBook.Count:N0} bilag ({toBook.Sum(it => it.Lines):N0} linjer).{sumNote} Assistenten afstemmer efter hver periode og stopper ved en forskel. Bogførte posteringer kan ikke slettes, kun tilbageføres."
                : $"Bogfør {toBook.Count:N0} bilag ({toBook.Sum(it => it.Lines):N0} linjer) fra kladden \"{draft.DisplayName}\" dateret {from:dd-MM-yyyy} – {to:dd-MM-yyyy}?{sumNote} Bogførte posteringer kan ikke slettes, kun tilbageføres.";
            if (!Confirmed(prompt))
                return new ConversionSetupResult(false, "Not confirmed: nothing booked.");
            // The approval is stored only for a run-through, and it starts from this period's
            // 'from'. Later calls measure their month number from that start.
            if (through is not null)
                _bookingApproval = (draft.Id, from.Date, through.Value, DateTime.Now);
        }

        var client = _modelController.Resolve<IAppendixApiServiceClient>();
        var booked = 0;
        var refused = new List<string>();
        var started = DateTime.Now;
        Model.ResetRunCounts();
        Model.AddTotalCount(toBook.Count);
        Exception? failure = null;
        var token = SessionToken();
        Model.AssistantStepRunning = "Bogføring af " + draft.DisplayName;
        // The phase label is shown only while this period falls inside the approval. For example,
        // an approval from 01-01 through 30-06 with from = 01-03 gives month 3 of 6.
        Model.AssistantStepPhase = _bookingApproval is { } approved && draft.Id == approved.DraftId && to.Date <= approved.Through
            ? PhaseText(MonthsBetween(approved.From, from), MonthsBetween(approved.From, approved.Through) + 1, approved.ApprovedAt)
            : null;
        try
        {
            // When RunOnWorker is set, Book runs through it and this call waits for the result.
            // Otherwise Book runs on the current thread.
            if (RunOnWorker is { } run)
                run($"Bogføring af {draft.DisplayName} {from:dd-MM-yyyy} – {to:dd-MM-yyyy}", Book).GetAwaiter().GetResult();
            else Book();
        }
        finally
        {
            // The step labels are cleared even when Book throws, for example on cancellation.
            Model.AssistantStepRunning = null;
            Model.AssistantStepPhase = null;
        }
        // Marking the draft as booked lets the next call offer a run-through to a cutoff.
        if (booked > 0) _bookedDrafts.Add(draft.Id);
        // Counts calendar months between the two dates and ignores the days. For example, 15-01 to
        // 02-03 gives 2.
        int MonthsBetween(DateTime first, DateTime last) => (last.Year - first.Year) * 12 + last.Month - first.Month;
        string PhaseText(int monthsDone, int months, DateTime startedAt)
        {
            var text = $"Måned {monthsDone + 1} af {months}";
            if (monthsDone == 0) return text;
            // The time remaining is the average time per finished month times the months still
            // left. For example, 2 months done in 4 hours with 6 in total gives now + 8 hours.
            var eta = DateTime.Now + (DateTime.Now - startedAt) / monthsDone * (months - monthsDone);
            return text + " (alt færdig ca. " + (eta.Date == DateTime.Today ? eta.ToString("HH.mm") : eta.ToString("dd-MM HH.mm")) + ")";
        }
        // A draft that already has booked entries is one whose booking phases are under way.
        bool ContinueLastBookingPhase() => new DraftBooking { draft = draft, entryClient = entryClient }.HasBookedEntries();

        // The summary reports booked, failed, unbalanced and refused vouchers, listing at most 20
        // of each kind.
        var message = $"Booked {booked:N0} of {toBook.Count:N0} vouchers dated {from:dd-MM-yyyy} – {to:dd-MM-yyyy} in {RunTime(started)}."
                      + (failure is null ? "" : $" Stopped: a Sapera call failed: {failure}.")
                      + (sums.Count > 0 ? $" Not balancing in the period, left in the draft ({sums.Count}): {string.Join(", ", sums.Take(20).Select(it => $"{it.Voucher} ({it.Sum:N2})"))}." : "")
                      + (refused.Count > 0 ? $" Refused by Sapera ({refused.Count}): {string.Join("; ", refused.Take(20))}." : "")
                      + (refused.Count >= MaxBookingFailures ? " Stopped after 50 refused vouchers: find the cause before booking on." : "")
                      + (Model.CancellationToken.IsCancellationRequested ? " Stopped by the user." : "");
        // The call counts as a success only when at least one voucher was booked, none were
        // refused and no call failed.
        return new ConversionSetupResult(booked > 0 && refused.Count == 0 && failure is null, message);

        bool Book()
        {
            // 'offset' is the skip offset. It moves past every chunk that was sent, so booked and
            // refused vouchers are not sent again.
            var offset = 0;
            // Cancellation is checked once per lookup chunk. Within a chunk, each batch of 20 is
            // sent without a check.
            while (offset < toBook.Count)
            {
                Model.CancellationToken.ThrowIfCancellationRequested();
                Model.SetStepProgressPct((booked + refused.Count) / (double)toBook.Count, started);
                var chunk = toBook.Skip(offset).Take(VouchersPerLookup).ToList();
                if (Qualara.Core.Logging.LogHelper.Log is { IsDebugEnabled: true } log)
                    log.Debug($"Bogfører bilag {offset + 1}-{offset + chunk.Count} af {toBook.Count:N0} (heri {refused.Count:N0} afvist hos Sapera): {string.Join(", ", chunk.Select(it => it.Voucher))}");
                try
                {
                    // Each request to the booking service carries at most 20 voucher numbers.
                    foreach (var part in chunk.Chunk(20))
                    {
                        var result = BookAppendices(client, draft.Id, part.Select(it => it.Voucher).ToList());
                        booked += result.AppendixResults.Count(it => it.IsSuccess);
                        // Results whose AppendixNo is long.MinValue are left out of the refusal
                        // list and are not counted as refused.
                        refused.AddRange(result.AppendixResults
                            .Where(it => !it.IsSuccess && it.AppendixNo != long.MinValue)
                            .Select(DescribeRefusal));
                        Model.SetStepProgressPct((booked + refused.Count) / (double)toBook.Count, started);
                        Model.Info($"Bogført {booked:N0} af {toBook.Count:N0} bilag dateret {from:dd-MM-yyyy} – {to:dd-MM-yyyy}");
                        var refusals = Lines(result.AppendixResults
                            .Where(it => !it.IsSuccess && it.AppendixNo != long.MinValue)
                            .Select(DescribeRefusal));
                        if (refusals is not null) Model.Info($"Sapera afviste: {refusals}");
                    }
                }
                catch (OperationCanceledException)
                {
                    // Cancellation is rethrown, so it ends the whole call rather than being
                    // recorded as a failure.
                    throw;
                }
                catch (Exception ex) when (!Model.CancellationToken.IsCancellationRequested)
                {
                    // Any other error stops booking for the rest of the period. Batches that were
                    // already booked in this chunk stay counted.
                    failure = ex;
                    Model.AddError(ex.Message, $"Bogføring af {draft.DisplayName}");
                    return false;
                }
                offset += chunk.Count;
                // The refusal limit is checked only after a whole lookup chunk. Because of this,
                // the refusal count can pass MaxBookingFailures.
                if (refused.Count >= MaxBookingFailures) return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Unwraps the service result, leaving failure handling to UnwrapValue.
    /// </summary>
    private static BookDraftEntriesResult BookAppendices(IAppendixApiServiceClient client, int draftId, List<int> appendixNumbers)
        => client.BookDraftEntriesForAppendixes(new BookDraftEntriesForAppendixesCommand { DraftId = draftId, AppendixNumbers = appendixNumbers })
            .UnwrapValue();

    /// <summary>
    /// Describes a refusal as "number: code account, code", listing each distinct non-success
    /// result of a voucher's dated results once.
    /// </summary>
    private static string DescribeRefusal(ValidateAppendixResult result) =>
        $"{result.AppendixNo}: {string.Join(", ", result.ByDateResults.Where(it => it.ResultCode != ValidateAppendixByDateResultCode.Success).Select(it => it.FinancialAccountNumber is { } account ? $"{it.ResultCode} {account}" : it.ResultCode.ToString()).Distinct())}";

    /// <summary>The draft's unbooked entries with a financial date from 'from' through 'to'.</summary>
    private static List<DraftEntry> UnbookedEntriesInPeriods(IDraftEntryApiServiceClient entryClient, Draft draft, DateTimeOffset from, DateTimeOffset to)
    {
        // RestrictToPeriod applies periodFrom and periodTo to the entry request.
        var booking = new DraftBooking { draft = draft, entryClient = entryClient, periodFrom = from, periodTo = to };
        return booking.LoadUnbookedEntries(booking.RestrictToPeriod);
    }

    /// <summary>The booked lines of the vouchers whose unbooked lines don't sum to zero.</summary>
    private static List<DraftEntry> AlreadyBookedUnbalanced(IDraftEntryApiServiceClient entryClient, Draft draft, List<DraftEntry> entries)
    {
        // The vouchers are exactly those whose in-period lines don't sum to zero. When there are
        // none, no second query is made.
        var vouchers = entries.GroupBy(it => it.Appendix.AppendixNo).Where(it => it.Sum(entry => entry.Amount) != 0).Select(it => it.Key).ToList();
        if (vouchers.Count == 0) return [];
        return new DraftBooking { draft = draft, entryClient = entryClient }.LoadUnbookedEntries(request =>
        {
            // The customised request asks for booked lines of these vouchers only, and no period
            // is given.
            request.IsBookedOptions = Optional.New(BoolFilterOptions.Yes);
            request.AppendixNumbers = Optional.New<IList<int>>(vouchers);
        });
    }

    /// <summary>The lines joined on one line; null when there are none.</summary>
    private static string? Lines(IEnumerable<string> lines) => lines.ToList() is { Count: > 0 } list ? string.Join("; ", list) : null;

    /// <summary>The setup's finance check, plus whether Sapera's fiscal years start on the customer's fiscal year start from the extract.</summary>
    public SetupCheckReport FinanceCheck(string folder)
    {
        var report = new SetupAssistantTools(_modelController).RunFinanceCheck();
        // The folder argument wins over the working directory. The fiscal year start is read from
        // the manifest's brief and parsed with the invariant culture.
        var fiscalYearStart = (!string.IsNullOrWhiteSpace(folder) ? folder : _workingDirectory) is var dir && dir is not null
            && ExtractManifest.TryRead(dir)?.Brief.FiscalYearStart is { Length: > 0 } stamped
            && DateTime.TryParse(stamped, CultureInfo.InvariantCulture, DateTimeStyles.None, out var date)
                ? date
                : (DateTime?)null;
        // When there is no readable start date, the setup check is returned unchanged.
        if (fiscalYearStart is null) return report;

        using var scope = TokenContext.BeginScope(SessionToken());
        var periods = _modelController.Resolve<IFinancialPeriodApiServiceClient>().GetFinancialPeriods(new GetFinancialPeriodsRequest())
            .UnwrapValues()
            .OrderBy(it => it.StartDate)
            .ToList();
        var ranges = periods.Select(it => $"{it.StartDate:dd-MM-yyyy} – {it.EndDate:dd-MM-yyyy}").Distinct().ToList();
        // Only month and day are compared. For example, with a customer start of 01-07, a year
        // that starts 01-01-2024 counts as odd.
        var odd = periods.Where(it => it.StartDate.Month != fiscalYearStart.Value.Month || it.StartDate.Day != fiscalYearStart.Value.Day).ToList();
        var periodsItem = odd.Count == 0
            ? new SetupCheckItem("fiscal_year", "Regnskabsår", "ok", $"Alle regnskabsår starter {fiscalYearStart:d/M}, som kundens.", ranges)
            : new SetupCheckItem("fiscal_year", "Regnskabsår", "warning", $"{odd.Count} regnskabsår starter ikke {fiscalYearStart:d/M} som kundens (fx {odd[0].StartDate:dd-MM-yyyy} – {odd[0].EndDate:dd-MM-yyyy}). Posteringer lander i de forkerte år.", ranges);

        var items = report.Items.Append(periodsItem).ToList();
        // Ok and Problems are recounted over all items, including the new fiscal-year item.
        return report with { Items = items, Ok = items.Count(it => it.Status == "ok"), Problems = items.Count(it => it.Status != "ok") };
    }

    /// <summary>FinanceCheck for the conversion report; null when the check fails.</summary>
    private IReadOnlyList<SetupCheckItem>? ReportFinanceSetup(string folder)
    {
        try
        {
            return FinanceCheck(folder).Items;
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            // Any failure except cancellation becomes null, so the report is still produced
            // without the finance section.
            return null;
        }
    }

    /// <summary>Appends a dated, approved deviation to the decisions file, so the next conversion step reads it instead of being asked again.</summary>
    public NoteDeviationResult NoteDeviation(string folder, string file, string text)
    {
        var dir = !string.IsNullOrWhiteSpace(folder) ? folder : _workingDirectory;
        if (dir is null || !Directory.Exists(dir))
            throw new DirectoryNotFoundException("Give the extract folder (or read it with read_folder first).");
        // The manifest is needed to locate the decisions file. A missing manifest and a missing
        // decisions file each throw a different exception.
        var decisions = DecisionsFile(ExtractManifest.TryRead(dir) ?? throw new InvalidOperationException($"{dir} has no manifest.json."), dir)
                        ?? throw new FileNotFoundException("No decisions file (Beslutninger*.md) beside the plan or in the extract folder: ask the user where it is.");

        var markdown = File.ReadAllText(decisions);
        var number = ConversionDecisions.MaxNumber(markdown) + 1;
        // Numbering continues after the highest existing number. Line breaks in the text become
        // spaces, so the note stays on one line that DecisionOn's single-line pattern and dated
        // header can match.
        var deviation = ConversionDecisions.NumberMarkers($"- **{file.Trim()}** ({DateTime.Now:dd-MM-yyyy}): {text.Trim().ReplaceLineEndings(" ")}", ref number);
        // The new text uses the file's existing line ending.
        var eol = markdown.Contains("\r\n") ? "\r\n" : "\n";
        // The new note goes directly under the heading, so the newest notes come first. If the
        // heading is missing, it is created at the end of the file.
        markdown = markdown.Contains(DeviationsHeading)
            ? markdown.Replace(DeviationsHeading + eol, DeviationsHeading + eol + deviation + eol)
            : markdown.TrimEnd() + eol + eol + DeviationsHeading + eol + deviation + eol;
        // The file is rewritten with a byte order mark only when it already started with one.
        File.WriteAllText(decisions, markdown, new UTF8Encoding(File.ReadAllBytes(decisions) is [0xEF, 0xBB, 0xBF, ..]));
        return new NoteDeviationResult(decisions, deviation);
    }

    /// <summary>The reconciliation reports for the extract against Sapera, from 'from' through the cutoff.</summary>
    public ReconciliationReportsResult ReconcileWithReports(string folder, DateTime from, DateTime cutoff, bool includeDraft, IReadOnlyCollection<string>? only = null)
    {
        using var scope = TokenContext.BeginScope(SessionToken());
        return new ReportReconciliation(_modelController).Generate(ExtractFolder(folder), from, cutoff, includeDraft, Model.CancellationToken, only);
    }

    /// <summary>Records a reconciliation figure for the extract, stamped with the current time.</summary>
    public string RecordReconciliation(string folder, ReconciliationFigure figure, IReadOnlyCollection<string>? replaces = null)
        => ReportReconciliation.RecordFigure(ExtractFolder(folder), figure with { At = DateTime.Now }, replaces);

    private string ExtractFolder(string folder)
    {
        var dir = !string.IsNullOrWhiteSpace(folder) ? folder : _workingDirectory;
        if (dir is null || !Directory.Exists(dir))
            throw new DirectoryNotFoundException("Give the extract folder (or read it with read_folder first).");
        // Storing the full path lets later calls pass an empty folder and reach the same extract.
        _workingDirectory = Path.GetFullPath(dir);
        return _workingDirectory;
    }

    /// <summary>What the decisions file says about this file: the latest note that states a decision.</summary>
    internal static string? DecisionOn(string decisionsText, string file)
    {
        // Matches list items of the form "- **file** ...: text", ignoring case. The group captures
        // the text after the first colon that follows the bold name.
        var notes = Regex.Matches(decisionsText, @"^\s*-\s*\*\*" + Regex.Escape(file) + @"\*\*[^:\r\n]*:\s*(.+)$", RegexOptions.IgnoreCase | RegexOptions.Multiline);
        if (notes.Count == 0) return null;
        // The latest dated note wins. On equal dates the earlier one in the file wins, which is
        // the one NoteDeviation inserted last. Undated notes rank below any dated note.
        var note = notes.Select((it, index) => (Match: it, Index: index, Date: NoteDateOf(it.Value))).OrderByDescending(it => it.Date).ThenBy(it => it.Index).First().Match.Groups[1].Value.Trim();
        // Removes a leading "BESLUTNING" label, any "[ÅBENT...]" marker and any "(afløser '...')"
        // part. A note with nothing left gives null.
        note = Regex.Replace(note, @"^BESLUTNING\s*(\([^)]*\))?\s*:\s*", "", RegexOptions.IgnoreCase);
        note = Regex.Replace(note, @"\[ÅBENT[^\]]*\]", "").Trim();
        note = Regex.Replace(note, @"\s*\(afløser\s+['‘""“][^)]*\)", "", RegexOptions.IgnoreCase).Trim();
        return note.Length == 0 ? null : note;
    }

    private static DateTime NoteDateOf(string note)
    {
        // Takes the first "(dd-MM-yyyy)" in the line, which is the date NoteDeviation writes. If
        // it is missing or can't be parsed, the date is DateTime.MinValue.
        var date = Regex.Match(note, @"\((\d{2}-\d{2}-\d{4})\)");
        return date.Success && DateTime.TryParseExact(date.Groups[1].Value, "dd-MM-yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out var parsed) ? parsed : DateTime.MinValue;
    }
}
