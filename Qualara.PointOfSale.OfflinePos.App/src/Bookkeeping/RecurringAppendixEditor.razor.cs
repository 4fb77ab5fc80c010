using Qualara.Accounting.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.App.Components;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using System.Globalization;

namespace Qualara.PointOfSale.OfflinePos.App.Bookkeeping;

/// <summary>
/// Editor for a template of recurring postings: schedule, lines, runs and the actions on them.
/// </summary>
public partial class RecurringAppendixEditor : ComponentBase
{
	[Parameter, EditorRequired] public RecurringTemplateForm Form { get; set; } = new();
	[Parameter, EditorRequired] public EventCallback OnBack { get; set; }
	[Inject] private PostingDrafts Books { get; set; } = null!;
	[Inject] private RecurringAppendices Recurring { get; set; } = null!;
	[Inject] private UiErrors Errors { get; set; } = null!;
	[Inject] private Texts T { get; set; } = null!;

	private IReadOnlyList<DraftSummary> _drafts = [];
	private IReadOnlyList<LedgerAccount> _accounts = [];
	private IReadOnlyList<VatCode> _vatCodes = [];
	private IReadOnlyList<DateOnly> _dates = [];
	private IReadOnlyList<RecurringOccurrence>? _runs;
	private RecurringLineForm? _searching;
	private IReadOnlyList<LedgerActor> _hits = [];
	private string _search = "";
	private RecurringRunOutcome? _question;
	private string? _error, _message;
	private bool _busy;
	private bool _moreOpen;
	private bool _auditLog;
	private bool _confirmSkip, _confirmDelete, _confirmUnbalanced;

	protected override async Task OnInitializedAsync()
	{
		if (Form.Lines.Count == 0) AddLine();
		try
		{
			_drafts = await Books.DraftsAsync();
			// Only accounts that allow manual entries can take the postings.
			_accounts = [.. (await Books.AccountsAsync()).Where(it => it.AllowsManualEntries)];
			_vatCodes = await Books.VatCodesAsync();
			// With exactly one draft there is nothing to choose, so it is preselected.
			if (Form.DraftId is null && _drafts.Count == 1) Form.DraftId = _drafts[0].Id;
			await RefreshDatesAsync();
			await LoadRunsAsync();
		}
		catch (Exception ex) when (ex is not OutOfMemoryException) { _error = Errors.Report(ex); }
	}

	private string DraftName => _drafts.FirstOrDefault(it => it.Id == Form.DraftId)?.Name;

	/// <summary>
	/// Every schedule field goes through here so the list of upcoming dates follows each change.
	/// </summary>
	private async Task ScheduleChangedAsync(Action change)
	{
		change();
		await RefreshDatesAsync();
	}

	private async Task RefreshDatesAsync()
	{
		try { _dates = await Recurring.UpcomingDatesAsync(Form); }
		catch (Exception ex) when (ex is not OutOfMemoryException) { Errors.Log(ex); _dates = []; }
	}

	private async Task LoadRunsAsync()
	{
		// A new template has no runs, so the list stays null.
		if (Form.Id is { } id) _runs = await Recurring.OccurrencesAsync(id);
	}

	private void AddLine() => Form.Lines.Add(new());

	private void RemoveLine(RecurringLineForm line)
	{
		Form.Lines.Remove(line);
		// An existing line disappears from the database when the template is saved.
		if (line.Id is { } id) Form.RemovedLineIds.Add(id);
	}

	/// <summary>The selected account supplies the line's default VAT type.</summary>
	private void AccountChosen(RecurringLineForm line, string? value)
	{
		line.AccountId = int.TryParse(value, out var id) ? id : null;
		var selected = _accounts.FirstOrDefault(it => it.Id == line.AccountId);
		// An account without a match, or a cleared choice, leaves the VAT type as it was.
		if (selected is not null) line.VatTypeId = selected.VatTypeId;
	}

	private async Task SearchActorAsync(RecurringLineForm line, string? value)
	{
		var text = value ?? "";
		_searching = line;
		_search = text;
		try
		{
			var hits = await Books.SearchActorsAsync(line.Kind, text);
			// A slower earlier search may finish after a newer one; its hits are kept only if this
			// line and text are still the latest search.
			if (ReferenceEquals(_searching, line) && _search == text) _hits = hits;
		}
		catch (Exception ex) when (ex is not OutOfMemoryException) { _error = Errors.Report(ex); }
	}

	private void ActorChosen(RecurringLineForm line, LedgerActor actor)
	{
		line.ActorId = actor.Id;
		line.ActorName = actor.Name;
		_searching = null;
		_search = "";
		_hits = [];
	}

	private async Task SaveAsync(bool unbalancedConfirmed)
	{
		_error = _message = null;
		_confirmUnbalanced = false;
		if (string.IsNullOrWhiteSpace(Form.Name))
		{
			_error = T["Skabelonen skal have et navn."];
			return;
		}
		if (Form.DraftId is null)
		{
			_error = T["Vælg en kladde"];
			return;
		}
		// Empty lines pass this check; only half-filled lines block the save.
		if (Form.Lines.Any(it => !it.IsEmpty && !it.IsComplete))
		{
			_error = T["Udfyld konto eller aktør og beløb på alle linjer."];
			return;
		}
		// Lines that do not balance are only saved after confirmation.
		if (Form.Difference != 0 && !unbalancedConfirmed)
		{
			_confirmUnbalanced = true;
			return;
		}
		_busy = true;
		try
		{
			// Read before saving, because the save gives the form an id only through CopyFrom.
			var isNew = Form.Id is null;
			var id = await Recurring.SaveAsync(Form);
			var saved = await Recurring.GetAsync(id, Books);
			if (saved is not null) CopyFrom(saved);
			_message = isNew
				? T.Format("Skabelonen for gentagne posteringer '{0}' er oprettet.", Form.Name)
				: T["Gemt."];
			await RefreshDatesAsync();
			await LoadRunsAsync();
		}
		catch (Exception ex) when (ex is not OutOfMemoryException) { _error = Errors.Report(ex); }
		finally { _busy = false; }
	}

	private async Task RunAsync(DateOnly? occurrenceDate = null, DateOnly? financialDate = null,
		bool runAgain = false, bool closedPeriod = false)
	{
		// Run, skip, copy and delete need a saved template; on a new one they do nothing.
		if (Form.Id is not { } id) return;
		_error = _message = null;
		_question = null;
		_busy = true;
		try
		{
			var outcome = await Recurring.RunAsync(id, DraftName, occurrenceDate, financialDate, runAgain, closedPeriod);
			// A run that asks about running again or about a closed period is shown as a question;
			// the answer calls this method again with the chosen dates and flags.
			if (outcome.AsksRunAgain || outcome.AsksClosedPeriod) _question = outcome;
			else if (outcome.IsProblem) _error = outcome.Message;
			else _message = outcome.Message;
			// Even a question or a problem reloads the next date and the runs, since the service
			// may have changed them.
			await ReloadAsync(id);
		}
		catch (Exception ex) when (ex is not OutOfMemoryException) { _error = Errors.Report(ex); }
		finally { _busy = false; }
	}

	private async Task SkipAsync()
	{
		if (Form.Id is not { } id) return;
		_error = _message = null;
		_confirmSkip = false;
		_busy = true;
		try
		{
			// The service returns an error text or null; null clears any error shown.
			_error = await Recurring.SkipNextAsync(id);
			await ReloadAsync(id);
		}
		catch (Exception ex) when (ex is not OutOfMemoryException) { _error = Errors.Report(ex); }
		finally { _busy = false; }
	}

	private async Task CopyAsync()
	{
		if (Form.Id is not { } id) return;
		_error = _message = null;
		_busy = true;
		try
		{
			var copyId = await Recurring.CopyAsync(id, Form.Name);
			var copy = await Recurring.GetAsync(copyId, Books);
			if (copy is not null) { CopyFrom(copy); _message = T.Format("Kopieret som {0}.", copy.Name); }
			await RefreshDatesAsync();
			await LoadRunsAsync();
		}
		catch (Exception ex) when (ex is not OutOfMemoryException) { _error = Errors.Report(ex); }
		finally { _busy = false; }
	}

	private async Task DeleteAsync()
	{
		if (Form.Id is not { } id) return;
		_error = null;
		_confirmDelete = false;
		try
		{
			_error = await Recurring.DeleteAsync(id);
			// The editor is left only when the delete reports no error.
			if (_error is null) await OnBack.InvokeAsync();
		}
		catch (Exception ex) when (ex is not OutOfMemoryException) { _error = Errors.Report(ex); }
	}

	private async Task ReloadAsync(int id)
	{
		// Only the next date and the failure flag are taken over, so unsaved edits in the form
		// survive a run or skip.
		var saved = await Recurring.GetAsync(id, Books);
		if (saved is not null)
		{
			Form.NextDate = saved.NextDate;
			Form.HasFailedOccurrences = saved.HasFailedOccurrences;
		}
		await LoadRunsAsync();
	}

	private void CopyFrom(RecurringTemplateForm saved)
	{
		Form.Id = saved.Id;
		Form.Name = saved.Name;
		Form.Description = saved.Description;
		Form.DraftId = saved.DraftId;
		Form.Period = saved.Period;
		Form.DayKind = saved.DayKind;
		Form.DayOfMonth = saved.DayOfMonth;
		Form.StartDate = saved.StartDate;
		Form.ExpiryDate = saved.ExpiryDate;
		Form.IsPaused = saved.IsPaused;
		Form.IsRunAutomatically = saved.IsRunAutomatically;
		Form.LeadDays = saved.LeadDays;
		// The saved lines replace the form's lines, so pending removals are cleared with them.
		Form.Lines = saved.Lines;
		Form.RemovedLineIds.Clear();
		Form.NextDate = saved.NextDate;
		Form.HasFailedOccurrences = saved.HasFailedOccurrences;
		// The table always shows at least one line to type into, as on first load.
		if (Form.Lines.Count == 0) AddLine();
	}

	private static readonly CultureInfo Danish = CultureInfo.GetCultureInfo("da-DK");

	/// <summary>
	/// Amounts are shown and parsed with Danish separators, for example 1234.5 shows as 1.234,50.
	/// </summary>
	private static string Money(decimal amount) => amount.ToString("N2", Danish);

	private static decimal? ParseMoney(string? text) =>
		decimal.TryParse(text?.Trim(), NumberStyles.Number, Danish, out var amount) ? amount : null;
}
