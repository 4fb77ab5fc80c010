/*
 * Code-behind for a Blazor page that lists recurring templates, opens one by id, shows occurrences
 * on demand and pauses or resumes templates. Each action clears _error first, then sets it from a
 * localized text or Errors.Report on failure, so only the latest failure is kept. BackAsync clears
 * _editing and reloads the list.
 */
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;

namespace Qualara.PointOfSale.OfflinePos.App.Bookkeeping;

public partial class RecurringAppendicesPage
{
	/// <summary>
	/// Stays null until the first load; a failed load sets an empty list instead.
	/// </summary>
	private IReadOnlyList<RecurringTemplateSummary>? _templates;

	/// <summary>
	/// Null means not loaded; ToggleRunsAsync flips between null and a fresh fetch.
	/// </summary>
	private IReadOnlyList<RecurringOccurrence>? _runs;

	private RecurringTemplateForm? _editing;

	private string? _error;

	[Inject]
	private PostingDrafts Books { get; set; } = null!;

	[Inject]
	private RecurringAppendices Recurring { get; set; } = null!;

	[Inject]
	private UiErrors Errors { get; set; } = null!;

	[Inject]
	private Texts T { get; set; } = null!;

	protected override async Task OnInitializedAsync() =>
		await LoadAsync();

	private async Task LoadAsync()
	{
		_error = null;
		try
		{
			_templates = await Recurring.ListAsync();
		}
		catch (JalbeZa.OfflineException)
		{
			_templates = Array.Empty<RecurringTemplateSummary>();
			// Offline failures get a fixed localized text rather than Errors.Report.
			_error = T["Sapera kan ikke nås lige nu. Bogføringen kræver forbindelse."];
		}
		catch (Exception e) when (e is not OutOfMemoryException)
		{
			_templates = Array.Empty<RecurringTemplateSummary>();
			_error = Errors.Report(e);
		}
	}

	private async Task OpenAsync(int id)
	{
		_error = null;
		try
		{
			_editing = await Recurring.GetAsync(id, Books);
			// A null result leaves _editing null and reports the template as gone.
			if (_editing is null)
			{
				_error = T["Skabelonen findes ikke længere."];
			}
		}
		catch (Exception e) when (e is not OutOfMemoryException)
		{
			_error = Errors.Report(e);
		}
	}

	private async Task BackAsync()
	{
		_editing = null;
		await LoadAsync();
	}

	private async Task ToggleRunsAsync()
	{
		_error = null;
		if (_runs is not null)
		{
			_runs = null;
			return;
		}
		try
		{
			_runs = await Recurring.OccurrencesAsync();
		}
		catch (Exception e) when (e is not OutOfMemoryException)
		{
			_error = Errors.Report(e);
		}
	}

	private async Task TogglePausedAsync(RecurringTemplateSummary item)
	{
		_error = null;
		try
		{
			// Sends the inverse of the listed flag, then reloads so the list shows the saved
			// state.
			await Recurring.SetPausedAsync(item.Id, !item.IsPaused);
			await LoadAsync();
		}
		catch (Exception e) when (e is not OutOfMemoryException)
		{
			_error = Errors.Report(e);
		}
	}
}
