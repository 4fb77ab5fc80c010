/*
 * A Blazor dialog that shows the notification groups held by the injected Notifications service
 * and lets the user refresh them, mark a group completed, or, for groups that allow review, load
 * webshop orders and open one. BuildRenderTree draws the whole dialog by hand from the current
 * values of Notes.Groups, _orders, _busy and _error. Every user action goes through RunAsync,
 * which disables the action buttons while it awaits and turns failures into a message at the top.
 * On start the component marks notifications seen and then refreshes them, and it marks them seen
 * again after each successful refresh or completion.
 */
using System.Globalization;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

public class NotificationsDialog : ComponentBase
{
	[Inject] private SalesOrders Orders { get; set; } = default!;
	[Inject] private Notifications Notes { get; set; } = default!;
	[Inject] private UiErrors Errors { get; set; } = default!;
	[Inject] private Texts T { get; set; } = default!;
	[Parameter] public EventCallback OnClose { get; set; }

	[Parameter] public EventCallback<int> OnOpenOrder { get; set; }

	/// <summary>
	/// Stays null until a review has loaded at least once. The one list is then rendered under
	/// every group whose CanReview is true, not per group, and refreshing does not clear it.
	/// </summary>
	private IReadOnlyList<SalesOrderListItem>? _orders;
	/// <summary>
	/// True only while RunAsync awaits its action. It disables the refresh, review and complete
	/// buttons, but never the close button.
	/// </summary>
	private bool _busy;
	/// <summary>
	/// Shown at the top of the dialog when set, and cleared at the start of the next action.
	/// </summary>
	private string? _error;

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "div");
		builder.AddAttribute(1, "class", "pos-overlay");
		// A click on the backdrop closes the dialog.
		builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClose));
		builder.OpenElement(3, "div");
		builder.AddAttribute(4, "class", "pos-dialog pos-notifications");
		// Without this, every click inside the dialog would bubble up to the backdrop's handler
		// and close it.
		builder.AddEventStopPropagationAttribute(5, "onclick", true);

		builder.OpenElement(6, "h2");
		builder.OpenComponent<Icon>(7);
		builder.AddComponentParameter(8, "Name", "speaker");
		builder.AddComponentParameter(9, "Size", 22);
		builder.CloseComponent();
		builder.AddContent(10, " ");
		builder.AddContent(11, T["Notifikationer"]);
		builder.CloseElement();

		if (_error is not null)
		{
			builder.OpenElement(12, "p");
			builder.AddAttribute(13, "class", "pos-error");
			builder.AddContent(14, _error);
			builder.CloseElement();
		}

		// With no groups, only this message appears, because the loop below renders nothing.
		if (Notes.Groups.Count == 0)
		{
			builder.OpenElement(15, "p");
			builder.AddAttribute(16, "class", "pos-muted");
			builder.AddContent(17, T["Ingen notifikationer."]);
			builder.CloseElement();
		}

		foreach (var group in Notes.Groups)
		{
			builder.OpenElement(18, "div");
			builder.AddAttribute(19, "class", "pos-card-section pos-notification");

			builder.OpenElement(20, "div");
			builder.AddAttribute(21, "class", "pos-notification-head");
			builder.OpenElement(22, "strong");
			builder.AddContent(23, group.Name);
			builder.CloseElement();
			builder.AddMarkupContent(24, "\n\t\t\t\t\t");
			builder.OpenComponent<StatusChip>(25);
			builder.AddComponentParameter(26, "Text", group.Count.ToString(CultureInfo.InvariantCulture));
			// Groups that can be reviewed get the "danger" tone, and all other groups get "info".
			builder.AddComponentParameter(27, "Tone", group.CanReview ? "danger" : "info");
			builder.CloseComponent();
			builder.CloseElement();
			builder.AddMarkupContent(28, "\n\t\t\t\t");

			builder.OpenElement(29, "span");
			builder.AddAttribute(30, "class", "pos-muted");
			// LastAt is converted to local time and shown as day-month-year with a 24-hour clock.
			builder.AddContent(31, T.Format("Seneste {0:dd-MM-yyyy HH:mm}", group.LastAt.ToLocalTime()));
			builder.CloseElement();

			if (_orders is not null && group.CanReview)
			{
				foreach (var order in _orders)
				{
					builder.OpenElement(32, "button");
					builder.AddAttribute(33, "data-opens");
					builder.AddAttribute(34, "class", "pos-notification-order");
					// C# gives each foreach pass its own variable, so each button opens the id of
					// its own order.
					builder.AddAttribute(35, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnOpenOrder.InvokeAsync(order.Id)));
					builder.OpenElement(36, "span");
					builder.OpenElement(37, "strong");
					builder.AddContent(38, "#");
					builder.AddContent(39, order.Identifier);
					builder.CloseElement();
					builder.AddContent(40, " ");
					builder.AddContent(41, order.CustomerName);
					builder.CloseElement();
					builder.AddMarkupContent(42, "\n\t\t\t\t\t\t\t");
					builder.OpenElement(43, "span");
					builder.AddAttribute(44, "class", "pos-muted");
					builder.AddContent(45, order.CreatedAt.ToLocalTime().ToString("dd-MM HH:mm"));
					builder.CloseElement();
					builder.AddMarkupContent(46, "\n\t\t\t\t\t\t\t");
					builder.OpenElement(47, "strong");
					// The Danish culture groups thousands with '.' and uses ',' for decimals, so a
					// total of 1234.5 shows as "1.234,50".
					builder.AddContent(48, order.Total.ToString("N2", CultureInfo.GetCultureInfo("da-DK")));
					builder.CloseElement();
					builder.AddMarkupContent(49, "\n\t\t\t\t\t\t\t");
					builder.OpenComponent<Icon>(50);
					builder.AddComponentParameter(51, "Name", "chevron-right");
					builder.CloseComponent();
					builder.CloseElement();
				}
			}

			builder.OpenElement(52, "div");
			builder.AddAttribute(53, "class", "pos-notification-actions");
			if (group.CanReview)
			{
				builder.OpenElement(54, "button");
				builder.AddAttribute(55, "class", "pos-secondary");
				builder.AddAttribute(56, "disabled", _busy);
				builder.AddAttribute(57, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ReviewAsync));
				builder.OpenComponent<Icon>(58);
				builder.AddComponentParameter(59, "Name", "search");
				builder.CloseComponent();
				builder.AddContent(60, T["Gennemse"]);
				builder.CloseElement();
			}
			else
			{
				builder.OpenElement(61, "span");
				builder.AddAttribute(62, "class", "pos-hint");
				builder.AddContent(63, T["Åbnes i Sapera på nettet."]);
				builder.CloseElement();
			}
			builder.OpenElement(64, "button");
			builder.AddAttribute(65, "class", "pos-secondary");
			builder.AddAttribute(66, "disabled", _busy);
			// The lambda captures this iteration's group, so each button completes only its own
			// group.
			builder.AddAttribute(67, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => CompleteAsync(group)));
			builder.OpenComponent<Icon>(68);
			builder.AddComponentParameter(69, "Name", "check");
			builder.CloseComponent();
			builder.AddContent(70, T["Markér som afsluttet"]);
			builder.CloseElement();
			builder.CloseElement();

			builder.CloseElement();
		}

		builder.OpenElement(71, "div");
		builder.AddAttribute(72, "class", "pos-actions");
		builder.OpenElement(73, "button");
		builder.AddAttribute(74, "class", "pos-secondary");
		builder.AddAttribute(75, "disabled", _busy);
		builder.AddAttribute(76, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, RefreshAsync));
		builder.OpenComponent<Icon>(77);
		builder.AddComponentParameter(78, "Name", "refresh");
		builder.CloseComponent();
		builder.AddContent(79, T["Opdatér"]);
		builder.CloseElement();
		builder.AddMarkupContent(80, "\n\t\t\t");
		builder.OpenElement(81, "button");
		builder.AddAttribute(82, "class", "pos-primary");
		builder.AddAttribute(83, "data-hotkey", "Escape");
		builder.AddAttribute(84, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClose));
		builder.AddContent(85, T["Luk"]);
		builder.CloseElement();
		builder.CloseElement();

		builder.CloseElement();
		builder.CloseElement();
	}

	protected override async Task OnInitializedAsync()
	{
		// Marking seen before the refresh means it still takes effect if the refresh fails, since
		// RunAsync catches the error and then skips the second MarkSeen.
		Notes.MarkSeen();
		await RefreshAsync();
	}

	private Task RefreshAsync()
		=> RunAsync(async () =>
		{
			await Notes.RefreshAsync();
			Notes.MarkSeen();
		});

	/// <summary>Load up to 20 of the webshop orders behind the notifications for review.</summary>
	private Task ReviewAsync()
		=> RunAsync(async () =>
		{
			var orders = new List<SalesOrderListItem>();
			// Only the first 20 ids are fetched, one at a time. Ids for which GetAsync returns
			// null are skipped, so the list can hold fewer than 20.
			foreach (var id in (await Notes.WebshopOrderIdsAsync()).Take(20))
			{
				var order = await Orders.GetAsync(id);
				if (order is not null) orders.Add(order.Summary);
			}
			// The list is assigned only after every fetch has succeeded. If any fetch throws,
			// _orders keeps its previous value.
			_orders = orders;
		});

	private Task CompleteAsync(NotificationGroup group)
		=> RunAsync(async () =>
		{
			await Notes.CompleteAsync(group);
			Notes.MarkSeen();
		});

	/// <summary>
	/// Every action here calls Sapera — show one friendly message rather than a raw stack trace.
	/// </summary>
	private async Task RunAsync(Func<Task> action)
	{
		// These fields are set before the first await, so the render that follows shows disabled
		// buttons and no old error while the call runs.
		_busy = true;
		_error = null;
		// OfflineException shows a fixed text, and other exceptions show whatever Errors.Report
		// returns. OutOfMemoryException is not caught and propagates. The finally block re-enables
		// the buttons on every path.
		try { await action(); }
		catch (OfflineException) { _error = T["Sapera kan ikke nås lige nu."]; }
		catch (Exception e) when (!(e is OutOfMemoryException)) { _error = Errors.Report(e); }
		finally { _busy = false; }
	}
}
