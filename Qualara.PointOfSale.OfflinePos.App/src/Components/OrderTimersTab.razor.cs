/*
 * Code-behind for a component that lists the time trackers on one sales order and lets a user
 * start a new one for any employee. Changing SalesOrderId resets the view state and reloads the
 * trackers, and after the first load a one-second timer re-renders the component. Creating a
 * tracker goes through OpenNewAsync, then user search and choice, which loads that user's hour
 * products, then StartNewAsync. StartNewAsync uses RunAsync to start the tracker, reload the list
 * and show any error. Dispose stops the timer.
 */
using System.Globalization;
using Microsoft.AspNetCore.Components;
using Qualara.PointOfSale.OfflinePos.App.Components.Grid;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.Orders;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store.Localization;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

public partial class OrderTimersTab : IDisposable
{
	// state -------------------------------------------------------------

	[Inject]
	private TimeProvider Time { get; set; } = null!;
	[Inject]
	private RegisterAccess Access { get; set; } = null!;
	[Inject]
	private OrderEditing Editing { get; set; } = null!;
	[Inject]
	private SalesOrderWorklogs Worklogs { get; set; } = null!;
	[Inject]
	private TimeTrackers Trackers { get; set; } = null!;
	[Inject]
	private UiErrors Errors { get; set; } = null!;
	[Inject]
	private Texts T { get; set; } = null!;
	[Parameter, EditorRequired]
	public int SalesOrderId { get; set; }
	[Parameter]
	public bool IsDiscarded { get; set; }
	[Parameter]
	public bool AsTable { get; set; }

	private int? _selectedKey;
	private IReadOnlyList<GridColumn<OrderTracker>> _columns = Array.Empty<GridColumn<OrderTracker>>();

	protected override void OnInitialized()
	{
		// The hours column divides seconds by 3600 and formats with Danish culture, so 5400
		// seconds shows as "1,5". Sum is set on that column, and the start time is shown in local
		// time.
		_columns =
		[
			new() { Key = "User",        Caption = T["Medarbejder"], Filter = GridFilterKind.Options, Text = it => it.User },
			new() { Key = "Description", Caption = T["Beskrivelse"], Text = it => it.Description ?? "" },
			new() { Key = "HourProduct", Caption = T["Timeprodukt"], Filter = GridFilterKind.Options, Text = it => it.HourProduct ?? "" },
			new() { Key = "StartedAt",   Caption = T["Startet"],     Filter = GridFilterKind.DateRange, Text = it => it.StartedAt?.ToLocalTime().ToString("dd-MM-yyyy HH:mm", Danish) ?? "", Date = it => it.StartedAt },
			new() { Key = "TrackedSeconds", Caption = T["Timer"], Filter = GridFilterKind.NumberRange, Text = it => (it.TrackedSeconds / 3600m).ToString("0.##", Danish), Number = it => it.TrackedSeconds / 3600m, Sum = true },
			new() { Key = "IsCompleted", Caption = T["Afsluttet"],   Filter = GridFilterKind.YesNo, Text = it => it.IsCompleted ? T["Ja"] : T["Nej"], Flag = it => it.IsCompleted },
		];
	}

	private IReadOnlyList<OrderTracker>? _items;
	private bool _creating;
	private string _userQuery = "";
	private IReadOnlyList<OrderUser> _userHits = Array.Empty<OrderUser>();
	private OrderUser? _user;
	private MyDayHourProducts? _hourProducts;
	private int? _hourProductId;
	private string? _description;
	private bool _busy;
	private string? _error;
	/// <summary>
	/// Holds the order id that was last loaded. It starts as null, so the first parameter set
	/// always loads.
	/// </summary>
	private int? _loadedFor;
	private ITimer? _tick;
	private bool _disposed;

	protected override async Task OnParametersSetAsync()
	{
		// The parameters can be set again for the same order. This check stops those calls from
		// reloading the list and wiping the creation form.
		if (_loadedFor == SalesOrderId)
		{
			return;
		}
		_loadedFor = SalesOrderId;
		_items = null;
		_creating = false;
		_error = null;
		await LoadAsync();
		// The component can be disposed while the load is awaited. Without this check, a timer
		// would be created after Dispose and would keep firing.
		if (_disposed)
		{
			return;
		}
		// Løbende timere gentegnes hvert sekund.
		_tick ??= Time.CreateTimer(_ => InvokeAsync(StateHasChanged), null,
			TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(1));
	}

	public void Dispose()
	{
		// The flag is set before the timer is disposed so that a load still in flight sees it and
		// does not create a new timer.
		_disposed = true;
		_tick?.Dispose();
	}

	private async Task LoadAsync()
	{
		try
		{
			_items = await Trackers.ForSalesOrderAsync(SalesOrderId);
		}
		catch (Exception ex)
		{
			// Any list loaded earlier is kept. If there is none, an empty list is used so that the
			// view leaves its loading state.
			_items ??= [];
			_error = Errors.Report(ex, nameof(LoadAsync));
		}
	}

	/// <summary>
	/// Åbner oprettelsen med den indloggede bruger valgt på forhånd.
	/// </summary>
	private async Task OpenNewAsync()
	{
		_creating = true;
		_description = null;
		_userHits = Array.Empty<OrderUser>();
		// The signed-in user is selected only when an id is present. Otherwise the user field
		// stays empty.
		if (Access.UserId is { } me)
		{
			await ChooseUserAsync(new OrderUser(me, Access.UserName ?? ""));
		}
	}

	private async Task SearchUsersAsync(ChangeEventArgs e)
	{
		_userQuery = e.Value?.ToString() ?? "";
		// If the trimmed query is shorter than two characters, the hits are cleared without
		// calling the service. Otherwise at most eight matches are kept.
		_userHits = _userQuery.Trim().Length < 2
			? new List<OrderUser>()
			: (await Editing.UsersAsync(_userQuery.Trim())).Take(8).ToList();
	}

	private async Task ChooseUserAsync(OrderUser user)
	{
		_user = user;
		_userQuery = user.Name;
		_userHits = Array.Empty<OrderUser>();
		try
		{
			_hourProducts = await Worklogs.HourProductsAsync(user.Id);
			_hourProductId = _hourProducts.DefaultProductId;
		}
		catch (Exception ex)
		{
			// This failure is only logged, not shown. The user stays chosen but has no hour
			// product.
			Errors.Log(ex, nameof(ChooseUserAsync));
			_hourProducts = null;
			_hourProductId = null;
		}
	}

	/// <summary>
	/// Starter en ny tidsregistrering på ordren for den valgte bruger.
	/// </summary>
	private async Task StartNewAsync()
	{
		// Without a chosen user, nothing starts.
		if (_user is not { } user)
		{
			return;
		}
		await RunAsync(async () =>
		{
			await Trackers.StartForAsync(user.Id, null, SalesOrderId, _hourProductId, _description);
			// The form closes only if the start succeeds. If it fails, RunAsync's catch keeps the
			// form open and shows the error.
			_creating = false;
		});
	}

	private async Task RunAsync(Func<Task> action)
	{
		// _busy is reset in finally, so a failed action does not leave it set.
		_busy = true;
		_error = null;
		try
		{
			await action();
			await LoadAsync();
		}
		catch (Exception ex)
		{
			_error = Errors.Report(ex, nameof(RunAsync));
		}
		finally
		{
			_busy = false;
		}
	}

	private static readonly CultureInfo Danish = CultureInfo.GetCultureInfo("da-DK");

	/// <summary>
	/// The year is left out, so a start time shows as, for example, "05-03 14:07". A null time
	/// gives an empty string.
	/// </summary>
	private static string Stamp(DateTimeOffset? at) => at?.ToLocalTime().ToString("dd-MM HH:mm", Danish) ?? "";

	/// <summary>
	/// Tæller der kører viser hele tiden, ikke først når den stoppes - også sekunderne.
	/// </summary>
	private static string Clock(TimeSpan elapsed) =>
		$"{(int)elapsed.TotalHours}:{elapsed.Minutes:00}:{elapsed.Seconds:00}";
}
