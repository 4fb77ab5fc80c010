/*
 * Shows a small button with the elapsed time of a running or paused timer and a link to its sales
 * order. OnInitialized subscribes to Trackers.Changed and starts a one-second PeriodicTimer whose
 * loop, TickAsync, runs without being awaited. Each tick either reloads the list through
 * LoadAsync, at most once a minute and only while online, or just re-renders so a started timer's
 * seconds advance. Because _askedAt starts at MinValue, the first online tick loads at once, and
 * until then the list is empty and nothing renders. Dispose unsubscribes and stops the timer.
 */
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>
/// The elapsed time of a running timer on a sales order.
/// </summary>
public class RunningTimerBadge : ComponentBase, IDisposable
{
	/// <summary>
	/// Opens the sales order behind the timer.
	/// </summary>
	[Parameter] public EventCallback<int> OnOpenOrder { get; set; }

	/// <summary>The clock behind the elapsed time, ticked every second, with reloads now and then and on data changes.</summary>
	[Inject] private TimeProvider Time { get; set; } = null!;
	private PeriodicTimer? _tick;

	[Inject] private RegisterAccess Access { get; set; } = null!;
	[Inject] private TimeTrackers Trackers { get; set; } = null!;
	[Inject] private UiErrors Errors { get; set; } = null!;
	[Inject] private Texts T { get; set; } = null!;

	private IReadOnlyList<RunningTracker> _trackers = Array.Empty<RunningTracker>();
	private DateTimeOffset _askedAt = DateTimeOffset.MinValue;
	private static readonly TimeSpan Refresh = TimeSpan.FromMinutes(1);

	/// <summary>The one shown — a started timer, or else a paused one left running.</summary>
	private RunningTracker? Shown => _trackers.FirstOrDefault(it => it.IsStarted) ?? _trackers.FirstOrDefault();

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		// With no tracker loaded nothing is emitted, so the badge takes no space.
		var tracker = Shown;
		if (tracker is null)
			return;

		builder.OpenElement(0, "button");
		builder.AddAttribute(1, "class", "pos-pill pos-pill-button running-timer " + (tracker.IsStarted ? "running-timer-on" : ""));
		builder.AddAttribute(2, "title", Title(tracker));
		// The handler keeps the tracker of this render, and a tracker without a SalesOrderId makes
		// the click do nothing.
		builder.AddAttribute(3, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this,
			() => tracker.SalesOrderId is int orderId ? OnOpenOrder.InvokeAsync(orderId) : Task.CompletedTask));

		builder.OpenComponent<Icon>(4);
		builder.AddComponentParameter(5, "Name", tracker.IsStarted ? "play" : "clock");
		builder.AddComponentParameter(6, "Size", 14);
		builder.CloseComponent();
		builder.AddMarkupContent(7, "\n\t\t");

		builder.OpenElement(8, "span");
		builder.AddAttribute(9, "class", "running-timer-time");
		// Elapsed is taken from the injected clock at render time, so each tick's re-render shows
		// the current value.
		builder.AddContent(10, Clock(tracker.Elapsed(Time.GetUtcNow())));
		builder.CloseElement();

		if (tracker.SalesOrder is not null)
		{
			builder.OpenElement(11, "span");
			builder.AddContent(12, "#");
			builder.AddContent(13, tracker.SalesOrder);
			builder.CloseElement();
		}

		builder.CloseElement();
	}

	protected override void OnInitialized()
	{
		// The handler routes through InvokeAsync so LoadAsync runs on the component's dispatcher
		// even if Changed is raised from elsewhere.
		Trackers.Changed += OnTrackersChanged;
		_tick = new PeriodicTimer(TimeSpan.FromSeconds(1));
		// The returned task is discarded. The loop ends once Dispose disposes _tick, because
		// WaitForNextTickAsync then returns false.
		TickAsync(_tick);
	}

	public void Dispose()
	{
		// Without unsubscribing, the event would keep this component reachable and keep calling
		// LoadAsync after disposal.
		Trackers.Changed -= OnTrackersChanged;
		_tick?.Dispose();
	}

	/// <summary>A timer was started, stopped or changed.</summary>
	private void OnTrackersChanged() => InvokeAsync(LoadAsync);

	private async Task TickAsync(PeriodicTimer tick)
	{
		try
		{
			// Between reloads only a started tracker triggers StateHasChanged, so a paused one is
			// not redrawn every second.
			while (await tick.WaitForNextTickAsync())
			{
				// Now and then another device starts or stops a timer too — asked only while online.
				if (Access.IsOnline && Time.GetUtcNow() - _askedAt >= Refresh)
					await InvokeAsync(LoadAsync);
				else if (Shown is { IsStarted: true })
					await InvokeAsync(StateHasChanged);
			}
		}
		catch (ObjectDisposedException) { }
	}

	private async Task LoadAsync()
	{
		// The timestamp is set before the online check, so a call made while offline also counts
		// as the last ask.
		_askedAt = Time.GetUtcNow();
		if (!Access.IsOnline)
			return;

		// On failure the error is reported and the previous list is kept, and the render below
		// runs either way.
		try { _trackers = await Trackers.MineAsync(); }
		catch (Exception failure) when (failure is not OutOfMemoryException) { Errors.Report(failure); }

		StateHasChanged();
	}

	private string Title(RunningTracker tracker) => tracker.IsStarted
		? T.Format("Tidstagning i gang på salgsordre {0} — tryk for at åbne den", tracker.SalesOrder ?? "")
		: T.Format("Tidstagning på pause på salgsordre {0} — tryk for at åbne den", tracker.SalesOrder ?? "");

	/// <summary>
	/// Hours come from TotalHours, so they keep counting past a day: 26 h 5 min 9 s shows as
	/// "26:05:09".
	/// </summary>
	private static string Clock(TimeSpan elapsed) =>
		$"{(int)elapsed.TotalHours}:{elapsed.Minutes:00}:{elapsed.Seconds:00}";
}
