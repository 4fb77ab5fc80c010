/*
 * Shows and drives a time tracker for one sales order, optionally tied to a task, while the
 * register is online. OnParametersSetAsync loads the user's running trackers and the hour products
 * once for each (TaskId, SalesOrderId) pair. It then starts a one-second timer that re-renders
 * while this order's tracker runs. Start, pause, resume, complete and delete all go through
 * RunAsync, which blocks the buttons, runs the call, reloads the trackers and notifies the parent
 * through OnChanged. OnInitialized subscribes to Trackers.Changed and Dispose unsubscribes; the
 * event reloads the list when trackers change outside this panel.
 */
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>Knap til tidstagning på kundens opgave eller ordre.
/// Kræver forbindelse til Sapera.</summary>
public class TimeTrackerPanel : ComponentBase, IDisposable
{
	[Parameter]
	public int? TaskId { get; set; }

	[Parameter, EditorRequired]
	public int SalesOrderId { get; set; }

	/// <summary>En tidtager er ændret: kunden skal hentes igen.</summary>
	[Parameter]
	public EventCallback OnChanged { get; set; }

	[Inject]
	private TimeProvider Time { get; set; } = null!;

	[Inject]
	private RegisterAccess Access { get; set; } = null!;

	[Inject]
	private MyDays Days { get; set; } = null!;

	[Inject]
	private TimeTrackers Trackers { get; set; } = null!;

	[Inject]
	private UiErrors Errors { get; set; } = null!;

	[Inject]
	private Texts T { get; set; } = null!;

	/// <summary>
	/// Holds every running tracker returned by MineAsync; Mine picks the one for this order.
	/// </summary>
	private IReadOnlyList<RunningTracker> _trackers = [];
	/// <summary>
	/// Starts empty, so until loading finishes the product select is hidden and the start button
	/// sends a null product.
	/// </summary>
	private MyDayHourProducts _products = new([], null);
	/// <summary>
	/// The chosen hour product; the ??= in loading keeps a choice that already exists, so a reload
	/// does not overwrite it.
	/// </summary>
	private int? _productId;
	private bool _isInitialized;
	private bool _busy;
	private bool _confirmDelete;
	private string? _error;
	/// <summary>
	/// Created once, on the first load, and disposed in Dispose, which ends the tick loop.
	/// </summary>
	private PeriodicTimer? _tick;
	/// <summary>
	/// The task and order that the data was loaded for, so a parameter set with unchanged values
	/// skips the fetch.
	/// </summary>
	private (int? TaskId, int? SalesOrderId)? _loadedFor;

	/// <summary>Tidtageren på denne ordre.</summary>
	private RunningTracker? Mine => _trackers.FirstOrDefault(it => it.SalesOrderId == SalesOrderId);

	protected override void BuildRenderTree(RenderTreeBuilder __builder)
	{
		__builder.OpenElement(0, "div");
		__builder.AddAttribute(1, "class", "time-tracker");
		// The offline check comes first, so without a connection no tracker state is shown, even
		// state loaded earlier.
		if (!Access.IsOnline)
		{
			__builder.OpenElement(2, "p");
			__builder.AddAttribute(3, "class", "pos-muted");
			__builder.AddContent(4, T["Tidstagning kræver forbindelse til Sapera."]);
			__builder.CloseElement();
		}
		else if (!_isInitialized)
		{
			__builder.OpenElement(5, "p");
			__builder.AddAttribute(6, "class", "pos-muted");
			__builder.AddContent(7, T["Henter tidstagning …"]);
			__builder.CloseElement();
		}
		else if (Mine is { } tracker)
		{
			__builder.OpenElement(8, "div");
			__builder.AddAttribute(9, "class", "time-tracker-row");
			__builder.OpenElement(10, "span");
			// The extra class and the play or clock icon mark whether the tracker is running or
			// paused.
			__builder.AddAttribute(11, "class", "time-tracker-clock " + (tracker.IsStarted ? "time-tracker-running" : ""));
			__builder.OpenComponent<Icon>(12);
			__builder.AddComponentParameter(13, "Name", tracker.IsStarted ? "play" : "clock");
			__builder.AddComponentParameter(14, "Size", 16);
			__builder.CloseComponent();
			// Elapsed time is computed from the current time on each render; the tick loop
			// re-renders every second while the tracker runs.
			__builder.AddContent(15, Clock(tracker.Elapsed(Time.GetUtcNow())));
			__builder.CloseElement();
			__builder.AddMarkupContent(16, "\n\t\t\t");
			__builder.OpenElement(17, "span");
			__builder.AddAttribute(18, "class", "pos-muted");
			__builder.AddContent(19, tracker.IsStarted ? T["Kører"] : T["Pause"]);
			__builder.CloseElement();
			__builder.CloseElement();
			__builder.AddMarkupContent(20, "\n\t\t");
			__builder.OpenElement(21, "div");
			__builder.AddAttribute(22, "class", "time-tracker-actions");
			if (tracker.IsStarted)
			{
				__builder.OpenElement(23, "button");
				__builder.AddAttribute(24, "class", "pos-secondary time-tracker-pause");
				__builder.AddAttribute(25, "data-hotkey", "Alt+T");
				__builder.AddAttribute(26, "disabled", _busy);
				__builder.AddAttribute(27, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => RunAsync(() => Trackers.PauseAsync(tracker.Id))));
				__builder.AddContent(28, T["Pause"]);
				__builder.CloseElement();
			}
			else
			{
				__builder.OpenElement(29, "button");
				__builder.AddAttribute(30, "class", "pos-secondary time-tracker-resume");
				__builder.AddAttribute(31, "data-hotkey", "Alt+T");
				__builder.AddAttribute(32, "disabled", _busy);
				__builder.AddAttribute(33, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => RunAsync(() => Trackers.ResumeAsync(tracker.Id))));
				__builder.AddContent(34, T["Fortsæt"]);
				__builder.CloseElement();
			}
			__builder.OpenElement(35, "button");
			__builder.AddAttribute(36, "class", "pos-primary time-tracker-complete");
			__builder.AddAttribute(37, "data-hotkey", "Alt+Shift+T");
			__builder.AddAttribute(38, "disabled", _busy);
			__builder.AddAttribute(39, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => RunAsync(() => Trackers.CompleteAsync(tracker))));
			__builder.OpenComponent<Icon>(40);
			__builder.AddComponentParameter(41, "Name", "check");
			__builder.AddComponentParameter(42, "Size", 16);
			__builder.CloseComponent();
			__builder.AddContent(43, T["Afslut og registrér"]);
			__builder.CloseElement();
			// Deleting takes two clicks: Kassér arms _confirmDelete, Kassér tiden deletes and
			// Annullér disarms it; a successful RunAsync also disarms it.
			if (_confirmDelete)
			{
				__builder.OpenElement(44, "button");
				__builder.AddAttribute(45, "class", "pos-secondary");
				__builder.AddAttribute(46, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _confirmDelete = false; }));
				__builder.AddContent(47, T["Annullér"]);
				__builder.CloseElement();
				__builder.AddMarkupContent(48, "\n\t\t\t\t");
				__builder.OpenElement(49, "button");
				__builder.AddAttribute(50, "class", "pos-primary pos-danger time-tracker-delete-yes");
				__builder.AddAttribute(51, "disabled", _busy);
				__builder.AddAttribute(52, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => RunAsync(() => Trackers.DeleteAsync(new[] { tracker.Id }))));
				__builder.AddContent(53, T["Kassér tiden"]);
				__builder.CloseElement();
			}
			else
			{
				__builder.OpenElement(54, "button");
				__builder.AddAttribute(55, "class", "pos-secondary");
				__builder.AddAttribute(56, "disabled", _busy);
				__builder.AddAttribute(57, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _confirmDelete = true; }));
				__builder.AddContent(58, T["Kassér"]);
				__builder.CloseElement();
			}
			__builder.CloseElement();
		}
		else
		{
			__builder.OpenElement(59, "div");
			__builder.AddAttribute(60, "class", "time-tracker-actions");
			// The choice appears only with more than one option; with a single option, loading has
			// already put it in _productId.
			if (_products.Options.Count > 1)
			{
				__builder.OpenElement(61, "select");
				__builder.AddAttribute(62, "class", "pos-field time-tracker-product");
				__builder.AddAttribute(63, "title", T["Timeprodukt"]);
				__builder.AddAttribute(64, "value", BindConverter.FormatValue(_productId));
				__builder.AddAttribute(65, "onchange", EventCallback.Factory.CreateBinder(this, (int? __value) => _productId = __value, _productId));
				__builder.SetUpdatesAttributeName("value");
				foreach (var product in _products.Options)
				{
					__builder.OpenElement(66, "option");
					__builder.AddAttribute(67, "value", product.ProductId);
					__builder.AddContent(68, product.Name);
					__builder.CloseElement();
				}
				__builder.CloseElement();
			}
			__builder.OpenElement(69, "button");
			__builder.AddAttribute(70, "class", "pos-primary time-tracker-start");
			__builder.AddAttribute(71, "data-hotkey", "Alt+T");
			__builder.AddAttribute(72, "disabled", _busy);
			__builder.AddAttribute(73, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => RunAsync(() => Trackers.StartAsync(TaskId, SalesOrderId, _productId))));
			__builder.OpenComponent<Icon>(74);
			__builder.AddComponentParameter(75, "Name", "play");
			__builder.AddComponentParameter(76, "Size", 16);
			__builder.CloseComponent();
			__builder.AddContent(77, T["Start tidstagning"]);
			__builder.CloseElement();
			__builder.CloseElement();
		}
		if (_error != null)
		{
			__builder.OpenElement(78, "p");
			__builder.AddAttribute(79, "class", "pos-error");
			__builder.AddContent(80, _error);
			__builder.CloseElement();
		}
		__builder.CloseElement();
	}

	protected override void OnInitialized() =>
		Trackers.Changed += OnTrackersChanged;

	protected override async Task OnParametersSetAsync()
	{
		// Returns when offline or when this task and order pair is already loaded; _loadedFor
		// stays unset while offline, so after the register goes online the next parameter set
		// triggers a load.
		if (!Access.IsOnline || _loadedFor is { } loadedFor && loadedFor == (TaskId, SalesOrderId))
			return;

		_loadedFor = (TaskId, SalesOrderId);
		try
		{
			_trackers = await Trackers.MineAsync();
			_products = await Days.HourProductsAsync();
			// Keeps an existing choice; otherwise it takes the default product, then the first
			// option, and stays null when there are no options.
			_productId ??= _products.DefaultProductId ?? _products.Options.FirstOrDefault()?.ProductId;
			_error = null;
		}
		catch (Exception exception) when (exception is not OutOfMemoryException)
		{
			_error = Errors.Report(exception, "OnParametersSetAsync");
		}
		// Set even after an error, so the panel leaves the loading text and shows the start view
		// with the error below it.
		_isInitialized = true;
		StartTicking();
	}

	public void Dispose()
	{
		Trackers.Changed -= OnTrackersChanged;
		_tick?.Dispose();
	}

	/// <summary>
	/// The reload runs inside InvokeAsync so it executes on the component's dispatcher; a failure
	/// lands in _error and the panel still re-renders.
	/// </summary>
	private void OnTrackersChanged() => InvokeAsync(async () =>
	{
		if (!Access.IsOnline)
			return;

		try
		{
			_trackers = await Trackers.MineAsync();
		}
		catch (Exception exception) when (exception is not OutOfMemoryException)
		{
			_error = Errors.Report(exception, "OnTrackersChanged");
		}
		StateHasChanged();
	});

	/// <summary>
	/// The guard makes later parameter sets reuse the single timer; TickAsync is started without
	/// being awaited and loops until the timer is disposed.
	/// </summary>
	private void StartTicking()
	{
		if (_tick is not null)
			return;

		_tick = new PeriodicTimer(TimeSpan.FromSeconds(1));
		TickAsync(_tick);
	}

	private async Task TickAsync(PeriodicTimer tick)
	{
		try
		{
			// The loop ends when WaitForNextTickAsync returns false after Dispose; it re-renders
			// only while this order's tracker runs, so a paused or absent tracker causes no extra
			// renders.
			while (await tick.WaitForNextTickAsync())
			{
				if (Mine?.IsStarted == true)
					await InvokeAsync(StateHasChanged);
			}
		}
		catch (ObjectDisposedException)
		{
			// Komponenten er taget af skærmen.
		}
	}

	/// <summary>
	/// Wraps every button action: _busy disables the buttons during the call, and success disarms
	/// delete confirmation, reloads the list and tells the parent to fetch the customer again. On
	/// failure the list is not reloaded and the message goes to _error; since the caller is an
	/// event callback, the component re-renders after it completes.
	/// </summary>
	private async Task RunAsync(Func<Task> action)
	{
		_busy = true;
		_error = null;
		try
		{
			await action();
			_confirmDelete = false;
			_trackers = await Trackers.MineAsync();
			await OnChanged.InvokeAsync();
		}
		catch (Exception exception) when (exception is not OutOfMemoryException)
		{
			_error = Errors.Report(exception, "RunAsync");
		}
		finally
		{
			_busy = false;
		}
	}

	/// <summary>
	/// Hours do not wrap at 24 and minutes and seconds are padded to two digits; 1 day, 2 h, 3 min
	/// and 4 s gives TotalHours 26 and "26:03:04".
	/// </summary>
	private static string Clock(TimeSpan elapsed) =>
		$"{(int)elapsed.TotalHours}:{elapsed.Minutes:00}:{elapsed.Seconds:00}";
}
