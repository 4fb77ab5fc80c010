/*
 * Removes unbooked lines from a stock draft, changes a line's machine serial number, and books a
 * whole draft, all through the remote stock-draft service clients. Each public method opens a
 * token scope from the session token and reads the draft's unbooked entries. It shows the user a
 * Danish description of the change and calls the service only after `Confirmed` agrees. Successful
 * changes, and partial removals, are written to the decisions file through `Noted`, which adds its
 * outcome to the returned message. Booking only starts the work on the server, so `BookStockDraft`
 * then polls the unbooked count until it reaches zero, stalls or times out.
 */
using System.Collections.Frozen;
using System.Threading;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Tokens;
using Qualara.EBikeConnectClient;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.SyncTool.Common;
using Microsoft.Data.SqlClient;
using ExhaustiveMatching;
using System.Text.RegularExpressions;
using System.IO;
using System.Diagnostics;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Services;
using DateOnly = System.DateOnly;

namespace Qualara.SyncTool.Ai;

public sealed partial class ImportAssistantTools : IImportAssistantTools
{
    /// <summary>
    /// Lines are picked either by an explicit id list or by an inclusive id range. A range needs
    /// both bounds, with fromId not above toId.
    /// </summary>
    public ConversionSetupResult RemoveStockDraftEntries(string draftName, IReadOnlyList<int> entryIds,
        int? fromId, int? toId, string reason)
    {
        var byRange = fromId != null || toId != null;
        if (byRange && (fromId == null || toId == null || fromId > toId))
            throw new ArgumentException("Give both fromId and toId, fromId not above toId.");

        // Throws when both forms are given or neither is. For example, an empty list with no
        // bounds gives false == false, so it throws.
        if (byRange == (entryIds.Count > 0))
            throw new ArgumentException("Give either entryIds (from list_stock_draft_entries) or fromId and toId.");

        using var _ = TokenContext.BeginScope(SessionToken());
        var draft = StockDraftNamed(draftName);

        // Only unbooked entries are keyed here, so a booked line can never be chosen by either
        // form.
        var entries = UnbookedEntries(draft).ToDictionary(it => it.Id);

        List<StockDraftEntry> chosen;
        // A range takes whatever unbooked ids fall inside it, gaps included. With fromId 10, toId
        // 20 and unbooked ids 12 and 15, two lines are chosen.
        if (byRange)
            chosen = entries.Values.Where(it => it.Id >= fromId && it.Id <= toId).OrderBy(it => it.Id).ToList();
        else
        {
            // One unknown id aborts the whole list before any confirmation, so the list is
            // all-or-nothing.
            var unknown = entryIds.Where(it => !entries.ContainsKey(it)).ToList();
            if (unknown.Count > 0)
                return new ConversionSetupResult(false,
                    $"Not unbooked lines of '{draft.DisplayName}': {string.Join(", ", unknown)}. Nothing removed.");

            // Repeated ids collapse to one line, kept in the caller's order.
            chosen = entryIds.Distinct().Select(it => entries[it]).ToList();
        }

        // Only the range form can reach this, because a non-empty list whose ids are all known
        // always yields lines.
        if (chosen.Count == 0)
            return new ConversionSetupResult(false,
                $"No unbooked lines of '{draft.DisplayName}' with an id from {fromId} to {toId}. Nothing removed.");

        // The same description is shown in the confirmation and written to the note.
        var listed = DescribeRemoval(chosen, entries.Count);
        if (!Confirmed($"Fjern {listed} fra lagerkladden '{draft.DisplayName}'? {reason}"))
            return new ConversionSetupResult(false, "Not confirmed: nothing removed.");

        var stockDraftEntryApiServiceClient = _modelController.Resolve<IStockDraftEntryApiServiceClient>();
        var removed = 0;
        // Lines are removed in batches. A failed batch leaves the earlier batches removed, and
        // `removed` counts only those, so the message and note give the partial result.
        foreach (var batch in chosen.Chunk(RemoveStockDraftEntriesBatch))
        {
            var response = stockDraftEntryApiServiceClient.RemoveStockDraftEntries(
                new RemoveStockDraftEntriesCommand
                {
                    StockDraftEntryIds = batch.Select(it => it.Id).ToList()
                });
            if (response.IsFailed)
                return new ConversionSetupResult(false,
                    $"Sapera refused it after {removed} of {chosen.Count} lines: {response.ErrorOrValue.Error?.Message}" +
                    Noted("Lagerkladde", $"{removed} af {chosen.Count} linjer fjernet fra lagerkladden '{draft.DisplayName}', før Sapera afviste resten. {reason}"));
            removed += batch.Length;
        }

        return new ConversionSetupResult(true,
            $"Removed {chosen.Count} line(s) from '{draft.DisplayName}'." +
            Noted("Lagerkladde", $"Fjernet {listed} fra lagerkladden '{draft.DisplayName}'. {reason}"));
    }

    /// <summary>
    /// Builds the Danish confirmation text: totals for the chosen lines, then either each line
    /// itemised or, above `RemoveStockDraftEntriesListedLines`, a summary.
    /// </summary>
    private static string DescribeRemoval(IReadOnlyList<StockDraftEntry> chosen, int unbookedLines)
    {
        // Value is the sum of cost price times count. Lines of 3 × 100 and 1 × 50 give 350.
        var value = chosen.Sum(it => it.CostPrice * it.Count);
        var what =
            $"{chosen.Count:N0} af kladdens {unbookedLines:N0} ubogførte linjer (id {chosen.Min(it => it.Id)}–{chosen.Max(it => it.Id)}, {chosen.Sum(it => it.Count):N2} stk., {value:N2} kr.)";
        if (chosen.Count <= RemoveStockDraftEntriesListedLines)
            return what + ": " + string.Join("; ", chosen.Select(it =>
                $"{it.Product?.Identifier} {it.ProductInstanceDrafts?.FirstOrDefault()?.SerialNumber} {it.Count:N0} stk. {it.CostPrice * it.Count:N2} kr. ({it.StockDate:dd-MM-yyyy})"));
        // Despite the variable's name, this holds the span of creation times, converted to local
        // time.
        var ids = $"oprettet {chosen.Min(it => it.CreatedAt).ToLocalTime():dd-MM-yyyy HH:mm}–{chosen.Max(it => it.CreatedAt).ToLocalTime():dd-MM-yyyy HH:mm}";
        // A machine line is one with at least one product instance draft.
        var machines = chosen.Count(it => it.ProductInstanceDrafts?.Count > 0);
        // Ranked by absolute value, so large negative lines also show among the five.
        var largest = chosen.OrderByDescending(it => Math.Abs(it.CostPrice * it.Count)).Take(5)
            .Select(it => $"{it.Product?.Identifier} {it.CostPrice * it.Count:N2} kr.");
        // Counts distinct product ids; lines without a product all count as one null value.
        return
            $"{what}, {ids}, {chosen.Select(it => it.Product?.Id).Distinct().Count():N0} produkter, heraf {machines:N0} maskinlinjer; største: {string.Join(", ", largest)}";
    }

    /// <summary>
    /// Only the first product instance draft of the line is changed. The input is trimmed before
    /// comparing and saving.
    /// </summary>
    public ConversionSetupResult SetStockDraftEntrySerial(string draftName, int entryId, string serialNumber, string reason)
    {
        using var _ = TokenContext.BeginScope(SessionToken());
        var draft = StockDraftNamed(draftName);
        var entry = UnbookedEntries(draft).FirstOrDefault(it => it.Id == entryId) ??
                    throw new ArgumentException($"No unbooked line {entryId} in '{draft.DisplayName}'.");
        var machine = entry.ProductInstanceDrafts?.FirstOrDefault() ??
                      throw new ArgumentException($"Line {entryId} has no machine.");

        // An ordinal match with the current serial returns success without asking or calling the
        // service.
        if (string.Equals(machine.SerialNumber, serialNumber.Trim(), StringComparison.Ordinal))
            return new ConversionSetupResult(true, $"Line {entryId} has serial number {serialNumber} already.");

        if (!Confirmed(
                $"Skift serienummer på linje {entryId} i lagerkladden '{draft.DisplayName}' ({entry.Product?.Identifier}) fra \"{machine.SerialNumber}\" til \"{serialNumber.Trim()}\"? {reason}"))
            return new ConversionSetupResult(false, "Not confirmed: nothing changed.");

        // The model update sends only the serial number, wrapped in `Optional`, as the changed
        // field.
        var result = _modelController.Resolve<IStockProductInstanceDraftApiServiceClient>()
            .UpdateStockProductInstanceDraft(new UpdateStockProductInstanceDraftCommand
            {
                EntityId = machine.Id,
                ModelUpdates = [new ChangeStockProductInstanceDraftModelUpdate { SerialNumber = Optional.New(serialNumber.Trim()) }]
            });
        if (result.IsFailed)
            return new ConversionSetupResult(false, "Sapera refused it: " + result.ErrorOrValue.Error?.Message);

        // `machine` was read before the update, so its serial here is the old value.
        return new ConversionSetupResult(true,
            $"Line {entryId} has serial number {serialNumber.Trim()} now (was {machine.SerialNumber})." +
            Noted("Lagerkladde", $"Linje {entryId} i lagerkladden '{draft.DisplayName}' ({entry.Product?.Identifier}): serienummer \"{machine.SerialNumber}\" → \"{serialNumber.Trim()}\". {reason}"));
    }

    /// <summary>
    /// Appends to a result message where the note went. Only IO, invalid-operation and access
    /// errors are caught and reported; other exceptions propagate.
    /// </summary>
    private string Noted(string file, string text)
    {
        try
        {
            return " Noted in " + NoteDeviation(null, file, text).DecisionsFile + " for the report.";
        }
        catch (Exception e) when (e is IOException or InvalidOperationException or UnauthorizedAccessException)
        {
            return " NOT noted for the report (" + e.Message + "): note it with note_deviation.";
        }
    }

    /// <summary>
    /// The draft is found by exact display name among all drafts' info, through the same client
    /// later used to book it.
    /// </summary>
    public ConversionSetupResult BookStockDraft(string draftName)
    {
        using var _ = TokenContext.BeginScope(SessionToken());
        var client = _modelController.Resolve<IStockDraftApiServiceClient>();
        var draft = client.GetAllStockDraftsInfo(new GetAllStockDraftsInfoRequest()).UnwrapValue()
            .FirstOrDefault(it => it.StockDraft.DisplayName == draftName)?.StockDraft ??
                    throw new ArgumentException($"No stock draft '{draftName}'.");
        var entries = UnbookedEntries(draft);
        // An empty draft counts as success without any call.
        if (entries.Count == 0)
            return new ConversionSetupResult(true, $"The stock draft '{draft.DisplayName}' has nothing to book.");

        var value = entries.Sum(it => it.Count * it.CostPrice);
        var accounting = draft.GenerateAccountingEntries ? $"Bogføringen laver finansposter i finanskladden '{draft.AccountingDraftIdentifier}'{(draft.ContraAccountNumber != null ? $" mod konto {draft.ContraAccountNumber}" : "")}." :
            "Bogføringen laver ingen finansposter (kladden er sat op uden).";
        if (!Confirmed(
                $"Bogfør lagerkladden '{draft.DisplayName}' ({draft.Kind}): {entries.Count:N0} linjer, {value:N2} kr., {StockDatesText(entries)}. {accounting} Bogførte linjer kan ikke slettes."))
            return new ConversionSetupResult(false, "Not confirmed: nothing booked.");

        // The command only starts booking, and any code other than `Started` ends the method.
        var booking = client.BookStockDraft(new BookStockDraftCommand { StockDraftId = draft.Id }).UnwrapValue();
        if (booking.Code != BookStockDraftEntriesResultCode.Started)
            return new ConversionSetupResult(false, $"Sapera didn't start the booking ({booking.Code}).");
        // The verification cache for the tenant is invalidated as soon as the booking has started,
        // before its outcome is known.
        ImportVerificationCache.SaperaChanged(CurrentTenant());

        // The draft still shows a booking action in progress ('bogføringshandling i gang').
        bool ErrorBookingStillInProgress() => new StockDraftState { draft = draft, client = client }.HasPendingBooking();
        // One stopwatch limits the whole wait; the other measures time since the unbooked count
        // last fell.
        var startedAt = Stopwatch.StartNew();
        var sinceProgress = Stopwatch.StartNew();
        var unbooked = entries.Count;
        // Progress counts restart with one unit per unbooked line.
        Model.ResetRunCounts();
        Model.AddTotalCount(entries.Count);
        Model.AssistantStepRunning = "Bogføring af lagerkladden " + draft.DisplayName;
        try
        {
            // Polling goes on while lines remain and the overall limit is not reached. A stall
            // longer than the stalled limit is still tolerated while the draft shows a pending
            // booking.
            while (unbooked > 0 && startedAt.Elapsed < TimeSpan.FromMinutes(StockBookingMaxMinutes) &&
                   (sinceProgress.Elapsed < TimeSpan.FromMinutes(StockBookingStalledMinutes) || ErrorBookingStillInProgress()))
            {
                // Waiting on the cancellation handle lets a cancel end the pause early, and the
                // next line then throws.
                Model.CancellationToken.WaitHandle.WaitOne(TimeSpan.FromSeconds(StockBookingPollSeconds));
                Model.CancellationToken.ThrowIfCancellationRequested();
                var nowUnbooked = UnbookedEntries(draft).Count;
                if (nowUnbooked < unbooked)
                    sinceProgress.Restart();
                // The drop in unbooked lines since the last poll is added as progress.
                Model.AddUnchangedCount(unbooked - nowUnbooked);
                unbooked = nowUnbooked;
            }
        }
        finally
        {
            // Clears the step label on every exit, cancellation included.
            Model.AssistantStepRunning = null;
        }

        var finance = draft.GenerateAccountingEntries ? $" Financial entries went to the draft '{draft.AccountingDraftIdentifier}'." : " No financial entries.";
        if (unbooked == 0)
            return new ConversionSetupResult(true,
               $"The stock draft '{draft.DisplayName}' is booked: {entries.Count:N0} lines, {value:N2} kr., in {startedAt.Elapsed:hh\\:mm\\:ss}.{finance}");
        // At most 20 remaining lines are re-read and listed in the message.
        var problems = UnbookedEntries(draft).Take(20).Select(it => $"{it.Product?.Identifier} {it.Product?.DisplayName} (bilag {it.Appendix?.AppendixNo}, antal {it.Count:N0}, {it.Count * it.CostPrice:N2} kr.)")
            .ToList();
        // The booking error is only looked up once the draft no longer shows a pending booking.
        var stillBooking = ErrorBookingStillInProgress();
        var error = stillBooking ? null : BookingError(client, booking.RequisitionId);
        var because = stillBooking
            ? $"Sapera is still booking after {StockBookingMaxMinutes} minutes (the draft says 'bogføringshandling i gang')"
            : error != null ? "Sapera's booking stopped with: " + error
                : "Sapera's booking has ended without them: look at them in the draft";
        return new ConversionSetupResult(false,
            $"After {startedAt.Elapsed:hh\\:mm\\:ss} {unbooked:N0} of {entries.Count:N0} lines are still unbooked; {because}: {string.Join("; ", problems)}. Ask again with book_stock_draft when Sapera has finished (it books only what is left).");
    }

    /// <summary>
    /// Returns readable error text for a finished booking, or null when there is no requisition id,
    /// the lookup fails or throws, or the result is a null or Ok code with no error HTML.
    /// </summary>
    private static string? BookingError(IStockDraftApiServiceClient client, int? requisitionId)
    {
        if (requisitionId is not { } id) return null;
        try
        {
            var result = client.GetStockBookingOperationState(new GetStockBookingOperationStateRequest { Id = id }).UnwrapValue();
            if (result.ResultCode != GetResultCode.Success || result.UnwrapValue() is not { } state)
                return null;
            // `null or Ok` binds before `&&`, so an Ok code that still carries error HTML falls
            // through and is reported.
            if (state.ResultCode is null or StockBookingOperationResultCode.Ok && string.IsNullOrWhiteSpace(state.HtmlErrorMessage))
                return null;
            // Each HTML tag becomes a space, leaving the plain text of the error.
            var text = Regex.Replace(state.HtmlErrorMessage ?? string.Empty, "<[^>]+>", " ").Trim();
            return $"{state.ResultCode}{(state.FaultedAppendixNo is { } appendix ? $" on appendix {appendix}" : "")}{(text.Length > 0 ? ": " + text : "")}";
        }
        catch (Exception e) when (e is not OperationCanceledException)
        {
            // Any lookup failure except cancellation yields no error text, and the caller then
            // reports the neutral message.
            return null;
        }
    }
}
