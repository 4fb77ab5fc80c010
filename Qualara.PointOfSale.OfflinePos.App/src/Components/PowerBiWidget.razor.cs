/*
 * Shows a Power BI report in a container div, or an alert with a message when loading or renewal
 * fails. After the first render it fetches embed data from Dashboards, imports the powerbi.js
 * module and embeds the report into the captured element, and only then creates the renewal timer.
 * Renewal and disposal reuse the same module reference and container, and disposal stops the timer
 * before resetting the embed.
 */
using Qualara.Accounting.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>
///	Et Power BI-widget. Indlejringsdata hentes fra serveren, og rapporten indlejres
///	med JavaScript-modulet powerbi.js.
///	Tokenet fornyes af en timer hvert 55. minut.
/// </summary>
public class PowerBiWidget : ComponentBase, IAsyncDisposable
{
	private ElementReference _container;
	private IJSObjectReference _module;
	private Timer _renew;
	private string _error;

	/// <summary>	Rapporten der vises. </summary>
	[Parameter, EditorRequired] public string ReportSystemName { get; set; } = "";

	[Inject] private Dashboards Boards { get; set; }
	[Inject] private IJSRuntime Js { get; set; }
	[Inject] private UiErrors Errors { get; set; }
	[Inject] private Texts T { get; set; }

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "div");
		builder.AddAttribute(1, "class", "pos-powerbi");
		if (_error is not null)
		{
			builder.OpenElement(2, "div");
			builder.AddAttribute(3, "class", "pos-dashboard-elsewhere");
			builder.OpenComponent<Icon>(4);
			builder.AddComponentParameter(5, "Name", "alert");
			builder.AddComponentParameter(6, "Size", 28);
			builder.CloseComponent();
			builder.AddMarkupContent(7, "\r\n\t\t\t");
			builder.OpenElement(8, "span");
			builder.AddContent(9, _error);
			builder.CloseElement();
			builder.CloseElement();
		}
		builder.OpenElement(10, "div");
		builder.AddAttribute(11, "class", "pos-powerbi-report");
		// The captured reference is only valid after rendering, which is why embedding happens in
		// OnAfterRenderAsync.
		builder.AddElementReferenceCapture(12, value => _container = value);
		builder.CloseElement();
		builder.CloseElement();
	}

	protected override async Task OnAfterRenderAsync(bool firstRender)
	{
		// Embedding runs once; later rerenders, such as showing an error, leave the embedded
		// report alone.
		if (!firstRender)
		{
			return;
		}
		try
		{
			var report = await Boards.PowerBiAsync(ReportSystemName);
			_module = await Js.InvokeAsync<IJSObjectReference>("import", "./_content/Qualara.PointOfSale.OfflinePos.Shared/powerbi.js");
			await _module.InvokeVoidAsync("embed", _container, report.ReportId, report.EmbedUrl, report.Token, report.PageId);
			// The timer fires on a thread-pool thread, so InvokeAsync moves RenewAsync onto the
			// component's dispatcher and the returned task is discarded; ??= keeps a single timer.
			_renew ??= new Timer(_ => _ = InvokeAsync(RenewAsync), null, TimeSpan.FromMinutes(55), TimeSpan.FromMinutes(55));
		}
		catch (Exception e) when (e is not OutOfMemoryException)
		{
			// JavaScript failures are shown as missing internet access; other errors go through
			// Errors.Report, and its result is displayed.
			_error = e is JSException ? T["Power BI kunne ikke hentes. Kræver forbindelse til internettet."] : Errors.Report(e);
			StateHasChanged();
		}
	}

	/// <summary>	Giver rapporten et nyt token. </summary>
	private async Task RenewAsync()
    {
        try
        {
            // Renewal does nothing if the module never loaded.
            if (_module is not null)
            {
				var token = await Boards.PowerBiTokenAsync(ReportSystemName);
				await _module.InvokeVoidAsync("setToken", _container, token);
            }
        }
        catch (Exception e) when (e is not OutOfMemoryException)
        {
			Errors.Log(e);
			_error = T["Power BI-adgangen er udløbet. Åbn dashboardet igen."];
			StateHasChanged();
        }
    }

	public async ValueTask DisposeAsync()
	{
		if (_renew is not null)
		{
			// Stops the timer first so no new renewal is scheduled against the module about to be
			// released.
			await _renew.DisposeAsync();
		}
		try
		{
			if (_module is not null)
			{
				await _module.InvokeVoidAsync("reset", _container);
				await _module.DisposeAsync();
			}
		}
		catch (JSDisconnectedException)
		{
			// forbindelsen til siden er væk, widgetten er ikke længere til at nå
		}
    }
}
