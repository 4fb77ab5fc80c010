/*
 * Searches a company registry as the bound name changes and renders the matching companies as
 * buttons, followed by any error text. OnInitializedAsync records whether lookup is enabled. Each
 * new trimmed Name then cancels the pending search and starts a delayed SearchAsync, which fills
 * _hits or _error and re-renders. Picking a hit clears the list, fetches full details, marks the
 * name as already searched and passes the company to OnPicked. Dispose cancels whatever search is
 * still pending.
 */
using System.Threading;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>
/// Søgning i Virk (CVR) med forslag under feltet.
/// </summary>
public class CvrSearch : ComponentBase, IDisposable
{
	[Parameter][EditorRequired]
	public string Name { get; set; } = "";

	/// <summary>Kaldes med den valgte virksomhed – stedet udfylles herfra.</summary>
	[Parameter][EditorRequired]
	public EventCallback<CvrCompany> OnPicked { get; set; }

	[Inject]
	private CvrLookup Cvr { get; set; } = null!;

	[Inject]
	private UiErrors Errors { get; set; } = null!;

	[Inject]
	private Texts T { get; set; } = null!;

	private IReadOnlyList<CvrCompany> _hits = Array.Empty<CvrCompany>();
	private string _error;
	/// <summary>
	/// The last trimmed name acted on; an unchanged Name returns early, so ordinary re-renders do
	/// not restart a search.
	/// </summary>
	private string _searched = "";
	/// <summary>
	/// Blazor finishes awaiting OnInitializedAsync before the first OnParametersSet, so this is
	/// already known when names arrive; while false, names are ignored.
	/// </summary>
	private bool _enabled;
	/// <summary>
	/// Token source of the one pending search, or null when none is pending.
	/// </summary>
	private CancellationTokenSource _typing;

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		if (_hits.Count > 0)
		{
			builder.OpenElement(0, "div");
			builder.AddAttribute(1, "class", "cvr-hits");
			foreach (var hit in _hits)
			{
				builder.OpenElement(2, "button");
				builder.AddAttribute(3, "type", "button");
				builder.AddAttribute(4, "class", "pos-list-row cvr-hit");
				// foreach gives each iteration its own hit variable, so each button picks its own
				// company.
				builder.AddAttribute(5, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => PickAsync(hit)));
				builder.OpenElement(6, "strong");
				builder.AddContent(7, hit.Name);
				builder.CloseElement();
				builder.AddMarkupContent(8, "\n\t\t\t\t");
				builder.OpenElement(9, "span");
				builder.AddAttribute(10, "class", "pos-muted");
				builder.AddContent(11, hit.Description);
				builder.CloseElement();
				builder.CloseElement();
			}
			builder.CloseElement();
		}

		if (_error != null)
		{
			builder.OpenElement(12, "div");
			builder.AddAttribute(13, "class", "pos-muted cvr-error");
			builder.AddContent(14, _error);
			builder.CloseElement();
		}
	}

	protected override async Task OnInitializedAsync() =>
		_enabled = await Cvr.IsEnabledAsync();

	protected override void OnParametersSet()
	{
		var name = Name.Trim();
		if (!_enabled || name == _searched) return;
		_searched = name;

		// Hvert nyt tegn trækker det forrige væk; kun den seneste forespørgsel må stå på.
		_typing?.Cancel();
		_typing?.Dispose();
		_typing = null;

		// Below two characters both list and error are cleared and nothing is sent; for example
		// "a" shows nothing.
		if (name.Length < 2)
		{
			_hits = Array.Empty<CvrCompany>();
			_error = null;
			return;
		}
		_typing = new CancellationTokenSource();
		// Not awaited; SearchAsync catches its own exceptions and re-renders itself.
		_ = SearchAsync(name, _typing.Token);
	}

	private async Task SearchAsync(string name, CancellationToken cancellation)
	{
		try
		{
			// A new keystroke within 350 ms cancels this delay, so typing "ab" then "abc" quickly
			// sends only "abc".
			await Task.Delay(350, cancellation);
			var hits = await Cvr.SearchAsync(name, cancellation);
			// Drops results from a lookup that returned without throwing after being cancelled, so
			// stale hits never replace newer ones.
			if (cancellation.IsCancellationRequested) return;
			_hits = hits;
			_error = null;
			StateHasChanged();
		}
		catch (OperationCanceledException)
		{
			// En nyere forespørgsel har taget over.
		}
		catch (Exception ex) when (ex is not OutOfMemoryException)
		{
			_hits = Array.Empty<CvrCompany>();
			// An InvalidOperationException message is shown as is; any other failure shows a
			// generic translated text.
			_error = ex is InvalidOperationException ? ex.Message : T["CVR-opslaget fejlede."];
			StateHasChanged();
		}
	}

	private async Task PickAsync(CvrCompany hit)
	{
		_hits = Array.Empty<CvrCompany>();
		try
		{
			// If the detail lookup yields null, the hit itself is passed on.
			var company = await Cvr.CompanyAsync(hit.Cvr) ?? hit;
			// Navnet skrives ind i feltet herfra; uden dette ville det straks
			// starte en ny søgning, fordi navnet ville se "nyt" ud.
			_searched = company.Name?.Trim() ?? _searched;
			await OnPicked.InvokeAsync(company);
		}
		catch (Exception ex) when (ex is not OutOfMemoryException)
		{
			_error = ex is InvalidOperationException ? ex.Message : T["CVR-opslaget fejlede."];
		}
	}

	public void Dispose()
	{
		_typing?.Cancel();
		_typing?.Dispose();
	}
}
