/*
 * Shows the signed-in user's sales orders as a list, one order's detail view, or an order editor,
 * and lets the user add products, change line quantities, mark work done and save order edits. The
 * view is picked from _editing and _order. Each user action is recorded as a journal entry through
 * SalesOrderService; when the session is online, JournalRunner is then run, and the page re-reads
 * the order and its open changes from the service. Journal.Changed events reload the page unless
 * the editor is open. After the first render, a JavaScript scanner module is imported and given a
 * reference to this component so it can call OnScanned; DisposeAsync removes the listener, the
 * module, the reference and the event subscription.
 */
using Qualara.Financial.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.Orders;
using Qualara.PointOfSale.OfflinePos.Orders.Components;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.JalbeZa.Changes;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Qualara.PointOfSale.OfflinePos.Mobile.Orders;

namespace Qualara.PointOfSale.OfflinePos.Mobile.Components;

/// <summary>
/// Mobile sales orders: list mine, create new, edit an existing order and
/// add product lines. Changes are journaled and sent to Misavia when there is
/// a connection; editing an order queues an order edit.
/// 
/// Products are added either by searching the local product data or by
/// scanning: scanner.js reports every barcode and the page adds the matching
/// product.
/// </summary>
public class SalesOrdersPage : ComponentBase, IAsyncDisposable
{
	/// <summary>
	/// RunAsync gets the load delegate and returns a text that LoadAsync stores in _loadError; a
	/// non-null value is rendered as an error above the list.
	/// </summary>
	[Inject] private SafeLoad Loader { get; set; } = null!;
	[Inject] private IJSRuntime Js { get; set; } = null!;
	[Inject] private OrderEditing Editing { get; set; } = null!;
	[Inject] private MobileOptions Options { get; set; } = null!;
	/// <summary>
	/// Sends journaled changes. It is awaited after every save or line change, but only while
	/// Session.IsOnline is true.
	/// </summary>
	[Inject] private JournalRunner Runner { get; set; } = null!;
	/// <summary>
	/// The page subscribes to Changed for reloads, uses Find to check how a saved change ended, and
	/// uses Mark to drop superseded quantity changes.
	/// </summary>
	[Inject] private ChangeJournal Journal { get; set; } = null!;
	[Inject] private SaperaSession Session { get; set; } = null!;
	[Inject] private ProductLookup Products { get; set; } = null!;
	/// <summary>
	/// Holds the fetched orders, pending creates and edits, and the open journal entries per order.
	/// Every change the page makes goes through it.
	/// </summary>
	[Inject] private SalesOrderService Orders { get; set; } = null!;
	[Inject] private UiErrors Errors { get; set; } = null!;
	[Inject] private Texts T { get; set; } = null!;

	/// <summary>
	/// Result of the last MineAsync. The list renders it, and SavedAsync searches it to decide
	/// whether a saved order can be opened.
	/// </summary>
	private IReadOnlyList<OrderView> _orders = Array.Empty<OrderView>();
	/// <summary>
	/// Open journal entries for the order in _order. Open, AfterChangeAsync and OnJournalChanged
	/// refresh it. It drives the pending quantities, the pending added lines, the work-done button
	/// and the warning cards.
	/// </summary>
	private IReadOnlyList<JournalEntry> _changes = Array.Empty<JournalEntry>();
	/// <summary>
	/// Text search hits for the add-product form. It is cleared when an order is opened, when a
	/// product is added, and when a barcode matches.
	/// </summary>
	private IReadOnlyList<MobileProduct> _search = Array.Empty<MobileProduct>();
	/// <summary>
	/// Timestamp returned with the orders. The offline note appears only when this is set and the
	/// session is offline.
	/// </summary>
	private DateTimeOffset? _fetchedAt;
	/// <summary>
	/// The order whose detail is shown. With null and the editor closed, the list is shown.
	/// </summary>
	private OrderView? _order;
	/// <summary>
	/// Bound to the search field. OnScanned also writes a scanned code here before it runs the
	/// search.
	/// </summary>
	private string _input = "";
	/// <summary>
	/// One message slot is shared by the list and the detail view. Open and New clear it, so a
	/// message does not carry over between orders.
	/// </summary>
	private string? _message;
	private string? _loadError;
	/// <summary>
	/// Picks the error or hint CSS class for _message.
	/// </summary>
	private bool _messageIsError;
	/// <summary>
	/// True only while LoadAsync runs. It disables the refresh and new-order buttons and switches
	/// the empty-list text to a loading text.
	/// </summary>
	private bool _busy;

	// Editor state: the local id is reused when a new order is saved again.
	private bool _editing;
	/// <summary>
	/// This is null for a new order or for a create that has not been sent yet. It is set only when
	/// an order that already exists in Misavia is being edited.
	/// </summary>
	private int? _editId;
	/// <summary>
	/// Local id of a create that has not yet reached the server. It is passed back into SaveCreate
	/// so a second save updates the same queued create, and SaveAsync overwrites it with the id
	/// SaveCreate returns.
	/// </summary>
	private Guid? _editLocalId;
	/// <summary>
	/// Journal entry id written by SaveAsync and read by SavedAsync to report whether the save was
	/// changed or rejected remotely. It is null when SaveAsync cannot find the pending create.
	/// </summary>
	private Guid? _savedChange;
	/// <summary>
	/// Delegate the editor panel calls to get its starting OrderEdit. New sets it to null,
	/// EditExisting loads from the service, and EditCreated starts from the queued create.
	/// </summary>
	private Func<Task<OrderEdit>>? _start;

	// Barcode scanner support (see scanner.js).
	private IJSObjectReference? _scanner;
	/// <summary>
	/// Handle returned by the module's listen function. DisposeAsync calls its dispose function.
	/// </summary>
	private IJSObjectReference? _listener;
	/// <summary>
	/// Reference handed to the module so its JavaScript can invoke OnScanned on this instance.
	/// </summary>
	private DotNetObjectReference<SalesOrdersPage>? _self;
	/// <summary>
	/// Set first in DisposeAsync. OnAfterRenderAsync checks it after the import await so it does
	/// not register a listener for a page that is already being torn down.
	/// </summary>
	private bool _disposed;

	/// <summary>Lines may only change while the order is open.</summary>
	private bool CanChangeLines => _order?.State is SalesOrderState.Draft
		or SalesOrderState.InProgress;

	/// <summary>
	/// Looks only at open changes of the shown order. While a work-done change is still Pending,
	/// the button is disabled so a second one cannot be queued.
	/// </summary>
	private bool WorkDonePending =>
		_changes.Any(it => it.Kind == "salesorder.workdone" && it.State == JournalState.Pending);

	/// <summary>
	/// Uses the configured store unit first, then the login's unit, then 0. For example, with no
	/// configured unit and a login in unit 12, the result is 12; with neither, it is 0.
	/// </summary>
	private int StoreUnit =>
		Options.StoreOrganizationalUnitId ?? Session.Login?.OrganizationalUnitId ?? 0;

	/// <summary>
	/// The editor wins over the detail view. EditExisting leaves _order set, so when the editor
	/// closes, the same order's detail is shown again.
	/// </summary>
	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		// Every builder call carries a fixed sequence number that Blazor's diffing relies on. Each
		// number must stay a unique constant, in source order, when markup is added or moved.
		builder.OpenElement(0, "div");
		builder.AddAttribute(1, "class", "mobile-page");
		if (_editing)
			BuildEditor(builder);
		else if (_order is { } order)
			BuildOrder(builder, order);
		else
			BuildList(builder);
		builder.CloseElement();
	}

	/// <summary>
	/// Wires OrderEditPanel to this page through parameters only. OrderId is null for a new order
	/// or a queued create, and _start supplies the data to begin with.
	/// </summary>
	private void BuildEditor(RenderTreeBuilder builder)
	{
		builder.OpenComponent<OrderEditPanel>(2);
		builder.AddComponentParameter(3, "Editing", Editing);
		builder.AddComponentParameter(4, "OrderId", _editId);
		builder.AddComponentParameter(5, "OrganizationalUnitId", StoreUnit);
		builder.AddComponentParameter(6, "Start", _start);
		// SaveAsync stores _savedChange, which SavedAsync later reads to report the outcome of
		// that same save.
		builder.AddComponentParameter(7, "Save", new Func<OrderEdit, Task>(SaveAsync));
		builder.AddComponentParameter(8, "CustomerSearch",
			new Func<string, IReadOnlyList<CustomerInfo>>(Products.SearchCustomers));
		builder.AddComponentParameter(9, "ProductSearch",
			new Func<string, IReadOnlyList<ProductHit>>(Products.SearchHits));
		builder.AddComponentParameter(10, "ProductName", new Func<int, string>(Products.ProductName));
		// Applied to new orders, so a new order is assigned to the signed-in user when it has a
		// task type.
		builder.AddComponentParameter(11, "NewOrderDefaults", new Action<OrderEdit>(AssignToMe));
		builder.AddComponentParameter(12, "OnSaved", EventCallback.Factory.Create<OrderEdit>(this, SavedAsync));
		// Only closes the editor. _order is untouched, so the view falls back to the list or the
		// order that was open.
		builder.AddComponentParameter(13, "OnClosed", EventCallback.Factory.Create(this, () => { _editing = false; }));
		builder.CloseComponent();
	}

	private void BuildList(RenderTreeBuilder builder)
	{
		builder.OpenElement(14, "div");
		builder.AddAttribute(15, "class", "mobile-toolbar");
		builder.OpenElement(16, "h2");
		builder.AddContent(17, T["Mine salgsordrer"]);
		builder.OpenComponent<HelpLink>(18);
		builder.AddComponentParameter(19, "Tag", "ScreenSalesOrderList");
		builder.CloseComponent();
		builder.CloseElement();
		builder.AddMarkupContent(20, "\n\t\t\t");
		builder.OpenElement(21, "button");
		builder.AddAttribute(22, "class", "pos-secondary mobile-icon-button");
		builder.AddAttribute(23, "title", T["Opdatér"]);
		builder.AddAttribute(24, "data-hotkey", "F5");
		// Refresh needs a connection and is blocked while a load is running.
		builder.AddAttribute(25, "disabled", !Session.IsOnline || _busy);
		// Passes true so the service fetches fresh data instead of returning what it already
		// holds.
		builder.AddAttribute(26, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => LoadAsync(true)));
		builder.OpenComponent<Icon>(27);
		builder.AddComponentParameter(28, "Name", "refresh");
		builder.AddComponentParameter(29, "Size", 20);
		builder.CloseComponent();
		builder.CloseElement();
		builder.CloseElement();

		builder.OpenElement(30, "button");
		builder.AddAttribute(31, "class", "pos-primary mobile-fab");
		builder.AddAttribute(32, "disabled", _busy);
		builder.AddAttribute(33, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, New));
		builder.OpenComponent<Icon>(34);
		builder.AddComponentParameter(35, "Name", "plus");
		builder.AddComponentParameter(36, "Size", 22);
		builder.CloseComponent();
		builder.AddContent(37, T["Ny ordre"]);
		builder.CloseElement();

		// Offline, the list is the last fetched copy, so its fetch time is shown.
		if (!Session.IsOnline && _fetchedAt is { } fetchedAt)
		{
			builder.OpenElement(38, "p");
			builder.AddAttribute(39, "class", "mobile-offline-note");
			builder.AddContent(40, T.Format(
				"Offline — viser dine ordrer som de var {0:dd-MM HH:mm}. Ændringer gemmes og sendes, når der er forbindelse.",
				fetchedAt));
			builder.CloseElement();
		}
		if (_loadError is not null)
		{
			builder.OpenElement(41, "p");
			builder.AddAttribute(42, "class", "pos-error");
			builder.AddContent(43, _loadError);
			builder.CloseElement();
		}
		if (_message is not null)
		{
			builder.OpenElement(44, "p");
			builder.AddAttribute(45, "class", _messageIsError ? "pos-error" : "pos-hint");
			builder.AddContent(46, _message);
			builder.CloseElement();
		}

		// Creates that have not reached Misavia have no order id yet, so they are listed from the
		// journal apart from the fetched orders. Any state other than Pending is shown as
		// rejected.
		foreach (var (entry, created) in Orders.PendingCreates())
		{
			// A create in any state other than Pending gets the warning style. Clicking the card
			// reopens the editor on that create's data, keyed by its local id.
			builder.OpenElement(47, "button");
			builder.AddAttribute(48, "class", "mobile-card mobile-card-pending "
				+ (entry.State == JournalState.Pending ? "" : "mobile-card-warn"));
			builder.AddAttribute(49, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => EditCreated(created)));
			builder.OpenElement(50, "div");
			builder.AddAttribute(51, "class", "mobile-card-head");
			builder.OpenElement(52, "strong");
			builder.AddContent(53, T.Format("Ny ordre {0}", created.Order.Subject));
			builder.CloseElement();
			builder.AddMarkupContent(54, "\n\t\t\t\t\t");
			builder.OpenElement(55, "span");
			builder.AddAttribute(56, "class", "pos-tag");
			builder.AddContent(57, entry.State == JournalState.Pending ? T["Venter"] : T["Afvist"]);
			builder.CloseElement();
			builder.CloseElement();
			builder.AddMarkupContent(58, "\n\t\t\t\t");
			builder.OpenElement(59, "small");
			builder.AddContent(60, created.Order.CustomerName);
			builder.AddMarkupContent(61, " · ");
			// Shows the entry's own message, for example a rejection reason, and falls back to a
			// fixed note while there is none.
			builder.AddContent(62, entry.Message ?? T["oprettes i Misavia, når der er forbindelse"]);
			builder.CloseElement();
			builder.CloseElement();
		}

		// The empty text appears only when there are no fetched orders and no queued creates.
		// PendingCreates is called again here rather than reusing the loop above.
		if (_orders.Count == 0 && Orders.PendingCreates().Count == 0)
		{
			builder.OpenElement(63, "p");
			builder.AddAttribute(64, "class", "pos-empty");
			builder.AddContent(65, _busy ? T["Henter ordrer …"] : T["Ingen åbne ordrer er tildelt dig."]);
			builder.CloseElement();
		}

		foreach (var item in _orders)
		{
			// Counts the open journal entries per order. Any count above zero styles the card as
			// pending and shows the count, with a separate singular text for exactly one.
			var waiting = Orders.OpenChanges(item.Id).Count;
			builder.OpenElement(66, "button");
			builder.AddAttribute(67, "class", "mobile-card mobile-order-card " + (waiting > 0 ? "mobile-card-pending" : ""));
			// Each iteration captures its own item, so every card opens its own order.
			builder.AddAttribute(68, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Open(item)));
			builder.OpenElement(69, "div");
			builder.AddAttribute(70, "class", "mobile-card-head");
			builder.OpenElement(71, "span");
			builder.AddAttribute(72, "class", "mobile-order-number");
			builder.AddContent(73, "#");
			builder.AddContent(74, item.Identifier);
			builder.CloseElement();
			builder.AddMarkupContent(75, "\n\t\t\t\t\t");
			builder.OpenComponent<StatusChip>(76);
			builder.AddComponentParameter(77, "Text", SalesOrderService.StateName(item.State));
			builder.AddComponentParameter(78, "Tone", item.State.Tone());
			builder.AddComponentParameter(79, "IconName", item.State.Icon());
			builder.CloseComponent();
			builder.CloseElement();
			builder.AddMarkupContent(80, "\n\t\t\t\t");
			builder.OpenElement(81, "strong");
			builder.AddAttribute(82, "class", "mobile-order-customer");
			builder.AddContent(83, item.CustomerName ?? T["Ingen kunde"]);
			builder.CloseElement();
			// A pending edit's subject takes precedence, so the list already shows an edit that
			// has not been sent.
			var subject = Orders.PendingEdit(item.Id)?.Change.Edited.Subject ?? item.Subject;
			if (!string.IsNullOrEmpty(subject))
			{
				builder.OpenElement(84, "span");
				builder.AddContent(85, subject);
				builder.CloseElement();
			}
			builder.OpenElement(86, "div");
			builder.AddAttribute(87, "class", "mobile-meta");
			if (item.TaskStart is { } start)
			{
				builder.OpenElement(88, "span");
				builder.OpenComponent<Icon>(89);
				builder.AddComponentParameter(90, "Name", "calendar");
				builder.AddComponentParameter(91, "Size", 15);
				builder.CloseComponent();
				builder.AddContent(92, start.ToString("dd-MM HH:mm"));
				builder.CloseElement();
			}
			var phone = item.Phone;
			if (!string.IsNullOrEmpty(phone))
			{
				builder.OpenElement(93, "span");
				builder.OpenComponent<Icon>(94);
				builder.AddComponentParameter(95, "Name", "phone");
				builder.AddComponentParameter(96, "Size", 15);
				builder.CloseComponent();
				builder.AddContent(97, phone);
				builder.CloseElement();
			}
			if (waiting > 0)
			{
				builder.OpenElement(98, "span");
				builder.AddAttribute(99, "class", "mobile-waiting");
				builder.OpenComponent<Icon>(100);
				builder.AddComponentParameter(101, "Name", "clock");
				builder.AddComponentParameter(102, "Size", 15);
				builder.CloseComponent();
				builder.AddContent(103, waiting == 1 ? T["1 ændring venter"] : T.Format("{0} ændringer venter", waiting));
				builder.CloseElement();
			}
			builder.CloseElement();
			builder.CloseElement();
		}
	}

	/// <summary>
	/// When the order has a pending edit, header fields and lines come from the edited copy,
	/// falling back to the fetched order per field. Without a pending edit, the fetched lines are
	/// shown with pending quantity changes and add-item entries laid over them.
	/// </summary>
	private void BuildOrder(RenderTreeBuilder builder, OrderView order)
	{
		var edited = Orders.PendingEdit(order.Id)?.Change.Edited;

		builder.OpenElement(104, "div");
		builder.AddAttribute(105, "class", "mobile-toolbar");
		builder.OpenElement(106, "h2");
		builder.AddContent(107, order.Identifier);
		builder.AddContent(108, " ");
		builder.AddContent(109, edited?.Subject ?? order.Subject);
		builder.CloseElement();
		builder.AddMarkupContent(110, "\n\t\t\t");
		builder.OpenElement(111, "button");
		builder.AddAttribute(112, "class", "pos-secondary");
		builder.AddAttribute(113, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Close));
		builder.OpenComponent<Icon>(114);
		builder.AddComponentParameter(115, "Name", "chevron-left");
		builder.CloseComponent();
		builder.AddContent(116, T["Alle ordrer"]);
		builder.CloseElement();
		builder.AddMarkupContent(117, "\n\t\t\t");
		builder.OpenElement(118, "button");
		builder.AddAttribute(119, "class", "pos-secondary");
		// Editing the whole order needs an open order, and is also disabled while the service
		// reports the order as blocked.
		builder.AddAttribute(120, "disabled", !CanChangeLines || Orders.IsBlocked(order.Id));
		builder.AddAttribute(121, "title", T["Hele ordren: kunde, felter, tildelt, forkoder"]);
		builder.AddAttribute(122, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => EditExisting(order.Id)));
		builder.OpenComponent<Icon>(123);
		builder.AddComponentParameter(124, "Name", "edit");
		builder.CloseComponent();
		builder.AddContent(125, T["Ret ordre"]);
		builder.CloseElement();
		// The work-done button exists only for orders in progress. WorkDonePending only controls
		// whether it is enabled.
		if (order.State == SalesOrderState.InProgress)
		{
			builder.OpenElement(126, "button");
			builder.AddAttribute(127, "class", "pos-primary");
			builder.AddAttribute(128, "disabled", WorkDonePending);
			builder.AddAttribute(129, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, WorkDoneAsync));
			builder.OpenComponent<Icon>(130);
			builder.AddComponentParameter(131, "Name", "check-circle");
			builder.CloseComponent();
			builder.AddContent(132, T["Arbejde udført"]);
			builder.CloseElement();
		}
		builder.CloseElement();
		builder.AddMarkupContent(133, "\n\t\t");

		builder.OpenElement(134, "div");
		builder.AddAttribute(135, "class", "mobile-card");
		builder.OpenElement(136, "div");
		builder.AddAttribute(137, "class", "mobile-meta");
		builder.OpenComponent<StatusChip>(138);
		builder.AddComponentParameter(139, "Text", SalesOrderService.StateName(order.State));
		builder.AddComponentParameter(140, "Tone", order.State.Tone());
		builder.AddComponentParameter(141, "IconName", order.State.Icon());
		builder.CloseComponent();
		if ((edited?.TaskStart ?? order.TaskStart) is { } start)
		{
			builder.OpenElement(142, "span");
			builder.OpenComponent<Icon>(143);
			builder.AddComponentParameter(144, "Name", "calendar");
			builder.AddComponentParameter(145, "Size", 15);
			builder.CloseComponent();
			builder.AddContent(146, start.ToString("dd-MM HH:mm"));
			// The end is shown as a time only, so a start of 08:00 with an end of 10:30 reads as
			// the start's day and month with 08:00, followed by a dash and 10:30.
			builder.AddContent(147, (edited?.TaskEnd ?? order.TaskEnd) is { } end ? $" – {end:HH:mm}" : "");
			builder.CloseElement();
		}
		if (edited is not null)
		{
			builder.OpenElement(148, "span");
			builder.AddAttribute(149, "class", "pos-tag");
			builder.AddContent(150, T["Rettelser venter på Misavia"]);
			builder.CloseElement();
		}
		builder.CloseElement();
		var customer = edited?.CustomerName ?? order.CustomerName;
		if (customer is not null)
		{
			builder.OpenElement(151, "strong");
			builder.AddAttribute(152, "class", "mobile-order-customer");
			builder.AddContent(153, customer);
			builder.CloseElement();
		}
		builder.OpenElement(154, "small");
		// Phone comes from the edit when present, while the address always comes from the fetched
		// order. Blank parts are dropped, so with an empty phone only the address is shown, with
		// no separator.
		builder.AddContent(155, string.Join(" · ",
			new[] { edited?.Phone ?? order.Phone, order.Address }.Where(it => !string.IsNullOrWhiteSpace(it))));
		builder.CloseElement();
		var description = edited?.TaskDescription ?? order.TaskDescription;
		if (!string.IsNullOrEmpty(description))
		{
			builder.OpenComponent<HtmlEditor>(156);
			builder.AddComponentParameter(157, "Value", description);
			builder.AddComponentParameter(158, "Bare", true);
			builder.CloseComponent();
		}
		var note = edited?.InternalNote ?? order.InternalNote;
		if (!string.IsNullOrEmpty(note))
		{
			builder.OpenElement(159, "small");
			builder.AddContent(160, T["Intern note"]);
			builder.AddContent(161, ":");
			builder.CloseElement();
			builder.AddMarkupContent(162, "\n\t\t\t\t");
			builder.OpenComponent<HtmlEditor>(163);
			builder.AddComponentParameter(164, "Value", note);
			builder.AddComponentParameter(165, "Bare", true);
			builder.CloseComponent();
		}
		builder.CloseElement();

		builder.OpenElement(166, "h3");
		builder.AddContent(167, T["Linjer"]);
		builder.CloseElement();
		builder.AddMarkupContent(168, "\n\t\t");
		builder.OpenElement(169, "div");
		builder.AddAttribute(170, "class", "mobile-lines");
		if (edited is not null)
		{
			foreach (var (line, index) in edited.Lines.Select((it, i) => (it, i)))
			{
				// Lines are matched by id. A line missing from the fetched order, or one whose
				// quantity differs, is marked as waiting. For example, fetched quantity 2 and
				// edited quantity 3 gives changed.
				var original = order.Lines.FirstOrDefault(it => it.Id == line.Id);
				var changed = original is null || original.Quantity != line.Quantity;
				// Uses the edit's price first, then the fetched line's price. With neither, a
				// fallback text is shown and the total cell stays empty.
				var price = line.Price ?? original?.Price;
				builder.OpenElement(171, "div");
				builder.AddAttribute(172, "class", "mobile-line " + (changed ? "mobile-line-pending" : ""));
				builder.OpenElement(173, "span");
				builder.AddContent(174, line.Name);
				builder.OpenElement(175, "small");
				builder.AddContent(176, price is { } unit ? T.Format("{0:N2} pr. stk.", unit) : T["Saperas pris"]);
				builder.AddContent(177, changed ? T[" · venter på at komme i Misavia"] : "");
				builder.CloseElement();
				builder.CloseElement();
				// Quantity steps in the edit address lines by their position in edited.Lines, not
				// by line id.
				if (CanChangeLines && !line.IsLocked)
				{
					builder.OpenElement(178, "div");
					builder.AddAttribute(179, "class", "mobile-qty");
					builder.OpenElement(180, "button");
					builder.AddAttribute(181, "onclick",
						EventCallback.Factory.Create<MouseEventArgs>(this, () => StepEditQuantityAsync(index, -1)));
					// Minus is disabled at zero, so a step below zero is not offered from this
					// button.
					builder.AddAttribute(182, "disabled", line.Quantity <= 0);
					builder.AddMarkupContent(183, "−");
					builder.CloseElement();
					builder.AddMarkupContent(184, "\n\t\t\t\t\t\t\t\t");
					builder.OpenElement(185, "span");
					builder.AddContent(186, line.Quantity.ToString("0.##"));
					builder.CloseElement();
					builder.AddMarkupContent(187, "\n\t\t\t\t\t\t\t\t");
					builder.OpenElement(188, "button");
					builder.AddAttribute(189, "onclick",
						EventCallback.Factory.Create<MouseEventArgs>(this, () => StepEditQuantityAsync(index, 1)));
					builder.AddContent(190, "+");
					builder.CloseElement();
					builder.CloseElement();
				}
				else
				{
					builder.OpenElement(191, "span");
					builder.AddContent(192, line.Quantity.ToString("0.##"));
					builder.CloseElement();
				}
				builder.OpenElement(193, "strong");
				// The total is unit price times quantity with two decimals, for example 49.50 × 2
				// gives 99.00.
				builder.AddContent(194, price is { } total ? (total * line.Quantity).ToString("N2") : "");
				builder.CloseElement();
				builder.CloseElement();
			}
			if (edited.Lines.Count == 0)
			{
				builder.OpenElement(195, "p");
				builder.AddAttribute(196, "class", "pos-empty");
				builder.AddContent(197, T["Ingen linjer endnu."]);
				builder.CloseElement();
			}
		}
		else
		{
			foreach (var line in order.Lines)
			{
				// The newest recorded quantity change for the line overrides the fetched quantity
				// on screen and marks the line as waiting.
				var pendingQuantity = PendingQuantity(line);
				var current = pendingQuantity ?? line.Quantity;
				builder.OpenElement(198, "div");
				builder.AddAttribute(199, "class", "mobile-line " + (pendingQuantity.HasValue ? "mobile-line-pending" : ""));
				builder.OpenElement(200, "span");
				builder.AddContent(201, line.Name);
				builder.OpenElement(202, "small");
				builder.AddContent(203, T.Format("{0:N2} pr. stk.", line.Price));
				builder.AddContent(204, line.IsLocked ? T[" · faktureret/afsendt"] : "");
				builder.CloseElement();
				builder.CloseElement();
				if (CanChangeLines && !line.IsLocked)
				{
					builder.OpenElement(205, "div");
					builder.AddAttribute(206, "class", "mobile-qty");
					builder.OpenElement(207, "button");
					builder.AddAttribute(208, "onclick",
						EventCallback.Factory.Create<MouseEventArgs>(this, () => ChangeQuantityAsync(line, current - 1)));
					builder.AddAttribute(209, "disabled", current <= 0);
					builder.AddMarkupContent(210, "−");
					builder.CloseElement();
					builder.AddMarkupContent(211, "\n\t\t\t\t\t\t\t\t");
					builder.OpenElement(212, "span");
					builder.AddContent(213, current.ToString("0.##"));
					builder.CloseElement();
					builder.AddMarkupContent(214, "\n\t\t\t\t\t\t\t\t");
					builder.OpenElement(215, "button");
					builder.AddAttribute(216, "onclick",
						EventCallback.Factory.Create<MouseEventArgs>(this, () => ChangeQuantityAsync(line, current + 1)));
					builder.AddContent(217, "+");
					builder.CloseElement();
					builder.CloseElement();
				}
				else
				{
					builder.OpenElement(218, "span");
					// Locked lines, or lines of an order that is not open, show the fetched
					// quantity and not a pending one.
					builder.AddContent(219, line.Quantity.ToString("0.##"));
					builder.CloseElement();
				}
				builder.OpenElement(220, "strong");
				// The amount is the fetched line amount and is not recomputed for a pending
				// quantity.
				builder.AddContent(221, line.Amount.ToString("N2"));
				builder.CloseElement();
				builder.CloseElement();
			}
			// Products queued with an add-item change have no order line yet, so they are drawn
			// from the journal after the fetched lines.
			foreach (var change in _changes)
			{
				if (change.Kind != "salesorder.additem")
					continue;
				var added = SalesOrderService.Read<AddItemChange>(change.Payload);
				builder.OpenElement(222, "div");
				builder.AddAttribute(223, "class", "mobile-line mobile-line-pending");
				builder.OpenElement(224, "span");
				builder.AddContent(225, added.Name);
				builder.OpenElement(226, "small");
				builder.AddContent(227, ChangeState(change));
				builder.CloseElement();
				builder.CloseElement();
				builder.AddMarkupContent(228, "\n\t\t\t\t\t\t\t");
				builder.OpenElement(229, "span");
				builder.AddContent(230, added.Quantity.ToString("0.##"));
				builder.CloseElement();
				builder.AddMarkupContent(231, "\n\t\t\t\t\t\t\t");
				builder.OpenElement(232, "span");
				// The total uses the price stored with the change and stays empty when there is
				// none.
				builder.AddContent(233, added.ShownPrice is { } shown ? (shown * added.Quantity).ToString("N2") : "");
				builder.CloseElement();
				builder.CloseElement();
			}
			// Any open change, of any kind, hides the no-lines text, even one that adds no line.
			if (order.Lines.Count == 0 && _changes.Count == 0)
			{
				builder.OpenElement(234, "p");
				builder.AddAttribute(235, "class", "pos-empty");
				builder.AddContent(236, T["Ingen linjer endnu."]);
				builder.CloseElement();
			}
		}
		builder.CloseElement();

		// Products can be added only while the order is open; otherwise a hint names the current
		// state.
		if (CanChangeLines)
		{
			builder.OpenElement(237, "h3");
			builder.AddContent(238, T["Tilføj stumper"]);
			builder.CloseElement();
			builder.AddMarkupContent(239, "\n\t\t\t");
			builder.OpenElement(240, "form");
			builder.AddAttribute(241, "class", "mobile-scan");
			// Submitting the form, by the button or the Enter key, runs SearchAsync on _input.
			builder.AddAttribute(242, "onsubmit", EventCallback.Factory.Create<EventArgs>(this, SearchAsync));
			builder.OpenElement(243, "input");
			builder.AddAttribute(244, "class", "pos-field pos-search-input");
			builder.AddAttribute(245, "data-hotkey", "Alt+S");
			builder.AddAttribute(246, "data-scan", "field");
			builder.AddAttribute(247, "placeholder", T["Søg produkt eller scan stregkode"]);
			builder.AddAttribute(248, "value", BindConverter.FormatValue(_input));
			// Two-way binding: the field shows _input and writes back on change, and the scanner
			// path sets _input directly.
			builder.AddAttribute(249, "onchange", EventCallback.Factory.CreateBinder(this, value => _input = value, _input));
			builder.SetUpdatesAttributeName("value");
			builder.CloseElement();
			builder.AddMarkupContent(250, "\n\t\t\t\t");
			builder.OpenElement(251, "button");
			builder.AddAttribute(252, "class", "pos-primary mobile-icon-button");
			builder.AddAttribute(253, "type", "submit");
			builder.AddAttribute(254, "title", T["Søg"]);
			builder.OpenComponent<Icon>(255);
			builder.AddComponentParameter(256, "Name", "search");
			builder.AddComponentParameter(257, "Size", 22);
			builder.CloseComponent();
			builder.CloseElement();
			builder.CloseElement();
			if (_message is not null)
			{
				builder.OpenElement(258, "p");
				builder.AddAttribute(259, "class", _messageIsError ? "pos-error" : "pos-hint");
				builder.AddContent(260, _message);
				builder.CloseElement();
			}
			if (_search.Count > 0)
			{
				builder.OpenElement(261, "div");
				builder.AddAttribute(262, "class", "mobile-lines");
				foreach (var product in _search)
				{
					builder.OpenElement(263, "div");
					builder.AddAttribute(264, "class", "mobile-line");
					builder.OpenElement(265, "span");
					builder.AddContent(266, product.Name);
					builder.OpenElement(267, "small");
					builder.AddContent(268, product.Identifier);
					builder.AddContent(269, product.Price is { } price ? $" · {price:N2}" : "");
					builder.CloseElement();
					builder.CloseElement();
					builder.AddMarkupContent(270, "\n\t\t\t\t\t\t\t<span></span>\n\t\t\t\t\t\t\t");
					builder.OpenElement(271, "button");
					builder.AddAttribute(272, "class", "pos-primary");
					// Adds one unit of the chosen hit through the same path a barcode match uses.
					builder.AddAttribute(273, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddAsync(product)));
					builder.AddContent(274, T["Tilføj"]);
					builder.CloseElement();
					builder.CloseElement();
				}
				builder.CloseElement();
			}
		}
		else
		{
			builder.OpenElement(275, "p");
			builder.AddAttribute(276, "class", "pos-hint");
			builder.AddContent(277, T.Format("Ordren kan ikke ændres med status \"{0}\".", SalesOrderService.StateName(order.State)));
			builder.CloseElement();
		}

		// Changes that came back changed or rejected stay visible as warnings with their message
		// until they are handled elsewhere.
		foreach (var stopped in _changes.Where(it => it.State is JournalState.Changed or JournalState.Rejected))
		{
			builder.OpenElement(278, "div");
			builder.AddAttribute(279, "class", "mobile-card mobile-card-warn");
			builder.OpenElement(280, "strong");
			builder.AddContent(281, stopped.Description);
			builder.CloseElement();
			builder.AddMarkupContent(282, "\n\t\t\t\t");
			builder.OpenElement(283, "p");
			builder.AddAttribute(284, "class", "pos-error");
			builder.AddContent(285, stopped.Message);
			builder.CloseElement();
			builder.AddMarkupContent(286, "\n\t\t\t\t");
			builder.OpenElement(287, "small");
			builder.AddContent(288, T["Håndtér ændringen under \"Ændringer\"."]);
			builder.CloseElement();
			builder.CloseElement();
		}
	}

	/// <summary>
	/// Subscribes before the first load. DisposeAsync removes this handler again.
	/// </summary>
	protected override async Task OnInitializedAsync()
	{
		Journal.Changed += OnJournalChanged;
		// Fetches fresh only when online; offline, the service's held data is shown.
		await LoadAsync(Session.IsOnline);
	}

	/// <summary>
	/// The event may arrive outside the renderer, so the work is marshalled with InvokeAsync. It is
	/// skipped while the editor is open so a sync does not rebuild the page under the user.
	/// </summary>
	private void OnJournalChanged() =>
		InvokeAsync(async () =>
		{
			if (_editing)
				return;
			// A sync resolved one of our changes: reload that same order.
			await LoadAsync(false);
			if (_order is { } current)
			{
				// Keeps the current view when the service no longer has the order, instead of
				// dropping back to the list.
				_order = Orders.Get(current.Id) ?? current;
				_changes = Orders.OpenChanges(current.Id);
			}
			StateHasChanged();
		});

	/// <summary>
	/// Runs once. It creates the callback reference, imports the module, then registers the
	/// listener.
	/// </summary>
	protected override async Task OnAfterRenderAsync(bool firstRender)
	{
		if (!firstRender)
			return;
		_self = DotNetObjectReference.Create(this);
		_scanner = await Js.InvokeAsync<IJSObjectReference>(
			"import", "./_content/Qualara.PointOfSale.OfflinePos.Shared/scanner.js");
		// If the page was disposed during the import await, it stops before listen is called.
		if (_disposed)
			return;
		_listener = await _scanner.InvokeAsync<IJSObjectReference>("listen", _self);
	}

	public async ValueTask DisposeAsync()
	{
		// Set before any await so an OnAfterRenderAsync that is still importing sees it.
		_disposed = true;
		try
		{
			if (_listener is not null)
				await _listener.InvokeVoidAsync("dispose");
			if (_scanner is not null)
				await _scanner.DisposeAsync();
		}
		catch (Exception e) when (e is JSDisconnectedException or TaskCanceledException)
		{
			// Page is going away.
		}
		// The reference and the event handler are released after the JavaScript cleanup has run or
		// been skipped.
		_self?.Dispose();
		Journal.Changed -= OnJournalChanged;
	}

	/// <summary>
	/// Called from scanner.js. Since this is not a UI event, the method calls StateHasChanged
	/// itself. Scans are ignored with no order shown, with a closed order, or while the editor is
	/// open.
	/// </summary>
	[JSInvokable]
	public async Task OnScanned(string code)
	{
		// Lines can only be added to an open order while the editor is closed.
		if (_order is null || !CanChangeLines || _editing)
			return;
		// Reuses the typed-search path, so a matching barcode adds the product and any other code
		// runs a text search.
		_input = code;
		await SearchAsync();
		StateHasChanged();
	}

	/// <summary>
	/// refresh asks the service to fetch from Misavia. With false, it uses what the service
	/// already holds. Errors are turned into _loadError by the loader rather than thrown, and _busy
	/// is always cleared.
	/// </summary>
	private async Task LoadAsync(bool refresh)
	{
		// Both the orders and the fetch time are assigned only if MineAsync returns; if it throws,
		// the previous values stay.
		_busy = true;
		try
		{
			_loadError = await Loader.RunAsync(async () =>
				(_orders, _fetchedAt) = await Orders.MineAsync(refresh));
		}
		finally
		{
			_busy = false;
		}
	}

	/// <summary>
	/// Clears ids and the start delegate so the panel begins blank, with NewOrderDefaults filling
	/// in the assignee.
	/// </summary>
	private void New()
	{
		_editing = true;
		_editId = null;
		_editLocalId = null;
		_start = null;
		_message = null;
	}

	/// <summary>
	/// The editor loads the order's current edit from the service, and saving it queues an edit of
	/// that order id.
	/// </summary>
	private void EditExisting(int orderId)
	{
		_editing = true;
		_editId = orderId;
		_editLocalId = null;
		_start = () => Orders.EditStartAsync(orderId);
		_message = null;
	}

	/// <summary>
	/// The editor starts from the queued create's data. _editLocalId makes a save update that
	/// create rather than queue a new one.
	/// </summary>
	private void EditCreated(CreateOrderChange created)
	{
		_editing = true;
		_editId = null;
		_editLocalId = created.LocalId;
		_start = () => Task.FromResult(created.Order.Copy());
		_message = null;
	}

	/// <summary>
	/// Only assigns when someone is signed in and the order already has a task type; otherwise the
	/// order is left unassigned.
	/// </summary>
	private void AssignToMe(OrderEdit order)
	{
		if (Session.Login is not { } login || order.TaskTypeId is null)
			return;
		order.AssigneeUserId = login.UserId;
		order.AssigneeName = login.UserName;
	}

	/// <summary>
	/// An order with an id queues an edit. Without an id, it queues or updates a create under the
	/// order's own unit, or StoreUnit when that is null. The create's journal entry is then found
	/// by local id, so SavedAsync can check it.
	/// </summary>
	private async Task SaveAsync(OrderEdit order)
	{
		if (order.Id is not null)
			_savedChange = Orders.SaveEdit(order);
		else
		{
			_editLocalId = Orders.SaveCreate(order, order.OrganizationalUnitId ?? StoreUnit, _editLocalId);
			_savedChange = Orders.PendingCreates().FirstOrDefault(it => it.Change.LocalId == _editLocalId)
				?.Entry.Id;
		}
		if (Session.IsOnline)
			await Runner.RunAsync();
	}

	private async Task SavedAsync(OrderEdit saved)
	{
		_editing = false;
		// Resolves the saved order's id: an edit has one already, while a create gets one only
		// once the service can map its local id; while unsent this stays null.
		var orderId = saved.Id ?? (_editLocalId is { } local ? Orders.CreatedOrderId(local) : null);
		// Reloads from the service's held data, not remotely; the runner in SaveAsync has already
		// sent what it could.
		await LoadAsync(false);
		// An error is recorded on the change itself.
		var stopped = _savedChange is { } changeId && Journal.Find(changeId) is { State: JournalState.Changed or JournalState.Rejected } failed
			? failed : null;
		var outcome = stopped is null ? null : T.Format("Ordren blev ikke gemt i Misavia: {0}", stopped.Message);
		// The saved order is opened only when it is in the list; its message is the failure text
		// or nothing.
		if (orderId is { } id && _orders.FirstOrDefault(it => it.Id == id) is { } saved_)
		{
			Open(saved_);
			_message = outcome;
			_messageIsError = outcome is not null;
		}
		else
		{
			// Not visible here: unassigned, or only saved on the device so far.
			_order = null;
			_messageIsError = outcome is not null;
			// Without a visible order, the list shows the failure, or explains why the order is
			// missing. A known id means saved remotely but assigned to someone else; no id means
			// still only on the device.
			_message = outcome
				?? (orderId is not null
				? T["Ordren er gemt i Misavia; den er ikke tildelt dig og vises derfor ikke her."]
				: T["Ordren er gemt på enheden og oprettes i Misavia, når der er forbindelse."]);
		}
	}

	/// <summary>
	/// Opening resets the search hits and message so nothing from the previous order remains.
	/// </summary>
	private void Open(OrderView order)
	{
		_order = order;
		_changes = Orders.OpenChanges(order.Id);
		_search = Array.Empty<MobileProduct>();
		_message = null;
	}

	private async Task CloseAsync() => await LoadAsync(false);

	/// <summary>
	/// _order is cleared at once so the list shows immediately. The reload then runs through
	/// InvokeAsync and renders again when done.
	/// </summary>
	private void Close()
	{
		_order = null;
		InvokeAsync(async () =>
		{
			await CloseAsync();
			StateHasChanged();
		});
	}

	/// <summary>
	/// Input is trimmed, and the old message is cleared before any early return, so an empty search
	/// also removes a stale message.
	/// </summary>
	private async Task SearchAsync()
	{
		var text = _input.Trim();
		_messageIsError = false;
		_message = null;
		if (text.Length == 0)
			return;

		// A complete barcode adds straight away; other text is searched.
		if (await Products.FindByBarcodeAsync(text) is { } byCode)
		{
			// After a barcode hit, the field and hits are cleared before adding, so the next scan
			// starts empty.
			_input = "";
			_search = Array.Empty<MobileProduct>();
			await AddAsync(byCode);
			return;
		}

		// The text search runs only when the barcode lookup found nothing.
		_search = Products.Search(text);
		if (_search.Count == 0)
		{
			// No hits gives one of two errors, depending on whether product data exists on the
			// device at all.
			_message = Products.HasCatalog
				? T.Format("Ingen produkter med \"{0}\"", text)
				: T["Søgning på navn kræver varedata på enheden"];
			_messageIsError = true;
		}
	}

	private async Task AddAsync(MobileProduct product)
	{
		if (_order is not { } order)
			return;
		// With a pending edit, the product goes into that edit with quantity 1 and the default
		// action code of the edited order type. If the type is not found, the code is null.
		if (Orders.PendingEdit(order.Id) is { } editing)
		{
			// Order with a pending edit: the line goes into that edit, with the
			// edited order type's default action code.
			var types = await Editing.TypesAsync();
			Orders.AddToEdit(
				order.Id, product, 1,
				types.FirstOrDefault(it => it.Id == editing.Change.Edited.TypeId)?.DefaultActionCodeId);
		}
		else
		{
			// Without a pending edit, one unit is queued as an add-item change on the fetched
			// order.
			Orders.AddItem(order, product, 1);
		}
		_search = Array.Empty<MobileProduct>();
		_input = "";
		// The confirmation says whether the line will go out now or once a connection returns.
		_message = Session.IsOnline
			? T.Format("{0} tilføjet", product.Name)
			: T.Format("{0} tilføjet — sendes når der er forbindelse", product.Name);
		// Re-reads the open changes and runs the runner when online, like every other line change.
		await AfterChangeAsync();
	}

	/// <summary>
	/// Sets a line's quantity.
	/// </summary>
	private async Task ChangeQuantityAsync(OrderLine line, decimal quantity)
	{
		// Negative quantities and calls with no open order are ignored.
		if (_order is not { } order || quantity < 0)
			return;
		// A newer value supersedes a quantity change that hasn't gone out yet.
		foreach (var pending in _changes.Where(it =>
					it.Kind == "salesorder.changequantity"
					&& it.State == JournalState.Pending
					&& SalesOrderService.Read<ChangeQuantityChange>(it.Payload).ItemId == line.Id))
			Journal.Mark(pending.Id, JournalState.Dropped, T["Erstattet af en nyere ændring"]);
		// The new value is compared with the fetched quantity, not the pending one. For example,
		// fetched 2, pending 3, and minus to 2 drops the pending change and records nothing, which
		// returns the line to 2.
		if (quantity != line.Quantity)
			Orders.ChangeQuantity(order, line, quantity);
		await AfterChangeAsync();
	}

	/// <summary>Steps the quantity of a line in the pending edit.</summary>
	private async Task StepEditQuantityAsync(int lineIndex, int step)
	{
		if (_order is not { } order)
			return;
		// The index refers to the pending edit's line list as rendered in BuildOrder.
		Orders.StepEditQuantity(order.Id, lineIndex, step);
		await AfterChangeAsync();
	}

	private async Task WorkDoneAsync()
	{
		if (_order is not { } order)
			return;
		// Queues the work-done change; WorkDonePending then disables the button until it leaves
		// Pending.
		Orders.WorkDone(order);
		await AfterChangeAsync();
	}

	/// <summary>
	/// The changes are refreshed and a render requested before the runner is awaited, so the
	/// waiting state can show during sending. Afterwards the order and changes are read again to
	/// pick up what the runner resolved.
	/// </summary>
	private async Task AfterChangeAsync()
	{
		if (_order is not { } order)
			return;
		_changes = Orders.OpenChanges(order.Id);
		StateHasChanged();
		if (Session.IsOnline)
			await Runner.RunAsync();
		// Falls back to the current order when the service no longer holds it.
		_order = Orders.Get(order.Id) ?? order;
		_changes = Orders.OpenChanges(order.Id);
	}

	/// <summary>The quantity of the newest quantity change for a line, if any.</summary>
	private decimal? PendingQuantity(OrderLine line)
	{
		// Takes the last matching entry in any state in _changes, not only Pending ones, and
		// decodes its payload a second time for the quantity.
		var change = _changes.LastOrDefault(it =>
			it.Kind == "salesorder.changequantity"
			&& SalesOrderService.Read<ChangeQuantityChange>(it.Payload).ItemId == line.Id);
		return change is null
			? null
			: SalesOrderService.Read<ChangeQuantityChange>(change.Payload).Quantity;
	}

	/// <summary>
	/// A failed change is described as the order having been changed in Misavia. States not listed
	/// give an empty text.
	/// </summary>
	private string ChangeState(JournalEntry change) => change.State switch
	{
		JournalState.Pending => T["venter på at komme i Misavia"],
		JournalState.Changed => T["ordren er ændret i Misavia"],
		JournalState.Rejected => T["afvist af Misavia"],
		_ => "",
	};
}
