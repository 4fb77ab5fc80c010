/*
 * Shows a tabbed panel for one sales order: its attachments, notes, tasks, worklogs, timers and a
 * set of lists fetched from services, such as SMS, mails, child orders, claims, shipments and
 * customer entries. When SalesOrderId changes, OnParametersSetAsync clears every cached list and
 * selection, then loads the attachments, the note count and the flags that decide which tab
 * buttons are marked or drawn. Most list tabs fetch their data the first time their button is
 * clicked and keep it until the order changes; the claims tab fetches again each time it is shown.
 * BuildRenderTree draws the body for the current _tab from that state. Attachment actions go
 * through RunAsync and claim actions through ClaimActionAsync, and OnAfterRenderAsync tells the
 * parent when the tab has changed.
 */
using System.Globalization;
using Qualara.PointOfSale.OfflinePos.App.Components.Grid;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>The files tied to a sales order: attachments you can add and open, and notes.</summary>
public class OrderFilesSection : ComponentBase
{
	/// <summary>
	/// The framework sets each injected service before OnInitialized runs; the null! initializers
	/// only silence the nullability warning for the time before injection.
	/// </summary>
	[Inject]
	private RegisterAccess Access { get; set; } = null!;

	[Inject]
	private Customers CustomerList { get; set; } = null!;

	[Inject]
	private ProductInstances Instances { get; set; } = null!;

	[Inject]
	private OrderClaims Claims { get; set; } = null!;

	[Inject]
	private SalesOrders Orders { get; set; } = null!;

	[Inject]
	private OnlineLists Lists { get; set; } = null!;

	[Inject]
	private EntityNotes Notes { get; set; } = null!;

	[Inject]
	private SalesOrderFiles Files { get; set; } = null!;

	[Inject]
	private UiErrors Errors { get; set; } = null!;

	[Inject]
	private Texts T { get; set; } = null!;

	/// <summary>
	/// When this value changes, OnParametersSetAsync drops every cached list and selection and
	/// loads the order again; re-rendering with the same id reuses what was already loaded.
	/// </summary>
	[Parameter]
	[EditorRequired]
	public int SalesOrderId { get; set; }

	/// <summary>
	/// Read into the note owner only when SalesOrderId changes, so changing the identifier alone
	/// leaves the notes owner as it was; it is also the caption of the appendices dialog.
	/// </summary>
	[Parameter]
	[EditorRequired]
	public string OrderIdentifier { get; set; } = "";

	/// <summary>
	/// Passed on unchanged to the tasks, worklog and timer tabs.
	/// </summary>
	[Parameter]
	public bool IsDiscarded { get; set; }

	/// <summary>
	/// When there is no customer, the entries and sales history tab buttons are not drawn, and
	/// ShowEntriesAsync returns without fetching anything.
	/// </summary>
	[Parameter]
	public int? CustomerId { get; set; }

	/// <summary>
	/// When there is no instance id, the service messages tab button is not drawn and
	/// ShowServiceMessagesAsync fetches nothing.
	/// </summary>
	[Parameter]
	public int? InstanceId { get; set; }

	/// <summary>
	/// Raised with a child order's id. When no handler is bound, the child order rows render as
	/// disabled buttons.
	/// </summary>
	[Parameter]
	public EventCallback<int> OnOpenOrder { get; set; }

	/// <summary>
	/// Raised with DocumentKind.PurchaseInvoices and the invoice id of a claim; the button that
	/// opens the invoice appears only when a handler is bound.
	/// </summary>
	[Parameter]
	public EventCallback<(DocumentKind Kind, int Id)> OnOpenDocument { get; set; }

	/// <summary>
	/// Invoked after each claim action that completes without throwing, and handed to the tasks tab
	/// as its own OnChanged callback.
	/// </summary>
	[Parameter]
	public EventCallback OnOrderChanged { get; set; }

	/// <summary>The tab to start on.</summary>
	[Parameter]
	public string? InitialTab { get; set; }

	/// <summary>The tab that is reported as the page is switched.</summary>
	[Parameter]
	public EventCallback<string> OnTabChanged { get; set; }

	/// <summary>A tab button is marked when there is something behind it.</summary>
	private static string Has(bool has) => has ? "pos-tab-has" : "";

	/// <summary>The number of items in a list in parentheses, or nothing when the list is empty.</summary>
	private static string Count<TItem>(IReadOnlyList<TItem>? items) =>
		items != null && items.Count > 0 ? $" ({items.Count})" : "";

	/// <summary>
	///	The tabs of the order files. Attachments, notes, tasks, worklog and timers open directly; files in the online database
	///	(SMS, mails, entries) are only fetched once opened.
	/// </summary>
	private enum Tab { Attachments, Notes, Tasks, Worklogs, Timers, Sms, Mails, Children, Claims, Entries, Surveys, Shipments, PaymentLinks, Subscriptions, Rentals, ServiceMessages, Stock }

	/// <summary>Filters and columns of the attachment list.</summary>
	private IReadOnlyList<GridColumn<OrderAttachment>> _attachmentColumns = Array.Empty<GridColumn<OrderAttachment>>();

	/// <summary>Filters and columns of the claim list.</summary>
	private IReadOnlyList<GridColumn<OrderClaimRow>> _claimColumns = Array.Empty<GridColumn<OrderClaimRow>>();

	/// <summary>
	/// Formats every number and date on the panel. With da-DK, "N2" turns 1234.5 into "1.234,50",
	/// and "0.##" turns 2.5 into "2,5" and 3 into "3", so quantities lose their trailing zeros.
	/// </summary>
	private static readonly CultureInfo Danish = CultureInfo.GetCultureInfo("da-DK");

	/// <summary>
	/// Chooses which body BuildRenderTree draws. It is set by the tab buttons and by InitialTab in
	/// OnInitialized, and it falls back to Attachments when a switch of order leaves a lazily
	/// filled tab.
	/// </summary>
	private Tab _tab = Tab.Attachments;

	/// <summary>The name of the tab that is shown, reported out again when the page is switched.</summary>
	private string? _reportedTab;

	/// <summary>
	/// The lists behind the lazy tabs. Null means not fetched yet and renders as the loading text.
	/// A failed fetch stores an empty list instead, so the tab stops showing the loading text and
	/// the error line explains the failure.
	/// </summary>
	private IReadOnlyList<CustomerEntry>? _entries;
	private IReadOnlyList<OrderClaimRow>? _claims;
	/// <summary>
	/// Id of the claim whose close is waiting for confirmation. CloseClaimAsync sets it on the
	/// first click for an unmatched claim and closes the claim on the second.
	/// </summary>
	private int? _closing;
	/// <summary>
	/// Id of the claim whose candidate invoice lines are listed under its detail view. Only one
	/// claim can show this area at a time.
	/// </summary>
	private int? _matching;
	/// <summary>
	/// Candidate lines keyed by claim id. They are fetched for all claims on the order in one call
	/// and stay null while that call runs, which shows the loading text in the match area.
	/// </summary>
	private IReadOnlyDictionary<int, IReadOnlyList<ClaimMatchCandidate>>? _candidates;
	private IReadOnlyList<ChildOrder>? _children;
	private IReadOnlyList<InstanceServiceMessage>? _serviceMessages;
	/// <summary>
	/// Set from SubscriptionsAndRentalsExistAsync. The subscription and rental tab buttons exist
	/// only while these flags are true, which is why those buttons always carry pos-tab-has.
	/// </summary>
	private bool _hasSubscriptions;
	private bool _hasRentals;
	private IReadOnlyList<OrderSubscriptionRow>? _subscriptions;
	private IReadOnlyList<OrderRentalRow>? _rentals;
	private IReadOnlyList<ShipmentRow>? _shipments;
	private IReadOnlyList<PaymentLinkRow>? _paymentLinks;
	private IReadOnlyList<CustomerSurveyRow>? _surveys;
	private IReadOnlyList<SentMailRow>? _mails;
	private IReadOnlyList<SmsRow>? _sms;
	/// <summary>
	/// The claim whose appendices dialog is open. The dialog is drawn after the section closes and
	/// is removed again by its OnClose callback.
	/// </summary>
	private OrderClaimRow? _claimAppendices;

	/// <summary>Whether all tabs are shown, not only those that fit in the row.</summary>
	private bool _allTabs;
	/// <summary>
	/// Null until the first fetch for the current order finishes. While it is null the attachments
	/// tab shows its loading text and the tab button is neither marked nor counted.
	/// </summary>
	private IReadOnlyList<OrderAttachment>? _attachments;
	/// <summary>
	/// Null before the notes are counted. A null int? compared with &gt; 0 gives false, so the
	/// notes tab stays unmarked until the load or NotesPanel reports a number.
	/// </summary>
	private int? _noteCount;
	/// <summary>
	/// Rebuilt for each order in OnParametersSetAsync before its first await, so the render that
	/// happens while the load is pending already sees the new owner.
	/// </summary>
	private NoteOwner _noteOwner = null!;
	/// <summary>
	/// The opened attachment together with a data URI that holds its whole content. The preview
	/// iframe and the download link read this URI.
	/// </summary>
	private (OrderAttachment Item, string Uri)? _shown;
	/// <summary>
	/// Id of the attachment whose delete confirmation buttons are shown in place of the delete
	/// icon.
	/// </summary>
	private int? _confirmDelete;
	/// <summary>
	/// True while RunAsync runs an attachment action. It disables the file input and the delete
	/// buttons until the action ends, whether or not it failed.
	/// </summary>
	private bool _busy;
	/// <summary>
	/// Message shown above the tab body. Failed fetches set it, and so does the text a claim action
	/// returns; RunAsync and ClaimActionAsync clear it before they start.
	/// </summary>
	private string? _error;

	/// <summary>Which order the gathered files belong to; the files are gathered again when the order is changed.</summary>
	private int? _loadedFor;
	/// <summary>
	/// Flags telling which tabs have data. They are null before the load and after a failed load,
	/// and in that case the tabs that depend on them are drawn unmarked.
	/// </summary>
	private OrderTabsWithData? _withData;

	/// <summary>
	/// Id of the claim row picked in the claims grid. Its detail view is drawn under the grid only
	/// while that id is still in the current list.
	/// </summary>
	private int? _chosenClaim;

	/// <summary>
	/// Draws the tab row first, then the error line, then one body chosen by _tab, and last the
	/// appendices dialog outside the section. Each call site has a fixed sequence number so the
	/// renderer can diff the output: rows drawn in loops reuse the same numbers on every pass, and
	/// gaps between the numbers are allowed.
	/// </summary>
	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "div");
		builder.AddAttribute(1, "class", "pos-card-section order-files");

		builder.OpenElement(2, "div");
		// The extra class is there only while _allTabs is true; the last button in the row flips
		// it.
		builder.AddAttribute(3, "class", "pos-tabs " + (_allTabs ? "order-files-all" : ""));
		// Added with no value, so it renders as a bare attribute on the tab row; the more button
		// carries data-tabs-more the same way.
		builder.AddAttribute(4, "data-fit-tabs");

		builder.OpenElement(5, "button");
		// Buttons whose body is a child component only assign _tab. The EventCallback re-renders
		// afterwards, so the body switches on the same click.
		builder.AddAttribute(6, "class", "pos-tab order-files-tasks-tab " + (_tab == Tab.Tasks ? "pos-tab-on" : "") + " " + Has(_withData?.Tasks ?? false));
		builder.AddAttribute(7, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _tab = Tab.Tasks));
		builder.AddContent(8, T["Opgaver"]);
		builder.CloseElement();

		builder.OpenElement(10, "button");
		builder.AddAttribute(11, "class", "pos-tab order-files-worklogs-tab " + (_tab == Tab.Worklogs ? "pos-tab-on" : "") + " " + Has(_withData?.Worklogs ?? false));
		builder.AddAttribute(12, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _tab = Tab.Worklogs));
		builder.AddContent(13, T["Arbejdslog"]);
		builder.CloseElement();

		builder.OpenElement(15, "button");
		// The timers tab has no data flag, so it is never marked.
		builder.AddAttribute(16, "class", "pos-tab order-files-timers-tab " + (_tab == Tab.Timers ? "pos-tab-on" : ""));
		builder.AddAttribute(17, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _tab = Tab.Timers));
		builder.AddContent(18, T["Tidsregistreringer"]);
		builder.CloseElement();

		builder.OpenElement(20, "button");
		// Marked and counted from the loaded list itself, so three attachments give "Vedhæftninger
		// (3)" with the marker class.
		builder.AddAttribute(21, "class", "pos-tab order-files-attachments-tab " + (_tab == Tab.Attachments ? "pos-tab-on" : "") + " " + Has(_attachments is { Count: > 0 }));
		builder.AddAttribute(22, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _tab = Tab.Attachments));
		builder.AddContent(23, T["Vedhæftninger"]);
		builder.AddContent(24, Count(_attachments));
		builder.CloseElement();

		builder.OpenElement(26, "button");
		// The count shown here is whichever number came last, either from the load or from
		// NotesPanel's OnCount.
		builder.AddAttribute(27, "class", "pos-tab order-files-notes-tab " + (_tab == Tab.Notes ? "pos-tab-on" : "") + " " + Has(_noteCount > 0));
		builder.AddAttribute(28, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _tab = Tab.Notes));
		builder.AddContent(29, T["Notater"]);
		builder.AddContent(30, _noteCount > 0 ? $" ({_noteCount})" : "");
		builder.CloseElement();

		builder.OpenElement(32, "button");
		builder.AddAttribute(33, "class", "pos-tab order-files-sms-tab " + (_tab == Tab.Sms ? "pos-tab-on" : "") + " " + Has(_withData?.Sms ?? false));
		// The method group makes a callback that awaits the fetch. The component renders once when
		// the tab switches, at the first await, and again when the fetch returns.
		builder.AddAttribute(34, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ShowSmsAsync));
		builder.AddContent(35, T["SMS"]);
		builder.CloseElement();

		builder.OpenElement(37, "button");
		builder.AddAttribute(38, "class", "pos-tab order-files-mails-tab " + (_tab == Tab.Mails ? "pos-tab-on" : "") + " " + Has(_withData?.Mails ?? false));
		builder.AddAttribute(39, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ShowMailsAsync));
		builder.AddContent(40, T["Sendte mails"]);
		builder.CloseElement();

		builder.OpenElement(42, "button");
		builder.AddAttribute(43, "class", "pos-tab order-files-children-tab " + (_tab == Tab.Children ? "pos-tab-on" : "") + " " + Has(_withData?.Children ?? false));
		builder.AddAttribute(44, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ShowChildrenAsync));
		builder.AddContent(45, T["Underordrer"]);
		builder.CloseElement();

		builder.OpenElement(47, "button");
		builder.AddAttribute(48, "class", "pos-tab order-files-surveys-tab " + (_tab == Tab.Surveys ? "pos-tab-on" : "") + " " + Has(_withData?.Surveys ?? false));
		builder.AddAttribute(49, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ShowSurveysAsync));
		builder.AddContent(50, T["Oplysningsskemaer"]);
		builder.CloseElement();

		builder.OpenElement(52, "button");
		builder.AddAttribute(53, "class", "pos-tab order-files-shipments-tab " + (_tab == Tab.Shipments ? "pos-tab-on" : "") + " " + Has(_withData?.Shipments ?? false));
		builder.AddAttribute(54, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ShowShipmentsAsync));
		builder.AddContent(55, T["Afsendelser"]);
		builder.CloseElement();

		builder.OpenElement(57, "button");
		builder.AddAttribute(58, "class", "pos-tab order-files-links-tab " + (_tab == Tab.PaymentLinks ? "pos-tab-on" : "") + " " + Has(_withData?.PaymentLinks ?? false));
		builder.AddAttribute(59, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ShowPaymentLinksAsync));
		builder.AddContent(60, T["Betalingslinks"]);
		builder.CloseElement();

		// Drawn only when the load found subscriptions; the rentals button below follows the same
		// rule with its own flag.
		if (_hasSubscriptions)
		{
			builder.OpenElement(61, "button");
			builder.AddAttribute(62, "class", "pos-tab order-files-subscriptions-tab " + (_tab == Tab.Subscriptions ? "pos-tab-on" : "") + " pos-tab-has");
			builder.AddAttribute(63, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ShowSubscriptionsAsync));
			builder.AddContent(64, T["Abonnementer"]);
			builder.CloseElement();
		}

		// The service messages tab depends only on the instance id and has no data flag, so it is
		// never marked.
		if (InstanceId is not null)
		{
			builder.OpenElement(65, "button");
			builder.AddAttribute(66, "class", "pos-tab order-files-service-tab " + (_tab == Tab.ServiceMessages ? "pos-tab-on" : ""));
			builder.AddAttribute(67, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ShowServiceMessagesAsync));
			builder.AddContent(68, T["Serviceindkaldelser"]);
			builder.CloseElement();
		}

		if (_hasRentals)
		{
			builder.OpenElement(69, "button");
			builder.AddAttribute(70, "class", "pos-tab order-files-rentals-tab " + (_tab == Tab.Rentals ? "pos-tab-on" : "") + " pos-tab-has");
			builder.AddAttribute(71, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ShowRentalsAsync));
			builder.AddContent(72, T["Lejekontrakter"]);
			builder.CloseElement();
		}

		builder.OpenElement(73, "button");
		// The claims list is null until ShowClaimsAsync has run for this order, so before that the
		// button has no marker and no count.
		builder.AddAttribute(74, "class", "pos-tab order-files-claims-tab " + (_tab == Tab.Claims ? "pos-tab-on" : "") + " " + Has(_claims is { Count: > 0 }));
		builder.AddAttribute(75, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ShowClaimsAsync));
		builder.AddContent(76, T["Reklamationer"]);
		builder.AddContent(77, Count(_claims));
		builder.CloseElement();

		// Needs both a customer and the FinancialEntries permission from the register access;
		// either one alone hides the button.
		if (CustomerId is not null && Access.Permissions.FinancialEntries)
		{
			builder.OpenElement(78, "button");
			builder.AddAttribute(79, "class", "pos-tab order-files-entries-tab " + (_tab == Tab.Entries ? "pos-tab-on" : ""));
			builder.AddAttribute(80, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ShowEntriesAsync));
			builder.AddContent(81, T["Kundeposteringer"]);
			builder.CloseElement();
		}

		// The sales history tab needs only a customer, and ProductStockHistoryTab loads its own
		// data.
		if (CustomerId is not null)
		{
			builder.OpenElement(82, "button");
			builder.AddAttribute(83, "class", "pos-tab order-files-stock-tab " + (_tab == Tab.Stock ? "pos-tab-on" : ""));
			builder.AddAttribute(84, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _tab = Tab.Stock));
			builder.AddContent(85, T["Salgshistorik"]);
			builder.CloseElement();
		}

		builder.OpenElement(86, "button");
		builder.AddAttribute(87, "class", "pos-tab order-files-more");
		builder.AddAttribute(88, "data-tabs-more");
		// Flips between showing every tab and only the tabs that fit the row; the caption tells
		// which state is active.
		builder.AddAttribute(89, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _allTabs = !_allTabs));
		builder.AddContent(90, _allTabs ? T["Færre"] : T["Flere…"]);
		builder.CloseElement();

		builder.CloseElement();

		// Drawn above whichever tab body is shown, so an error from one tab stays visible after
		// switching tabs until an action or reload clears it.
		if (_error != null)
		{
			builder.OpenElement(91, "p");
			builder.AddAttribute(92, "class", "pos-error");
			builder.AddContent(93, _error);
			builder.CloseElement();
		}

		// The attachments body: loading text while the list is null, otherwise the grid, the
		// detail row, the file input and the preview.
		if (_tab == Tab.Attachments)
		{
			if (_attachments == null)
			{
				builder.OpenElement(94, "p");
				builder.AddAttribute(95, "class", "pos-muted");
				builder.AddContent(96, T["Henter vedhæftninger …"]);
				builder.CloseElement();
			}
			else
			{
				builder.OpenElement(97, "div");
				builder.AddAttribute(98, "class", "order-attachments-table");
				builder.OpenComponent<DataGrid<OrderAttachment>>(99);
				builder.AddComponentParameter(100, "Name", "SalesOrderAttachmentList");
				builder.AddComponentParameter(101, "Columns", _attachmentColumns);
				builder.AddComponentParameter(102, "Rows", _attachments);
				// The previewed row is compared by Id, so the mark still finds it after the list
				// is fetched again.
				builder.AddComponentParameter(103, "RowClass", new Func<OrderAttachment, string>(it =>
					it.Id == _shown?.Item.Id ? "grid-row-marked order-attachment-row" : "order-attachment-row"));
				// Clicking a row fetches that attachment's content through OpenAsync and shows it.
				builder.AddComponentParameter(104, "OnRowClick", EventCallback.Factory.Create<OrderAttachment>(this, OpenAsync));
				builder.CloseComponent();
				builder.CloseElement();

				// The detail row with the delete controls is drawn only while the shown attachment
				// is still in the list, so it disappears after a reload that no longer contains
				// it.
				if (_shown is { } shown && _attachments.Any(it => it.Id == shown.Item.Id))
					builder.AddContent(105, AttachmentView(shown.Item));

				// The empty message is drawn under the empty grid; the file input below stays
				// available.
				if (_attachments.Count == 0)
				{
					builder.OpenElement(106, "p");
					builder.AddAttribute(107, "class", "pos-muted");
					builder.AddContent(108, T["Ordren har ingen vedhæftninger."]);
					builder.CloseElement();
				}

				builder.OpenElement(109, "label");
				builder.AddAttribute(110, "class", "pos-secondary bank-file order-attachment-input-label");
				builder.AddContent(111, T["Tilføj fil"]);
				// InputFile raises OnChange once a file is picked, and the label around it acts as
				// the visible button. Extra parameters such as data-hotkey, title and class are
				// passed through to the input as attributes.
				builder.OpenComponent<InputFile>(112);
				builder.AddComponentParameter(113, "data-hotkey", "Alt+F");
				builder.AddComponentParameter(114, "title", T["Tilføj fil"]);
				builder.AddComponentParameter(115, "class", "bank-file-input order-attachment-input");
				builder.AddComponentParameter(116, "OnChange", EventCallback.Factory.Create<InputFileChangeEventArgs>(this, AddAttachmentAsync));
				// Disabled while an attachment action runs, so a second file cannot be added until
				// the first upload finishes.
				builder.AddComponentParameter(117, "disabled", _busy);
				builder.CloseComponent();
				builder.CloseElement();

				// Files that can be shown open in an iframe pointed at the data URI. Other files
				// get a link whose download attribute saves the content under its file name.
				if (_shown is { } preview)
				{
					if (preview.Item.CanShow)
					{
						builder.OpenElement(118, "iframe");
						builder.AddAttribute(119, "class", "pos-pdf-preview order-attachment-preview");
						builder.AddAttribute(120, "src", preview.Uri);
						builder.AddAttribute(121, "title", preview.Item.Title);
						builder.CloseElement();
					}
					else
					{
						builder.OpenElement(122, "p");
						builder.AddContent(123, T.Format("{0} kan ikke vises her.", preview.Item.FileName));
						builder.AddContent(124, " ");
						builder.OpenElement(125, "a");
						builder.AddAttribute(126, "class", "pos-link");
						builder.AddAttribute(127, "href", preview.Uri);
						builder.AddAttribute(128, "download", preview.Item.FileName);
						builder.AddContent(129, T["Hent filen"]);
						builder.CloseElement();
						builder.CloseElement();
					}
				}
			}
		}
		else if (_tab == Tab.Notes)
		{
			// NotesPanel reports its count back through OnCount, and that value replaces the count
			// loaded with the order.
			builder.OpenComponent<NotesPanel>(130);
			builder.AddComponentParameter(131, "Owner", _noteOwner);
			builder.AddComponentParameter(132, "AsTable", true);
			builder.AddComponentParameter(133, "OnCount", EventCallback.Factory.Create<int>(this, count => _noteCount = count));
			builder.CloseComponent();
		}
		else if (_tab == Tab.Tasks)
		{
			builder.OpenComponent<OrderTasksTab>(134);
			builder.AddComponentParameter(135, "SalesOrderId", SalesOrderId);
			builder.AddComponentParameter(136, "IsDiscarded", IsDiscarded);
			builder.AddComponentParameter(137, "AsTable", true);
			// Forwards the parent's own callback, so a change made in the tasks tab reaches the
			// parent directly.
			builder.AddComponentParameter(138, "OnChanged", EventCallback.Factory.Create(this, OnOrderChanged));
			builder.CloseComponent();
		}
		else if (_tab == Tab.Worklogs)
		{
			builder.OpenComponent<OrderWorklogsTab>(139);
			builder.AddComponentParameter(140, "SalesOrderId", SalesOrderId);
			builder.AddComponentParameter(141, "IsDiscarded", IsDiscarded);
			builder.AddComponentParameter(142, "AsTable", true);
			builder.CloseComponent();
		}
		else if (_tab == Tab.Timers)
		{
			builder.OpenComponent<OrderTimersTab>(143);
			builder.AddComponentParameter(144, "SalesOrderId", SalesOrderId);
			builder.AddComponentParameter(145, "IsDiscarded", IsDiscarded);
			builder.AddComponentParameter(146, "AsTable", true);
			builder.CloseComponent();
		}
		else if (_tab == Tab.Children)
		{
			// The children body: loading text while the list is null, an empty message for no
			// children, then one button per child order.
			if (_children == null)
			{
				builder.OpenElement(147, "p");
				builder.AddAttribute(148, "class", "pos-muted");
				builder.AddContent(149, T["Henter …"]);
				builder.CloseElement();
			}
			else if (_children.Count == 0)
			{
				builder.OpenElement(150, "p");
				builder.AddAttribute(151, "class", "pos-muted");
				builder.AddContent(152, T["Ordren har ingen underordrer."]);
				builder.CloseElement();
			}

			// While loading, the loop runs over an empty array, so only the loading text shows.
			foreach (var child in _children ?? Array.Empty<ChildOrder>())
			{
				builder.OpenElement(153, "button");
				builder.AddAttribute(154, "class", "pos-notification-order order-child");
				builder.AddAttribute(155, "disabled", !OnOpenOrder.HasDelegate);
				// child is a new variable on each pass of the loop, so each button's lambda opens
				// its own order.
				builder.AddAttribute(156, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnOpenOrder.InvokeAsync(child.Id)));
				builder.OpenElement(157, "span");
				builder.OpenElement(158, "strong");
				builder.AddContent(159, "#");
				builder.AddContent(160, child.Identifier);
				builder.CloseElement();
				builder.AddContent(161, " ");
				builder.AddContent(162, child.Subject);
				builder.CloseElement();
				builder.OpenElement(164, "span");
				builder.AddAttribute(165, "class", "pos-muted");
				builder.AddContent(166, child.State);
				builder.CloseElement();
				builder.OpenElement(168, "strong");
				// The total uses Danish N2 format, so 1499 shows as "1.499,00".
				builder.AddContent(169, child.Total.ToString("N2", Danish));
				builder.CloseElement();
				builder.OpenComponent<Icon>(171);
				builder.AddComponentParameter(172, "Name", "chevron-right");
				builder.CloseComponent();
				builder.CloseElement();
			}
		}
		else if (_tab == Tab.ServiceMessages)
		{
			// The service messages body: loading text until the fetch finishes, then the grid,
			// which is drawn even for an empty list.
			if (_serviceMessages == null)
			{
				builder.OpenElement(173, "p");
				builder.AddAttribute(174, "class", "pos-muted");
				builder.AddContent(175, T["Henter …"]);
				builder.CloseElement();
			}
			else
			{
				builder.OpenElement(176, "div");
				builder.AddAttribute(177, "class", "order-service-messages-table");
				builder.OpenComponent<ServiceMessageGrid>(178);
				builder.AddComponentParameter(179, "Rows", _serviceMessages);
				builder.AddComponentParameter(180, "RowClass", "order-service-message");
				builder.CloseComponent();
				builder.CloseElement();
			}
		}
		else if (_tab == Tab.Subscriptions)
		{
			// This body has no empty message; an empty list of subscriptions just draws nothing
			// under the tab row.
			if (_subscriptions == null)
			{
				builder.OpenElement(181, "p");
				builder.AddAttribute(182, "class", "pos-muted");
				builder.AddContent(183, T["Henter …"]);
				builder.CloseElement();
			}

			foreach (var subscription in _subscriptions ?? Array.Empty<OrderSubscriptionRow>())
			{
				builder.OpenElement(184, "div");
				builder.AddAttribute(185, "class", "pos-notification-order order-subscription");
				builder.OpenElement(186, "span");
				builder.OpenElement(187, "strong");
				builder.AddContent(188, subscription.Subscription);
				builder.CloseElement();
				// The number is added as " #12" when present and left out when it is null.
				builder.AddContent(189, subscription.Number is { } number ? $" #{number}" : "");
				builder.CloseElement();
				builder.OpenElement(191, "span");
				builder.AddAttribute(192, "class", "pos-muted");
				// Both ends are turned into local time before they are formatted as day-month-year
				// with dashes.
				builder.AddContent(193, subscription.From.ToLocalTime().ToString("dd-MM-yyyy", Danish));
				builder.AddContent(194, " – ");
				builder.AddContent(195, subscription.To.ToLocalTime().ToString("dd-MM-yyyy", Danish));
				builder.CloseElement();
				builder.OpenElement(197, "span");
				builder.AddAttribute(198, "class", "pos-muted");
				builder.AddContent(199, subscription.IsBillwerk ? T["Integreret med Billwerk"] : "");
				// Each text is empty unless its condition holds: the integration flag for the
				// first, and a posted appendix number for the second.
				builder.AddContent(200, subscription.AppendixNumber is { } appendix ? T.Format("Bogført, bilag {0}", appendix) : "");
				builder.CloseElement();
				// An empty fourth span closes each row, the same way the rental rows do.
				builder.AddMarkupContent(201, "<span></span>");
				builder.CloseElement();
			}
		}
		else if (_tab == Tab.Rentals)
		{
			if (_rentals == null)
			{
				builder.OpenElement(202, "p");
				builder.AddAttribute(203, "class", "pos-muted");
				builder.AddContent(204, T["Henter …"]);
				builder.CloseElement();
			}

			// Like subscriptions, rentals have no empty message; a null list draws only the
			// loading text above an empty loop.
			foreach (var rental in _rentals ?? Array.Empty<OrderRentalRow>())
			{
				builder.OpenElement(205, "div");
				builder.AddAttribute(206, "class", "pos-notification-order order-rental");
				builder.OpenElement(207, "span");
				builder.OpenElement(208, "strong");
				// The rental row leads with the instance id, then the subscription name and its
				// optional number.
				builder.AddContent(209, T.Format("Serienummervare {0}", rental.InstanceId));
				builder.CloseElement();
				builder.AddContent(210, " ");
				builder.AddContent(211, rental.Subscription);
				builder.AddContent(212, rental.Number is { } rentalNumber ? $" #{rentalNumber}" : "");
				builder.CloseElement();
				builder.OpenElement(214, "span");
				builder.AddAttribute(215, "class", "pos-muted");
				builder.AddContent(216, rental.RentedFrom.ToLocalTime().ToString("dd-MM-yyyy", Danish));
				builder.AddContent(217, " – ");
				builder.AddContent(218, rental.RentedTo.ToLocalTime().ToString("dd-MM-yyyy", Danish));
				builder.CloseElement();
				builder.OpenElement(220, "span");
				builder.AddAttribute(221, "class", "pos-muted");
				// The busy period is formatted the same way as the rental period, with both dates
				// in local time.
				builder.AddContent(222, T.Format("Optaget {0} – {1}",
					rental.BusyFrom.ToLocalTime().ToString("dd-MM-yyyy", Danish),
					rental.BusyTo.ToLocalTime().ToString("dd-MM-yyyy", Danish)));
				builder.CloseElement();
				builder.AddMarkupContent(223, "<span></span>");
				builder.CloseElement();
			}
		}
		else if (_tab == Tab.Shipments)
		{
			// The shipments body: loading text, an empty message, or the grid. Payment links below
			// follow the same three steps.
			if (_shipments == null)
			{
				builder.OpenElement(224, "p");
				builder.AddAttribute(225, "class", "pos-muted");
				builder.AddContent(226, T["Henter …"]);
				builder.CloseElement();
			}
			else if (_shipments.Count == 0)
			{
				builder.OpenElement(227, "p");
				builder.AddAttribute(228, "class", "pos-muted");
				builder.AddContent(229, T["Ordren har ingen afsendelser."]);
				builder.CloseElement();
			}
			else
			{
				builder.OpenElement(230, "div");
				builder.AddAttribute(231, "class", "order-tab-table order-shipments-table");
				builder.OpenComponent<ShipmentGrid>(232);
				builder.AddComponentParameter(233, "Rows", _shipments);
				builder.CloseComponent();
				builder.CloseElement();
			}
		}
		else if (_tab == Tab.PaymentLinks)
		{
			if (_paymentLinks == null)
			{
				builder.OpenElement(234, "p");
				builder.AddAttribute(235, "class", "pos-muted");
				builder.AddContent(236, T["Henter …"]);
				builder.CloseElement();
			}
			else if (_paymentLinks.Count == 0)
			{
				builder.OpenElement(237, "p");
				builder.AddAttribute(238, "class", "pos-muted");
				builder.AddContent(239, T["Der er ikke sendt betalingslinks for ordren."]);
				builder.CloseElement();
			}
			else
			{
				builder.OpenElement(240, "div");
				builder.AddAttribute(241, "class", "order-tab-table order-payment-links-table");
				builder.OpenComponent<PaymentLinkGrid>(242);
				builder.AddComponentParameter(243, "Rows", _paymentLinks);
				builder.CloseComponent();
				builder.CloseElement();
			}
		}
		else if (_tab == Tab.Surveys)
		{
			// The surveys body: loading text until fetched, then the grid, even when it is empty.
			if (_surveys == null)
			{
				builder.OpenElement(244, "p");
				builder.AddAttribute(245, "class", "pos-muted");
				builder.AddContent(246, T["Henter …"]);
				builder.CloseElement();
			}
			else
			{
				builder.OpenElement(247, "div");
				builder.AddAttribute(248, "class", "order-surveys-table");
				builder.OpenComponent<SurveyGrid>(249);
				builder.AddComponentParameter(250, "Rows", _surveys);
				builder.AddComponentParameter(251, "RowClass", "order-survey");
				builder.CloseComponent();
				builder.CloseElement();
			}
		}
		else if (_tab == Tab.Mails)
		{
			// The mails body: loading text until fetched, then the grid, even when it is empty.
			if (_mails == null)
			{
				builder.OpenElement(252, "p");
				builder.AddAttribute(253, "class", "pos-muted");
				builder.AddContent(254, T["Henter …"]);
				builder.CloseElement();
			}
			else
			{
				builder.OpenElement(255, "div");
				builder.AddAttribute(256, "class", "order-mails-table");
				builder.OpenComponent<SentMailGrid>(257);
				builder.AddComponentParameter(258, "Rows", _mails);
				builder.CloseComponent();
				builder.CloseElement();
			}
		}
		else if (_tab == Tab.Entries)
		{
			// Entries: loading text while the list is null, which includes the case where no
			// customer was available to fetch for.
			if (_entries == null)
			{
				builder.OpenElement(259, "p");
				builder.AddAttribute(260, "class", "pos-muted");
				builder.AddContent(261, T["Henter …"]);
				builder.CloseElement();
			}
			else
			{
				builder.OpenElement(262, "div");
				builder.AddAttribute(263, "class", "order-entries-table");
				builder.OpenComponent<CustomerEntriesGrid>(264);
				builder.AddComponentParameter(265, "Entries", _entries);
				builder.CloseComponent();
				builder.CloseElement();
			}
		}
		else if (_tab == Tab.Stock && CustomerId is { } stockCustomerId)
		{
			builder.OpenElement(266, "div");
			builder.AddAttribute(267, "class", "order-stock-table");
			builder.OpenComponent<ProductStockHistoryTab>(268);
			builder.AddComponentParameter(269, "CustomerId", (int?)stockCustomerId);
			builder.CloseComponent();
			builder.CloseElement();
		}
		else if (_tab == Tab.Claims)
		{
			// The claims body: loading text, an empty message, or the grid with the detail view of
			// the chosen claim.
			if (_claims == null)
			{
				builder.OpenElement(270, "p");
				builder.AddAttribute(271, "class", "pos-muted");
				builder.AddContent(272, T["Henter …"]);
				builder.CloseElement();
			}
			else if (_claims.Count == 0)
			{
				builder.OpenElement(273, "p");
				builder.AddAttribute(274, "class", "pos-muted");
				builder.AddContent(275, T["Ordren har ingen reklamationer."]);
				builder.CloseElement();
			}

			// The grid is drawn only for a non-empty list. Clicking a row only records its id; the
			// detail view is looked up again on every render.
			if (_claims is { Count: > 0 } claims)
			{
				builder.OpenElement(276, "div");
				builder.AddAttribute(277, "class", "order-claims-table");
				builder.OpenComponent<DataGrid<OrderClaimRow>>(278);
				builder.AddComponentParameter(279, "Name", "SalesOrderClaimList");
				builder.AddComponentParameter(280, "Columns", _claimColumns);
				builder.AddComponentParameter(281, "Rows", claims);
				builder.AddComponentParameter(282, "RowClass", new Func<OrderClaimRow, string>(it =>
					it.Id == _chosenClaim ? "grid-row-marked order-claim-tab-row" : "order-claim-tab-row"));
				builder.AddComponentParameter(283, "OnRowClick", EventCallback.Factory.Create<OrderClaimRow>(this, (OrderClaimRow it) => _chosenClaim = it.Id));
				builder.CloseComponent();
				builder.CloseElement();

				// FirstOrDefault gives null when the chosen id is no longer among the reloaded
				// claims, so the detail view disappears instead of showing stale data.
				var chosen = claims.FirstOrDefault(it => it.Id == _chosenClaim);
				if (chosen != null)
					builder.AddContent(284, ClaimView(chosen));
			}
		}
		else if (_sms == null)
		{
			// Every other tab is matched by a branch above, so these last branches draw the SMS
			// tab: loading text, an empty message, or the grid.
			builder.OpenElement(285, "p");
			builder.AddAttribute(286, "class", "pos-muted");
			builder.AddContent(287, T["Henter …"]);
			builder.CloseElement();
		}
		else if (_sms.Count == 0)
		{
			builder.OpenElement(288, "p");
			builder.AddAttribute(289, "class", "pos-muted");
			builder.AddContent(290, T["Der er ikke sendt SMS om ordren."]);
			builder.CloseElement();
		}
		else
		{
			builder.OpenElement(291, "div");
			builder.AddAttribute(292, "class", "order-tab-table order-sms-table");
			builder.OpenComponent<SmsGrid>(293);
			builder.AddComponentParameter(294, "Rows", _sms);
			builder.AddComponentParameter(295, "RowClass", "order-sms");
			builder.CloseComponent();
			builder.CloseElement();
		}

		// Closes the outer section; the dialog below is drawn after it.
		builder.CloseElement();

		// The dialog gets the order id and invoice id from the claim, not from this component's
		// SalesOrderId.
		if (_claimAppendices is { } appendices)
		{
			builder.OpenComponent<OrderAppendicesDialog>(296);
			builder.AddComponentParameter(297, "OrderId", appendices.SalesOrderId);
			builder.AddComponentParameter(298, "Caption", OrderIdentifier);
			builder.AddComponentParameter(299, "PurchaseInvoiceId", appendices.PurchaseInvoiceId);
			builder.AddComponentParameter(300, "OnClose", EventCallback.Factory.Create(this, () => _claimAppendices = null));
			builder.CloseComponent();
		}
	}

	// ------------------------------------------------------------------
	// Entries - the customer's postings in bookkeeping.
	// ------------------------------------------------------------------
	private async Task ShowEntriesAsync()
	{
		// Switches the tab before fetching, so the loading text renders while the call runs.
		// Entries are fetched once per order, and without a customer id nothing is fetched and the
		// list stays null.
		_tab = Tab.Entries;
		if (_entries is not null || CustomerId is not { } customerId)
			return;

		// On failure an empty list is stored so the tab stops loading and the reported message is
		// shown. The filter lets OutOfMemoryException through, and the same filter appears on
		// every catch in this class.
		try { _entries = await CustomerList.EntriesAsync(customerId); }
		catch (Exception e) when (e is not OutOfMemoryException)
		{
			_entries = Array.Empty<CustomerEntry>();
			_error = Errors.Report(e);
		}
	}

	// ------------------------------------------------------------------
	// Claims - returns on the order, and their state in bookkeeping.
	// ------------------------------------------------------------------
	private async Task ShowClaimsAsync()
	{
		_tab = Tab.Claims;
		// A pending close confirmation is dropped each time the tab is opened again.
		_closing = null;
		// Gathered every time the tab is shown, not remembered: a claim is matched or closed without the order changing and without
		// the whole order being fetched again.
		try { _claims = await Claims.ListAsync(SalesOrderId); }
		catch (Exception e) when (e is not OutOfMemoryException)
		{
			_claims = Array.Empty<OrderClaimRow>();
			_error = Errors.Report(e);
		}
	}

	/// <summary>Shows the supplier invoices the product can be credited on, when matching a claim to one.</summary>
	private async Task StartMatchAsync(OrderClaimRow claim)
	{
		// Opens the match area for this claim and clears the old candidates first, so it shows the
		// loading text until the new ones arrive.
		_matching = claim.Id;
		_candidates = null;
		_error = null;

		// Candidates are requested for every claim in the current list, not only this one. The
		// result is keyed by claim id, and ClaimView picks out this claim's entry.
		try { _candidates = await Claims.MatchCandidatesAsync(SalesOrderId, _claims ?? Array.Empty<OrderClaimRow>()); }
		catch (Exception e) when (e is not OutOfMemoryException)
		{
			// An empty map makes the claim show its no-match message next to the error line.
			_candidates = new Dictionary<int, IReadOnlyList<ClaimMatchCandidate>>();
			_error = Errors.Report(e);
		}
	}

	/// <summary>
	/// Runs one claim change and then refreshes. The text the action returns becomes the error
	/// line, and null clears it; then the claim list is fetched again and the parent is told that
	/// the order changed. If the action throws, the list is not reloaded and the parent is not
	/// notified.
	/// </summary>
	private async Task ClaimActionAsync(Func<Task<string?>> action)
	{
		_error = null;
		// Any pending close confirmation and any open match area are closed before the action
		// runs.
		_closing = null;
		_matching = null;

		try
		{
			_error = await action();
			_claims = await Claims.ListAsync(SalesOrderId);
			await OnOrderChanged.InvokeAsync();
		}
		catch (Exception e) when (e is not OutOfMemoryException)
		{
			_error = Errors.Report(e);
		}
	}

	/// <summary>
	/// Closing an unmatched claim takes two steps. The first call only sets _closing, which makes
	/// ClaimView show the warning and the confirm button. That button calls this method again with
	/// _closing equal to the id, and then the claim is closed. A matched claim closes on the first
	/// click.
	/// </summary>
	private Task CloseClaimAsync(OrderClaimRow claim)
	{
		if (!claim.IsMatched && _closing != claim.Id)
		{
			_closing = claim.Id;
			return Task.CompletedTask;
		}

		return ClaimActionAsync(() => Claims.SetOpenAsync(claim.Id, false));
	}

	// ------------------------------------------------------------------
	// Sub orders and the registered serial numbers.
	// ------------------------------------------------------------------
	private async Task ShowChildrenAsync()
	{
		// Child orders are fetched once per order and kept while the tab is left and opened again.
		_tab = Tab.Children;
		if (_children is not null)
			return;

		try { _children = await this.Orders.ChildrenAsync(SalesOrderId); }
		catch (Exception e) when (e is not OutOfMemoryException)
		{
			_children = Array.Empty<ChildOrder>();
			_error = Errors.Report(e);
		}
	}

	/// <summary>
	/// Service messages are fetched once per order, and only when an instance id is set.
	/// </summary>
	private async Task ShowServiceMessagesAsync()
	{
		_tab = Tab.ServiceMessages;
		if (_serviceMessages is not null || InstanceId is not { } instanceId)
			return;

		try { _serviceMessages = await Instances.ServiceMessagesAsync(instanceId); }
		catch (Exception e) when (e is not OutOfMemoryException)
		{
			_serviceMessages = Array.Empty<InstanceServiceMessage>();
			_error = Errors.Report(e);
		}
	}

	/// <summary>The order's subscriptions.</summary>
	private async Task ShowSubscriptionsAsync()
	{
		// Fetched once per order; the button that calls this exists only when the subscriptions
		// flag was set.
		_tab = Tab.Subscriptions;
		if (_subscriptions is not null)
			return;

		try { _subscriptions = await this.Orders.SubscriptionsAsync(SalesOrderId); }
		catch (Exception e) when (e is not OutOfMemoryException)
		{
			_subscriptions = Array.Empty<OrderSubscriptionRow>();
			_error = Errors.Report(e);
		}
	}

	/// <summary>The order's rentals.</summary>
	private async Task ShowRentalsAsync()
	{
		// Fetched once per order; the button that calls this exists only when the rentals flag was
		// set.
		_tab = Tab.Rentals;
		if (_rentals is not null)
			return;

		try { _rentals = await this.Orders.RentalsAsync(SalesOrderId); }
		catch (Exception e) when (e is not OutOfMemoryException)
		{
			_rentals = Array.Empty<OrderRentalRow>();
			_error = Errors.Report(e);
		}
	}

	// ------------------------------------------------------------------
	// Shipments and payment links - logistics data in the online database.
	// ------------------------------------------------------------------
	/// <summary>The shipments carrying lines from the order - fetched once the tab is opened.</summary>
	private async Task ShowShipmentsAsync()
	{
		// Once fetched, the list is kept until SalesOrderId changes, even if it came back empty
		// because of an error.
		_tab = Tab.Shipments;
		if (_shipments is not null)
			return;

		try { _shipments = await Lists.OrderShipmentsAsync(SalesOrderId); }
		catch (Exception e) when (e is not OutOfMemoryException)
		{
			_shipments = Array.Empty<ShipmentRow>();
			_error = Errors.Report(e);
		}
	}

	/// <summary>The payment links sent for the order - fetched once the tab is opened.</summary>
	private async Task ShowPaymentLinksAsync()
	{
		// Payment links are fetched once per order, in the same way as shipments.
		_tab = Tab.PaymentLinks;
		if (_paymentLinks is not null)
			return;

		try { _paymentLinks = await Lists.OrderPaymentLinksAsync(SalesOrderId); }
		catch (Exception e) when (e is not OutOfMemoryException)
		{
			_paymentLinks = Array.Empty<PaymentLinkRow>();
			_error = Errors.Report(e);
		}
	}

	// ------------------------------------------------------------------
	// Surveys and mails - online database.
	// ------------------------------------------------------------------
	/// <summary>The surveys the customer answered about the order - fetched once the tab is opened.</summary>
	private async Task ShowSurveysAsync()
	{
		// Surveys are fetched once per order, in the same way as shipments.
		_tab = Tab.Surveys;
		if (_surveys is not null)
			return;

		try { _surveys = await Lists.OrderSurveysAsync(SalesOrderId); }
		catch (Exception e) when (e is not OutOfMemoryException)
		{
			_surveys = Array.Empty<CustomerSurveyRow>();
			_error = Errors.Report(e);
		}
	}

	/// <summary>The mails sent about the order - fetched once the tab is opened.</summary>
	private async Task ShowMailsAsync()
	{
		// Mails are fetched once per order, in the same way as shipments.
		_tab = Tab.Mails;
		if (_mails is not null)
			return;

		try { _mails = await Lists.OrderMailsAsync(SalesOrderId); }
		catch (Exception e) when (e is not OutOfMemoryException)
		{
			_mails = Array.Empty<SentMailRow>();
			_error = Errors.Report(e);
		}
	}

	/// <summary>The SMS sent about the order - fetched once the tab is opened.</summary>
	private async Task ShowSmsAsync()
	{
		// SMS are fetched once per order. The body for this tab is the last branch in
		// BuildRenderTree.
		_tab = Tab.Sms;
		if (_sms is not null)
			return;

		try { _sms = await Lists.OrderSmsAsync(SalesOrderId); }
		catch (Exception e) when (e is not OutOfMemoryException)
		{
			_sms = Array.Empty<SmsRow>();
			_error = Errors.Report(e);
		}
	}

	/// <summary>
	/// Builds the grid columns once. Their captions are looked up at this point, so later renders
	/// reuse the same captions. Text is the value shown, and Date or Number feeds the range filter
	/// of its column.
	/// </summary>
	protected override void OnInitialized()
	{
		// A missing AddedAt shows as an empty cell, while the date filter still receives the null
		// value.
		_attachmentColumns =
		[
			new() { Key = "Title", Caption = T["Titel"], Text = it => it.Title },
			new() { Key = "FileName", Caption = T["Filnavn"], Text = it => it.FileName, InitiallyHidden = true },
			new() { Key = "CreatedAt", Caption = T["Oprettet"], Filter = GridFilterKind.DateRange, Text = it => it.AddedAt?.ToLocalTime().ToString("dd-MM-yyyy", Danish) ?? "", Date = it => it.AddedAt },
		];

		// Quantity is shown with at most two decimals, so 1.50 becomes "1,5", while the number
		// filter works on the raw value.
		_claimColumns =
		[
			new() { Key = "Product", Caption = T["Produkt"], Text = it => it.Item },
			new() { Key = "Quantity", Caption = T["Antal"], Filter = GridFilterKind.NumberRange, Text = it => it.Quantity.ToString("0.##", Danish), Number = it => it.Quantity },
			new() { Key = "CreatedAt", Caption = T["Oprettet"], Filter = GridFilterKind.DateRange, Text = it => it.CreatedAt.ToLocalTime().ToString("dd-MM-yyyy", Danish), Date = it => it.CreatedAt },
			new() { Key = "State", Caption = T["Status"], Filter = GridFilterKind.Options, Text = it => it.StateName },
			new() { Key = "PurchaseInvoice", Caption = T["Købsfaktura"], Text = it => it.PurchaseInvoice ?? "" },
		];

		// The tab that is asked for, when the order is opened through a link - but only a real tab; anything else keeps the default.
		if (Enum.TryParse<Tab>(InitialTab, out var tab))
			_tab = tab;

		// Marked as already reported, so OnAfterRenderAsync does not announce the starting tab to
		// the parent.
		_reportedTab = _tab.ToString();
	}

	/// <summary>
	/// Loads the order's files whenever SalesOrderId differs from the one last loaded. The first
	/// load also fills the tab named by InitialTab; later loads move off tabs whose data depends on
	/// the order.
	/// </summary>
	protected override async Task OnParametersSetAsync()
	{
		if (_loadedFor == SalesOrderId)
			return; // not re-fetched when the same order is re-rendered

		// first is true only for the component's first order; every later run here is a switch to
		// another order.
		var first = _loadedFor is null;
		_loadedFor = SalesOrderId;

		// All cached lists and selections are cleared before any await, so the render that happens
		// during loading shows nothing left over from the previous order.
		_attachments = null;
		_noteCount = null;
		_shown = null;
		_confirmDelete = null;
		_error = null;
		// Notes are owned by the sales order's id and identifier; NotesPanel and the note count
		// both use this owner.
		_noteOwner = new NoteOwner("SalesOrder", SalesOrderId, OrderIdentifier);

		_sms = null;
		_mails = null;
		_children = null;
		_entries = null;
		_withData = null;
		_surveys = null;
		_shipments = null;
		_paymentLinks = null;
		_subscriptions = null;
		_rentals = null;
		_serviceMessages = null;
		_hasSubscriptions = false;
		_hasRentals = false;
		_claims = null;
		_chosenClaim = null;
		_closing = null;
		_matching = null;
		_candidates = null;
		_claimAppendices = null;

		// The entries or claims tab, when shown, is filled again for the new order.
		if (_tab == Tab.Entries)
			await ShowEntriesAsync();
		else if (!first && _tab == Tab.Claims)
			await ShowClaimsAsync();

		// A tab the order cannot have at all is not kept when the order is switched: what the tab that was left is worth here is not
		// known before the flags are gathered - which needs a question of its own - so a kept tab would always be re-drawn with nothing
		// in it while "Henter" is shown.
		if (!first
			&& _tab is Tab.Sms or Tab.Mails or Tab.Children or Tab.Subscriptions or Tab.Rentals
				or Tab.Surveys or Tab.Shipments or Tab.PaymentLinks or Tab.ServiceMessages)
			_tab = Tab.Attachments;

		// These calls run in sequence. If one throws, the later ones are skipped, so the note
		// count, the tab flags and the subscription and rental flags may stay empty.
		try
		{
			_attachments = await Files.AttachmentsAsync(SalesOrderId);
			var notes = await Notes.ListAsync(_noteOwner);
			_noteCount = notes.Count;
			_withData = await this.Orders.TabsWithDataAsync(SalesOrderId);
			(_hasSubscriptions, _hasRentals) = await this.Orders.SubscriptionsAndRentalsExistAsync(SalesOrderId);
		}
		catch (Exception e) when (e is not OutOfMemoryException)
		{
			// Attachments fall back to an empty list only if they were not loaded yet, so a later
			// failure keeps the list that did load.
			_attachments ??= Array.Empty<OrderAttachment>();
			_error = Errors.Report(e);
		}

		// The tab that is asked for is filled right away, not when the tab is switched to.
		if (first)
		{
			// Runs only on the first load and fills the tab named by InitialTab. Subscriptions and
			// rentals are fetched only when their flags say they exist. Entries were handled
			// above, and Claims appears here because the branch above skips it on the first load.
			await (_tab switch
			{
				Tab.Sms => ShowSmsAsync(),
				Tab.Mails => ShowMailsAsync(),
				Tab.Children => ShowChildrenAsync(),
				Tab.Surveys => ShowSurveysAsync(),
				Tab.Shipments => ShowShipmentsAsync(),
				Tab.PaymentLinks => ShowPaymentLinksAsync(),
				Tab.Subscriptions => _hasSubscriptions ? ShowSubscriptionsAsync() : Task.CompletedTask,
				Tab.Rentals => _hasRentals ? ShowRentalsAsync() : Task.CompletedTask,
				Tab.ServiceMessages => ShowServiceMessagesAsync(),
				Tab.Claims => ShowClaimsAsync(),
				_ => Task.CompletedTask,
			});
		}
	}

	/// <summary>
	/// Tells the parent after a render in which the tab differs from the last one reported, so the
	/// parent hears of each change of tab once.
	/// </summary>
	protected override async Task OnAfterRenderAsync(bool firstRender)
	{
		var tab = _tab.ToString();
		if (tab == _reportedTab)
			return;

		_reportedTab = tab;
		// The parent receives the enum member name, such as "Claims", which InitialTab accepts
		// back because Enum.TryParse matches that exact name.
		await OnTabChanged.InvokeAsync(tab);
	}

	/// <summary>
	/// Fetches the attachment's content and stores it as the shown item; any failure lands in the
	/// error line through RunAsync.
	/// </summary>
	private async Task OpenAsync(OrderAttachment item) =>
		await RunAsync(async () =>
		{
			var bytes = await Files.ContentAsync(item.MediaItemId);
			// A blank MIME type falls back to application/octet-stream, so the URI is still valid
			// and the browser treats the content as plain binary data.
			var mime = string.IsNullOrWhiteSpace(item.MimeType) ? "application/octet-stream" : item.MimeType!;
			// The whole content is held in the URI as base64. Every 3 bytes become 4 characters,
			// so a 3 MB file gives a string of about 4 MB.
			_shown = (item, "data:" + mime + ";base64," + Convert.ToBase64String(bytes));
		});

	private async Task AddAttachmentAsync(InputFileChangeEventArgs e) =>
		await RunAsync(async () =>
		{
			// Read before the awaits, so the file is stored on the order it was picked for even if
			// SalesOrderId changes while the file is read.
			var salesOrderId = SalesOrderId;
			// OpenReadStream fails when the file is larger than the given limit, and RunAsync
			// turns that failure into the error line.
			await using var stream = e.File.OpenReadStream(30_000_000); // 30 MB
			// The stream is copied into memory because the service takes the content as a byte
			// array.
			using var memory = new MemoryStream();
			await stream.CopyToAsync(memory);

			await Files.AddAttachmentAsync(salesOrderId, e.File.Name, e.File.ContentType, memory.ToArray());
			// The list is fetched again so the new file appears with its stored title and date.
			_attachments = await Files.AttachmentsAsync(SalesOrderId);
		});

	private async Task DeleteAttachmentAsync(OrderAttachment item) =>
		await RunAsync(async () =>
		{
			// Deletes first; the confirmation, the preview and the list are updated only after the
			// delete succeeds.
			await Files.DeleteAttachmentAsync(item.Id);
			_confirmDelete = null;
			// Closes the preview if it was showing the deleted attachment.
			if (_shown?.Item.Id == item.Id)
				_shown = null;
			_attachments = await Files.AttachmentsAsync(SalesOrderId);
		});

	/// <summary>
	/// Wraps each attachment action. It sets _busy and clears the error line beforehand, reports
	/// any failure, and always resets _busy afterwards.
	/// </summary>
	private async Task RunAsync(Func<Task> action)
	{
		_busy = true;
		_error = null;
		try { await action(); }
		catch (Exception e) when (e is not OutOfMemoryException)
		{
			_error = Errors.Report(e);
		}
		finally
		{
			_busy = false;
		}
	}

	/// <summary>An attachment: its name, who added it and when.</summary>
	private RenderFragment AttachmentView(OrderAttachment item) => builder =>
	{
		// The open button fetches the content again, because OpenAsync does not reuse the URI
		// already stored.
		builder.OpenElement(302, "div");
		builder.AddAttribute(303, "class", "product-attachment order-attachment");

		builder.OpenElement(304, "button");
		builder.AddAttribute(305, "class", "pos-history-row order-attachment-open");
		builder.AddAttribute(306, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenAsync(item)));
		builder.OpenElement(307, "span");
		builder.AddAttribute(308, "class", "pos-history-number");
		builder.AddContent(309, item.Title);
		builder.CloseElement();
		builder.OpenElement(311, "span");
		builder.AddAttribute(312, "class", "pos-muted");
		builder.AddContent(313, item.AddedAt?.ToLocalTime().ToString("dd-MM-yyyy", Danish));
		builder.CloseElement();
		builder.CloseElement();

		// The delete icon only sets _confirmDelete; deleting needs the second button, and
		// cancelling clears the id.
		if (_confirmDelete == item.Id)
		{
			builder.OpenElement(314, "button");
			builder.AddAttribute(315, "class", "pos-danger order-attachment-delete-yes");
			builder.AddAttribute(316, "disabled", _busy);
			builder.AddAttribute(317, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => DeleteAttachmentAsync(item)));
			builder.AddContent(318, T["Ja, slet filen"]);
			builder.CloseElement();
			builder.OpenElement(320, "button");
			builder.AddAttribute(321, "class", "pos-secondary");
			builder.AddAttribute(322, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _confirmDelete = null));
			builder.AddContent(323, T["Annullér"]);
			builder.CloseElement();
		}
		else
		{
			builder.OpenElement(324, "button");
			builder.AddAttribute(325, "class", "pos-icon-button order-attachment-delete");
			builder.AddAttribute(326, "title", T["Slet"]);
			builder.AddAttribute(327, "disabled", _busy);
			builder.AddAttribute(328, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _confirmDelete = item.Id));
			builder.OpenComponent<Icon>(329);
			builder.AddComponentParameter(330, "Name", "x");
			builder.AddComponentParameter(331, "Size", 16);
			builder.CloseComponent();
			builder.CloseElement();
		}

		builder.CloseElement();
	};

	/// <summary>A claim, the booking it is based on, and which supplier invoice it was finally credited on.</summary>
	private RenderFragment ClaimView(OrderClaimRow claim) => builder =>
	{
		// The claim detail view: the product line, the state chip and booking, the invoice line,
		// the action buttons and, while matching, the candidate lines.
		builder.OpenElement(334, "div");
		builder.AddAttribute(335, "class", "pos-notification-order order-claim");

		builder.OpenElement(336, "span");
		builder.OpenElement(337, "strong");
		builder.AddContent(338, claim.Item);
		builder.CloseElement();
		builder.AddContent(339, " ");
		builder.AddContent(340, T.Format("{0} stk.", claim.Quantity.ToString("0.##", Danish)));
		builder.AddContent(341, " ");
		builder.OpenElement(342, "span");
		builder.AddAttribute(343, "class", "pos-muted");
		builder.AddContent(344, claim.CreatedAt.ToLocalTime().ToString("dd-MM-yyyy", Danish));
		builder.CloseElement();
		builder.CloseElement();

		builder.OpenElement(346, "span");
		builder.OpenComponent<StatusChip>(347);
		builder.AddComponentParameter(348, "Text", claim.StateName);
		// Open claims get the warning tone; every other state uses the neutral tone.
		builder.AddComponentParameter(349, "Tone", claim.IsOpen ? "warn" : "neutral");
		builder.AddComponentParameter(350, "Class", "order-claim-state");
		builder.CloseComponent();
		if (claim.BookingName is { } booking)
		{
			builder.OpenElement(351, "span");
			builder.AddAttribute(352, "class", "pos-muted");
			builder.AddContent(353, booking);
			builder.CloseElement();
		}
		builder.CloseElement();

		builder.OpenElement(355, "span");
		builder.AddAttribute(356, "class", "pos-muted");
		// The text is chosen in this order: the invoice number when one is known, otherwise
		// whether the claim is matched to an invoice.
		builder.AddContent(357, claim.PurchaseInvoice != null
			? T.Format("Købsfaktura {0}", claim.PurchaseInvoice)
			: claim.IsMatched ? T["Matchet til en købsfaktura"] : T["Ikke matchet"]);
		builder.CloseElement();

		builder.OpenElement(359, "span");
		builder.AddAttribute(360, "class", "order-claim-actions");
		// While a close is waiting for confirmation, the warning and the confirm and cancel
		// buttons replace all the other actions.
		if (_closing == claim.Id)
		{
			builder.OpenElement(361, "span");
			builder.AddAttribute(362, "class", "pos-hint");
			builder.AddContent(363, T["Reklamationen er ikke koblet til en købsfaktura. Beløbet bliver på forkodens konto og skal afskrives manuelt. Luk reklamationen?"]);
			builder.CloseElement();
			builder.OpenElement(365, "button");
			builder.AddAttribute(366, "class", "pos-danger order-claim-close-yes");
			builder.AddAttribute(367, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => CloseClaimAsync(claim)));
			builder.AddContent(368, T["Ja, luk"]);
			builder.CloseElement();
			builder.OpenElement(370, "button");
			builder.AddAttribute(371, "class", "pos-secondary");
			builder.AddAttribute(372, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _closing = null));
			builder.AddContent(373, T["Annullér"]);
			builder.CloseElement();
		}
		else
		{
			// Each action button appears only when the matching flag on the claim allows it.
			if (claim.CanClose)
			{
				builder.OpenElement(374, "button");
				builder.AddAttribute(375, "class", "pos-secondary order-claim-close");
				builder.AddAttribute(376, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => CloseClaimAsync(claim)));
				builder.AddContent(377, T["Luk reklamation"]);
				builder.CloseElement();
			}

			if (claim.CanReopen)
			{
				builder.OpenElement(378, "button");
				builder.AddAttribute(379, "class", "pos-secondary order-claim-reopen");
				builder.AddAttribute(380, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ClaimActionAsync(() => Claims.SetOpenAsync(claim.Id, true))));
				builder.AddContent(381, T["Genåbn reklamation"]);
				builder.CloseElement();
			}

			if (claim.CanMarkHandledManually)
			{
				builder.OpenElement(382, "button");
				builder.AddAttribute(383, "class", "pos-secondary order-claim-handled");
				// MarkHandledManuallyAsync returns no message, so the wrapper returns null and the
				// error line is cleared.
				builder.AddAttribute(384, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ClaimActionAsync(async () => { await Claims.MarkHandledManuallyAsync(claim.Id); return null; })));
				builder.AddContent(385, T["Markér som håndteret manuelt"]);
				builder.CloseElement();
			}

			builder.OpenElement(386, "button");
			builder.AddAttribute(387, "class", "pos-secondary order-claim-appendices");
			// Only records the claim; the dialog is drawn at the end of BuildRenderTree.
			builder.AddAttribute(388, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _claimAppendices = claim));
			builder.AddContent(389, T["Vis bilag"]);
			builder.CloseElement();

			// Both an invoice id and a bound handler are needed before the open button is drawn.
			if (claim.PurchaseInvoiceId is { } purchaseInvoiceId && OnOpenDocument.HasDelegate)
			{
				builder.OpenElement(390, "button");
				builder.AddAttribute(391, "class", "pos-secondary order-claim-open-invoice");
				builder.AddAttribute(392, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnOpenDocument.InvokeAsync((DocumentKind.PurchaseInvoices, purchaseInvoiceId))));
				builder.AddContent(393, T["Åbn købsfaktura"]);
				builder.CloseElement();
			}

			if (claim.CanMatch)
			{
				builder.OpenElement(394, "button");
				builder.AddAttribute(395, "class", "pos-secondary order-claim-match");
				builder.AddAttribute(396, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => StartMatchAsync(claim)));
				builder.AddContent(397, T["Match købsfaktura"]);
				builder.CloseElement();
			}

			if (claim.CanUnmatch)
			{
				builder.OpenElement(398, "button");
				builder.AddAttribute(399, "class", "pos-secondary order-claim-unmatch");
				// Matching with null removes the claim's match.
				builder.AddAttribute(400, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ClaimActionAsync(() => Claims.MatchAsync(claim.Id, null))));
				builder.AddContent(401, T["Fjern match"]);
				builder.CloseElement();
			}
		}
		builder.CloseElement();

		builder.CloseElement();

		// The match area appears under the claim being matched; its cancel button only clears
		// _matching and keeps the fetched candidates.
		if (_matching == claim.Id)
		{
			builder.OpenElement(402, "div");
			builder.AddAttribute(403, "class", "pos-card-section order-claim-match-lines");
			if (_candidates == null)
			{
				builder.OpenElement(404, "p");
				builder.AddAttribute(405, "class", "pos-muted");
				builder.AddContent(406, T["Henter …"]);
				builder.CloseElement();
			}
			else if (_candidates.GetValueOrDefault(claim.Id) is not { Count: > 0 } lines)
			{
				builder.OpenElement(407, "p");
				builder.AddAttribute(408, "class", "pos-muted");
				builder.AddContent(409, T["Ingen købsfaktura har en kreditlinje med produktet."]);
				builder.CloseElement();
			}
			else
			{
				foreach (var line in lines)
				{
					builder.OpenElement(410, "button");
					builder.AddAttribute(411, "class", "pos-notification-order order-claim-match-line");
					// Lines that need splitting are disabled and cannot be matched from this view.
					builder.AddAttribute(412, "disabled", line.NeedsSplit);
					// Clicking a line matches it through ClaimActionAsync, which closes the match
					// area and reloads the claims.
					builder.AddAttribute(413, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ClaimActionAsync(() => Claims.MatchAsync(claim.Id, line))));
					builder.OpenElement(414, "span");
					builder.AddContent(415, T.Format("Købsfaktura {0}", line.Invoice));
					builder.CloseElement();
					builder.OpenElement(417, "span");
					builder.AddContent(418, line.Name);
					builder.CloseElement();
					builder.OpenElement(420, "span");
					builder.AddAttribute(421, "class", "pos-muted");
					builder.AddContent(422, line.NeedsSplit
						? T["Linjen skal deles - match i Sapera"]
						: T.Format("{0} af {1} stk.", line.Quantity.ToString("0.##", Danish), line.Left.ToString("0.##", Danish)));
					builder.CloseElement();
					builder.CloseElement();
				}
			}
			builder.OpenElement(423, "button");
			builder.AddAttribute(424, "class", "pos-secondary");
			builder.AddAttribute(425, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _matching = null));
			builder.AddContent(426, T["Annullér"]);
			builder.CloseElement();
			builder.CloseElement();
		}
	};
}
