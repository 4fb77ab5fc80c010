/*
 * Runs the page in the till for moving stock to another store, built by hand in BuildRenderTree
 * from the page's own fields. LoadAsync fetches the drafts and opens the remembered draft, or the
 * only one. Products come in through the barcode entry point or the picker and pass through
 * PickedAsync. PickedAsync either asks for a serial-numbered instance, raises an existing line's
 * count by one, or adds a new line. The set of ticked line ids drives sending and deleting, and
 * every call to Transfers is wrapped in RunAsync, which sets the busy flag and turns exceptions
 * into the error text.
 */
using Qualara.Inventory.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System.Globalization;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>
///     Lageroverførsel fra kassen: butikkens egne kladder, hvor varerne lægges på
///     med stregkode eller søgning, og de markerede linjer overføres til den valgte butik.
///     Butikkens <b>Sendte overførsler</b> kan også ses.
/// </summary>
public class StockTransfersPage : ComponentBase
{
	/// <summary>
	/// Ids of the ticked lines. OpenDraftAsync and ReloadLinesAsync intersect it with the current
	/// line ids, so it never holds ids that are no longer shown. It is emptied on a draft switch
	/// and after a successful send or delete.
	/// </summary>
	private readonly HashSet<int> _ticked = [];

	/// <summary>
	/// Null means not loaded yet and renders a "loading" text. After a draft is deleted, _lines is
	/// set back to null together with _draft.
	/// </summary>
	private IReadOnlyList<TransferDraft>? _drafts;
	private TransferDraft? _draft;
	private bool _confirmDeleteDraft;
	private IReadOnlyList<TransferLine>? _lines;
	private IReadOnlyList<SentTransfer>? _sent;
	/// <summary>
	/// Chooses the tab. _sent is fetched only when that tab is opened, or on a reload while it is
	/// showing.
	/// </summary>
	private bool _sentView;

	/// <summary>
	/// While true, the ProductPicker overlay is rendered after the page section.
	/// </summary>
	private bool _picking;

	/// <summary>Prisrettelsen af den åbne linje.</summary>
	private PriceEdit? _pricing;

	/// <summary>
	/// Holds the state of the create form. _newTo is kept apart from the page's current destination
	/// and is copied into it only when the draft is actually created.
	/// </summary>
	private bool _creating;
	private string? _newName;
	private int _newTo;

	// Modtagerbutik og den fundne produktforekomst, der mangler et nummer.

	private int _to;

	/// <summary>
	/// Holds the picked product that needs a serial-numbered instance, together with the instances
	/// to choose from. The list can be empty, in which case only a message and a cancel link are
	/// shown.
	/// </summary>
	private (ProductHit Hit, IReadOnlyList<ProductInstanceOption> Choice)? _instanceChoice;
	/// <summary>
	/// _busy disables most buttons while a RunAsync operation is in flight. _error and _message are
	/// shown above the tabs.
	/// </summary>
	private bool _busy;
	private string? _error;
	private string? _message;

	[Inject] private RegisterAccess Access { get; set; } = default!;
	[Inject] private SnapshotCatalog Catalog { get; set; } = default!;
	[Inject] private StockTransfers Transfers { get; set; } = default!;
	[Inject] private UiErrors Errors { get; set; } = default!;
	[Inject] private Texts T { get; set; } = default!;

	/// <summary>De øvrige butikker end kassens egen.</summary>
	private IReadOnlyList<NamedItem> OtherStores =>
		Catalog.OrganizationalUnits().Where(it => it.Id > 0 && it.Id != Access.OrganizationalUnitId).ToList();

	/// <summary>
	/// Gives the open draft's destination, else the first other store, else 0. A value of 0 means
	/// no store is available, and AddAsync refuses to add lines while the destination is 0.
	/// </summary>
	private int DefaultTo => _draft?.ToOrganizationalUnitId ?? OtherStores.FirstOrDefault()?.Id ?? 0;

	protected override async Task OnInitializedAsync()
	{
		// _newTo is seeded before the first load, so the create form has a store even if it is
		// opened before any draft.
		_newTo = DefaultTo;
		await LoadAsync();
	}

	// ---- visningen -----------------------------------------------------------------

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		// Sequence numbers are literal per call site so Blazor's diff can match elements between
		// renders. Any new element or attribute needs a number not already used in this component.
		builder.OpenElement(0, "section");
		builder.AddAttribute(1, "class", "pos-page transfers-page");

		builder.OpenElement(2, "div");
		builder.AddAttribute(3, "class", "pos-page-head");
		builder.OpenElement(4, "h2");
		builder.AddContent(5, T["Lageroverførsel"]);
		builder.OpenComponent<HelpLink>(6);
		builder.AddComponentParameter(7, "Tag", "ScreenStockTransferDraftList");
		builder.CloseComponent();
		builder.CloseElement();

		builder.OpenElement(9, "div");
		builder.AddAttribute(10, "class", "pos-tabs transfers-tabs");
		builder.OpenElement(11, "button");
		builder.AddAttribute(12, "class", "pos-tab transfers-drafts-tab " + (!_sentView ? "pos-tab-on" : ""));
		// The drafts tab only flips the flag, because the drafts are already loaded. The sent tab
		// fetches its list through ShowSentAsync.
		builder.AddAttribute(13, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _sentView = false; }));
		builder.AddContent(14, T["Kladder"]);
		builder.CloseElement();
		builder.OpenElement(16, "button");
		builder.AddAttribute(17, "class", "pos-tab transfers-sent-tab " + (_sentView ? "pos-tab-on" : ""));
		builder.AddAttribute(18, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ShowSentAsync));
		builder.AddContent(19, T["Sendte overførsler"]);
		builder.CloseElement();
		builder.CloseElement();

		builder.OpenElement(21, "button");
		builder.AddAttribute(22, "class", "pos-secondary pos-icon-button");
		builder.AddAttribute(23, "data-hotkey", "F5");
		builder.AddAttribute(24, "title", T["Opdatér"]);
		builder.AddAttribute(25, "disabled", _busy);
		// Refresh, including the F5 hotkey, runs the full LoadAsync. That reloads the drafts and
		// re-fetches the open draft's lines.
		builder.AddAttribute(26, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, LoadAsync));
		builder.OpenComponent<Icon>(27);
		builder.AddComponentParameter(28, "Name", "refresh");
		builder.CloseComponent();
		builder.CloseElement();
		builder.CloseElement();

		if (_error != null)
		{
			builder.OpenElement(29, "p");
			builder.AddAttribute(30, "class", "pos-error");
			builder.AddContent(31, _error);
			builder.CloseElement();
		}

		if (_message != null)
		{
			builder.OpenElement(32, "p");
			builder.AddAttribute(33, "class", "pos-hint transfers-message");
			builder.AddContent(34, _message);
			builder.CloseElement();
		}

		if (_sentView)
		{
			BuildSent(builder);
		}
		else
		{
			BuildDrafts(builder);
		}

		builder.CloseElement();

		// The picker is emitted after the page section is closed, so it sits beside the page
		// rather than inside the active tab.
		if (_picking)
		{
			builder.OpenComponent<ProductPicker>(316);
			builder.AddComponentParameter(317, "OnPick", EventCallback.Factory.Create<ProductHit>(this, PickedAsync));
			builder.AddComponentParameter(318, "OnClose", EventCallback.Factory.Create(this, () => { _picking = false; }));
			builder.CloseComponent();
		}
	}

	/// <summary>
	/// There are three states. Null shows a loading text, an empty list shows a "nothing sent"
	/// text, and otherwise there is one row per transfer.
	/// </summary>
	private void BuildSent(RenderTreeBuilder builder)
	{
		if (_sent == null)
		{
			builder.OpenElement(35, "p");
			builder.AddAttribute(36, "class", "pos-muted");
			builder.AddContent(37, T["Henter overførsler …"]);
			builder.CloseElement();
			return;
		}

		if (_sent.Count == 0)
		{
			builder.OpenElement(38, "p");
			builder.AddAttribute(39, "class", "pos-muted");
			builder.AddContent(40, T["Butikken har ikke sendt nogen overførsler."]);
			builder.CloseElement();
			return;
		}

		foreach (var transfer in _sent)
		{
			builder.OpenElement(41, "div");
			builder.AddAttribute(42, "class", "pos-history-row transfers-sent");
			builder.OpenElement(43, "span");
			builder.AddAttribute(44, "class", "pos-history-number");
			// The timestamp is converted to local time and shown with the culture's short date and
			// time pattern "g".
			builder.AddContent(45, transfer.At.ToLocalTime().ToString("g", CultureInfo.CurrentCulture));
			builder.CloseElement();
			builder.OpenElement(47, "span");
			builder.AddContent(48, transfer.Draft);
			builder.CloseElement();
			builder.OpenElement(50, "span");
			builder.AddAttribute(51, "class", "pos-muted");
			builder.AddContent(52, T.Format("{0} linjer", transfer.Lines));
			builder.CloseElement();
			if (transfer.IsClickAndCollect)
			{
				builder.OpenElement(53, "span");
				builder.AddAttribute(54, "class", "pos-badge");
				builder.AddContent(55, T["Click & collect"]);
				builder.CloseElement();
			}

			builder.CloseElement();
		}
	}

	/// <summary>
	/// Renders the draft chips and the optional create form. If a draft is open, it also renders
	/// its header, the confirm panels and the lines table with its actions.
	/// </summary>
	private void BuildDrafts(RenderTreeBuilder builder)
	{
		builder.OpenElement(56, "div");
		builder.AddAttribute(57, "class", "transfers-chips");
		if (_drafts == null)
		{
			builder.OpenElement(58, "span");
			builder.AddAttribute(59, "class", "pos-muted");
			builder.AddContent(60, T["Henter kladder …"]);
			builder.CloseElement();
		}
		else
		{
			foreach (var draft in _drafts)
			{
				builder.OpenElement(61, "button");
				// The chip is compared by Id rather than by reference, because every reload
				// replaces the draft objects.
				builder.AddAttribute(62, "class", "pos-chip transfers-draft " + (draft.Id == _draft?.Id ? "pos-chip-on" : ""));
				builder.AddAttribute(63, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenAsync(draft)));
				builder.AddContent(64, T.Format("{0} · {1} linjer", draft.Name, draft.LineCount));
				builder.CloseElement();
			}

			builder.OpenElement(65, "button");
			builder.AddAttribute(66, "class", "pos-chip transfers-new-draft");
			builder.AddAttribute(67, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, StartCreate));
			builder.OpenComponent<Icon>(68);
			builder.AddComponentParameter(69, "Name", "plus");
			builder.AddComponentParameter(70, "Size", 14);
			builder.CloseComponent();
			builder.AddContent(71, T["Ny kladde"]);
			builder.CloseElement();
		}

		builder.CloseElement();

		if (_creating)
		{
			builder.OpenElement(72, "div");
			builder.AddAttribute(73, "class", "pos-card-section transfers-create");
			builder.OpenElement(74, "input");
			builder.AddAttribute(75, "class", "pos-field transfers-new-name");
			builder.AddAttribute(76, "placeholder", T["Kladdens navn"]);
			// BindConverter, CreateBinder and SetUpdatesAttributeName together do what @bind does
			// on the change event.
			builder.AddAttribute(77, "value", BindConverter.FormatValue(_newName));
			builder.AddAttribute(78, "onchange",
				EventCallback.Factory.CreateBinder(this, (string? value) => { _newName = value; }, _newName));
			builder.SetUpdatesAttributeName("value");
			builder.CloseElement();
			builder.OpenElement(80, "select");
			builder.AddAttribute(81, "class", "pos-field transfers-new-to");
			builder.AddAttribute(82, "value", BindConverter.FormatValue(_newTo));
			builder.AddAttribute(83, "onchange",
				EventCallback.Factory.CreateBinder(this, (int value) => { _newTo = value; }, _newTo));
			builder.SetUpdatesAttributeName("value");
			foreach (var store in OtherStores)
			{
				builder.OpenElement(84, "option");
				builder.AddAttribute(85, "value", store.Id);
				builder.AddContent(86, store.Name);
				builder.CloseElement();
			}

			builder.CloseElement();
			builder.OpenElement(88, "div");
			builder.AddAttribute(89, "class", "pos-actions");
			builder.OpenElement(90, "button");
			builder.AddAttribute(91, "class", "pos-secondary");
			builder.AddAttribute(92, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _creating = false; }));
			builder.AddContent(93, T["Annullér"]);
			builder.CloseElement();
			builder.OpenElement(95, "button");
			builder.AddAttribute(96, "class", "pos-primary transfers-create-yes");
			// Create stays disabled while the name is empty or whitespace. StartCreate pre-fills a
			// suggested name.
			builder.AddAttribute(97, "disabled", _busy || string.IsNullOrWhiteSpace(_newName));
			builder.AddAttribute(98, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CreateDraftAsync));
			builder.AddContent(99, T["Opret"]);
			builder.CloseElement();
			builder.CloseElement();
			builder.CloseElement();
		}

		// The open draft is held in a local so that the delete confirmation deletes the draft that
		// was rendered, even if _draft changes before the click.
		var open = _draft;
		if (open == null)
		{
			// The "choose a draft" hint is shown only when drafts exist. With none, the chip row
			// with "new draft" is all the user sees.
			if (_drafts is { Count: > 0 })
			{
				builder.OpenElement(313, "p");
				builder.AddAttribute(314, "class", "pos-muted");
				builder.AddContent(315, T["Vælg en kladde."]);
				builder.CloseElement();
			}

			return;
		}

		builder.OpenElement(100, "div");
		builder.AddAttribute(101, "class", "transfers-add");
		builder.OpenElement(102, "button");
		builder.AddAttribute(103, "class", "pos-secondary transfers-add-product");
		builder.AddAttribute(104, "disabled", _busy);
		builder.AddAttribute(105, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _picking = true; }));
		builder.OpenComponent<Icon>(106);
		builder.AddComponentParameter(107, "Name", "search");
		builder.AddComponentParameter(108, "Size", 18);
		builder.CloseComponent();
		builder.AddContent(109, T["Scan eller søg produkt"]);
		builder.CloseElement();
		builder.OpenElement(111, "span");
		builder.AddAttribute(112, "class", "pos-muted");
		builder.AddContent(113, T["Fra"]);
		builder.AddContent(114, " ");
		builder.OpenElement(115, "strong");
		builder.AddContent(116, StoreName(Access.OrganizationalUnitId));
		builder.CloseElement();
		builder.CloseElement();
		builder.OpenElement(118, "label");
		builder.AddAttribute(119, "class", "transfers-to");
		builder.AddContent(120, T["Til"]);
		builder.OpenElement(122, "select");
		builder.AddAttribute(123, "class", "pos-field transfers-to-store");
		// _to is the destination used for lines added from now on. Each line keeps its own
		// destination, which is shown in the line's "from → to" column.
		builder.AddAttribute(124, "value", BindConverter.FormatValue(_to));
		builder.AddAttribute(125, "onchange",
			EventCallback.Factory.CreateBinder(this, (int value) => { _to = value; }, _to));
		builder.SetUpdatesAttributeName("value");
		foreach (var store in OtherStores)
		{
			builder.OpenElement(126, "option");
			builder.AddAttribute(127, "value", store.Id);
			builder.AddContent(128, store.Name);
			builder.CloseElement();
		}

		builder.CloseElement();
		builder.CloseElement();
		builder.OpenElement(130, "span");
		builder.AddAttribute(131, "class", "pos-muted");
		builder.AddContent(132, T.Format("Pris: {0}",
			StockTransfers.PriceKindName(open.PriceKind ?? StockTransferEntrySalesPriceKind.SalesPrice)));
		builder.CloseElement();
		builder.OpenElement(134, "button");
		builder.AddAttribute(135, "class", "pos-secondary pos-danger transfers-delete-draft");
		builder.AddAttribute(136, "disabled", _busy);
		builder.AddAttribute(137, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _confirmDeleteDraft = true; }));
		builder.AddContent(138, T["Slet kladde"]);
		builder.CloseElement();
		builder.CloseElement();

		if (_confirmDeleteDraft)
		{
			builder.OpenElement(139, "div");
			builder.AddAttribute(140, "class", "pos-card-section ledger-confirm transfers-delete-draft-confirm");
			builder.OpenElement(141, "span");
			builder.AddContent(142, T.Format("Skal kladden «{0}» slettes?", open.Name));
			builder.CloseElement();
			builder.OpenElement(144, "button");
			builder.AddAttribute(145, "class", "pos-secondary");
			builder.AddAttribute(146, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _confirmDeleteDraft = false; }));
			builder.AddContent(147, T["Nej"]);
			builder.CloseElement();
			builder.OpenElement(149, "button");
			builder.AddAttribute(150, "class", "pos-primary pos-danger transfers-delete-draft-yes");
			builder.AddAttribute(151, "disabled", _busy);
			builder.AddAttribute(152, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => DeleteDraftAsync(open)));
			builder.AddContent(153, T["Slet kladde"]);
			builder.CloseElement();
			builder.CloseElement();
		}

		// Each instance button adds the line with that instance id through AddAsync, which also
		// clears this panel.
		if (_instanceChoice is { } choice)
		{
			builder.OpenElement(154, "div");
			builder.AddAttribute(155, "class", "pos-card-section transfers-instances");
			builder.OpenElement(156, "span");
			builder.AddContent(157, T.Format("Vælg serienummervaren af {0}:", choice.Hit.Name));
			builder.CloseElement();
			if (choice.Choice.Count == 0)
			{
				builder.OpenElement(158, "span");
				builder.AddAttribute(159, "class", "pos-muted");
				builder.AddContent(160, T["Ingen serienummervarer på lager."]);
				builder.CloseElement();
			}

			foreach (var option in choice.Choice)
			{
				builder.OpenElement(161, "button");
				builder.AddAttribute(162, "class", "pos-secondary transfers-instance");
				builder.AddAttribute(163, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddAsync(choice.Hit, option.Id)));
				builder.AddContent(164, option.Label);
				builder.CloseElement();
			}

			builder.OpenElement(165, "button");
			builder.AddAttribute(166, "class", "pos-link");
			builder.AddAttribute(167, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _instanceChoice = null; }));
			builder.AddContent(168, T["Annullér"]);
			builder.CloseElement();
			builder.CloseElement();
		}

		// A null _lines means the lines are still loading, so the table and the send and delete
		// actions are not rendered.
		if (_lines == null)
		{
			builder.OpenElement(169, "p");
			builder.AddAttribute(170, "class", "pos-muted");
			builder.AddContent(171, T["Henter linjer …"]);
			builder.CloseElement();
			return;
		}

		if (_lines.Count == 0)
		{
			builder.OpenElement(172, "p");
			builder.AddAttribute(173, "class", "pos-muted");
			builder.AddContent(174, T["Scan produkter for at lægge dem i kladden."]);
			builder.CloseElement();
			return;
		}

		builder.OpenElement(175, "div");
		builder.AddAttribute(176, "class", "transfers-lines");
		builder.OpenElement(177, "div");
		builder.AddAttribute(178, "class", "transfers-line transfers-line-head");
		builder.OpenElement(179, "input");
		builder.AddAttribute(180, "type", "checkbox");
		builder.AddAttribute(181, "title", T["Markér alle"]);
		// The select-all box is checked only when every line is ticked. Because _ticked is kept to
		// the current line ids, equal counts mean all lines are ticked.
		builder.AddAttribute(182, "checked", _ticked.Count == _lines.Count);
		// For a checkbox the change value is a bool, so "is true" reads both the ticked state and
		// the unticked one, which becomes false.
		builder.AddAttribute(183, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, (ChangeEventArgs e) => TickAll(e.Value is true)));
		builder.CloseElement();
		builder.OpenElement(185, "span");
		builder.AddContent(186, T["Produkt"]);
		builder.CloseElement();
		builder.OpenElement(188, "span");
		builder.AddContent(189, T["Fra → til"]);
		builder.CloseElement();
		builder.OpenElement(191, "span");
		builder.AddContent(192, T["Lokation"]);
		builder.CloseElement();
		builder.OpenElement(194, "span");
		builder.AddAttribute(195, "class", "transfers-num");
		builder.AddContent(196, T["På lager"]);
		builder.CloseElement();
		builder.OpenElement(198, "span");
		builder.AddAttribute(199, "class", "transfers-num");
		builder.AddContent(200, T["Antal"]);
		builder.CloseElement();
		builder.OpenElement(202, "span");
		builder.AddAttribute(203, "class", "transfers-num");
		builder.AddContent(204, T["Pris"]);
		builder.CloseElement();
		builder.AddMarkupContent(205, "<span></span>");
		builder.CloseElement();

		foreach (var line in _lines)
		{
			BuildLine(builder, line);
		}

		builder.CloseElement();

		builder.OpenElement(296, "div");
		builder.AddAttribute(297, "class", "pos-card-actions transfers-actions");
		builder.OpenElement(298, "button");
		builder.AddAttribute(299, "class", "pos-primary transfers-send");
		// Sending needs a connection and at least one tick. Deleting lines needs only a tick.
		builder.AddAttribute(300, "disabled", _busy || !Access.IsOnline || _ticked.Count == 0);
		builder.AddAttribute(301, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, SendAsync));
		builder.AddContent(302, T.Format("Overfør markerede ({0})", _ticked.Count));
		builder.CloseElement();
		builder.OpenElement(304, "button");
		builder.AddAttribute(305, "class", "pos-secondary transfers-delete");
		builder.AddAttribute(306, "disabled", _busy || _ticked.Count == 0);
		builder.AddAttribute(307, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, DeleteAsync));
		builder.AddContent(308, T["Slet linje"]);
		builder.CloseElement();
		builder.OpenElement(310, "span");
		builder.AddAttribute(311, "class", "pos-muted");
		builder.AddContent(312, T["Den modtagende butik ser linjerne som 'Overført' i sin lagerkladde og kan afvise dem."]);
		builder.CloseElement();
		builder.CloseElement();
	}

	/// <summary>
	/// Renders one grid row of the lines table. Below it comes the price editor, but only for the
	/// line whose price is being edited.
	/// </summary>
	private void BuildLine(RenderTreeBuilder builder, TransferLine line)
	{
		// Stock is read from the catalog at render time, so it shows current stock in this store.
		// It is null when the product cannot be found.
		var stock = Stock(line);
		builder.OpenElement(206, "div");
		builder.AddAttribute(207, "class", "transfers-line");
		builder.AddAttribute(208, "data-line", line.Id);
		builder.OpenElement(209, "input");
		builder.AddAttribute(210, "type", "checkbox");
		builder.AddAttribute(211, "class", "transfers-tick");
		builder.AddAttribute(212, "checked", _ticked.Contains(line.Id));
		builder.AddAttribute(213, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, (ChangeEventArgs e) => Tick(line.Id, e.Value is true)));
		builder.CloseElement();
		builder.OpenElement(215, "span");
		builder.AddContent(216, line.Name);
		builder.AddMarkupContent(217, "<br>");
		builder.OpenElement(218, "span");
		builder.AddAttribute(219, "class", "pos-muted");
		builder.AddContent(220, line.Serial != null ? T.Format("Serienr. {0}", line.Serial) : line.Identifier);
		builder.CloseElement();
		builder.CloseElement();
		builder.OpenElement(222, "span");
		builder.AddContent(223, StoreName(line.FromOrganizationalUnitId));
		builder.AddMarkupContent(224, " → ");
		builder.AddContent(225, StoreName(line.ToOrganizationalUnitId));
		builder.CloseElement();
		builder.OpenElement(227, "span");
		builder.AddContent(228, line.FromLocation);
		builder.AddMarkupContent(229, " → ");
		builder.AddContent(230, line.ToLocation);
		builder.CloseElement();
		builder.OpenElement(232, "span");
		// A lifted comparison with null is false. Unknown stock shows "–" without the error
		// colour, while 0 or negative stock is shown in red.
		builder.AddAttribute(233, "class", "transfers-num " + (stock <= 0 ? "pos-error-text" : ""));
		// The format "0.##" keeps at most two decimals and drops trailing zeros, so 3.456 shows as
		// 3.46 and 2.50 as 2.5, with the culture's decimal separator.
		builder.AddContent(234, stock?.ToString("0.##", CultureInfo.CurrentCulture) ?? "–");
		builder.CloseElement();
		builder.OpenElement(236, "span");
		builder.AddAttribute(237, "class", "transfers-num");
		// Only lines without an instance get an editable count. Serial-numbered lines show their
		// count as plain text.
		if (line.InstanceId == null)
		{
			builder.OpenElement(238, "input");
			builder.AddAttribute(239, "class", "pos-field transfers-count");
			builder.AddAttribute(240, "type", "text");
			builder.AddAttribute(241, "inputmode", "decimal");
			builder.AddAttribute(242, "value", line.Count.ToString("0.##", CultureInfo.CurrentCulture));
			builder.AddAttribute(243, "disabled", _busy);
			// The raw input value is passed on unparsed. SetCountAsync parses it and rejects
			// anything not above zero.
			builder.AddAttribute(244, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, (ChangeEventArgs e) => SetCountAsync(line, e.Value)));
			builder.CloseElement();
		}
		else
		{
			builder.AddContent(245, line.Count.ToString("0.##", CultureInfo.CurrentCulture));
		}

		builder.CloseElement();
		builder.OpenElement(247, "span");
		builder.AddAttribute(248, "class", "transfers-num transfers-price");
		builder.AddAttribute(249, "title", StockTransfers.PriceKindName(line.PriceKind));
		// The price is shown as "N2", with two decimals and group separators. The tooltip names
		// the price kind.
		builder.AddContent(250, line.SalesPrice.ToString("N2", CultureInfo.CurrentCulture));
		if (line.IsPriceManual)
		{
			builder.OpenElement(251, "span");
			builder.AddAttribute(252, "class", "pos-tag");
			builder.AddContent(253, T["rettet"]);
			builder.CloseElement();
		}

		builder.CloseElement();
		builder.OpenElement(255, "button");
		builder.AddAttribute(256, "class", "pos-link transfers-line-more");
		builder.AddAttribute(257, "title", T["Pris"]);
		builder.AddAttribute(258, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenPrice(line)));
		builder.AddMarkupContent(259, "⋯");
		builder.CloseElement();
		builder.CloseElement();

		// Lines are matched by Id, so only the line being edited gets the editor panel. Opening
		// another line's editor replaces this one.
		if (_pricing?.Line.Id != line.Id)
		{
			return;
		}

		builder.OpenElement(260, "div");
		builder.AddAttribute(261, "class", "pos-card-section transfers-price-edit");
		builder.OpenElement(262, "label");
		builder.AddContent(263, T["Pristype"]);
		builder.OpenElement(265, "select");
		builder.AddAttribute(266, "class", "pos-field transfers-price-kind");
		// The "!" holds because the check above only passes when _pricing is not null.
		builder.AddAttribute(267, "value", BindConverter.FormatValue(_pricing!.Kind));
		builder.AddAttribute(268, "onchange",
			EventCallback.Factory.CreateBinder(this,
				(StockTransferEntrySalesPriceKind value) => { _pricing!.Kind = value; }, _pricing.Kind));
		builder.SetUpdatesAttributeName("value");
		// The options come from StockTransfers.PriceKinds as pairs of kind and display name.
		foreach (var (kind, name) in StockTransfers.PriceKinds)
		{
			builder.OpenElement(269, "option");
			builder.AddAttribute(270, "value", kind);
			builder.AddContent(271, name);
			builder.CloseElement();
		}

		builder.CloseElement();
		builder.CloseElement();
		builder.OpenElement(273, "label");
		// The label says that a blank price falls back to the price from the price kind.
		// SavePriceAsync sends null in that case.
		builder.AddContent(274, T["Pris (tom = efter pristypen)"]);
		builder.OpenElement(276, "input");
		builder.AddAttribute(277, "class", "pos-field transfers-price-typed");
		builder.AddAttribute(278, "type", "text");
		builder.AddAttribute(279, "inputmode", "decimal");
		builder.AddAttribute(280, "value", BindConverter.FormatValue(_pricing.Typed));
		builder.AddAttribute(281, "onchange",
			EventCallback.Factory.CreateBinder(this, (string? value) => { _pricing!.Typed = value; }, _pricing.Typed));
		builder.SetUpdatesAttributeName("value");
		builder.CloseElement();
		builder.CloseElement();
		builder.OpenElement(283, "div");
		builder.AddAttribute(284, "class", "pos-actions");
		builder.OpenElement(285, "button");
		builder.AddAttribute(286, "class", "pos-secondary");
		builder.AddAttribute(287, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _pricing = null; }));
		builder.AddContent(288, T["Annullér"]);
		builder.CloseElement();
		builder.OpenElement(290, "button");
		builder.AddAttribute(291, "class", "pos-primary transfers-price-save");
		builder.AddAttribute(292, "disabled", _busy);
		builder.AddAttribute(293, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, SavePriceAsync));
		builder.AddContent(294, T["Gem"]);
		builder.CloseElement();
		builder.CloseElement();
		builder.CloseElement();
	}

	/// <summary>
	/// When a store id is not in the catalog, the id itself is shown, so 7 shows as "7".
	/// </summary>
	private string StoreName(int id) => Catalog.OrganizationalUnits().FirstOrDefault(it => it.Id == id)?.Name ?? $"{id}";

	/// <summary>
	///     Lagerbeholdningen i butikken på overførselslinjens produkt – som den er nu,
	///     ikke da linjen blev lagt på.
	/// </summary>
	private decimal? Stock(TransferLine line)
	{
		// An InvalidOperationException from GetProduct is taken as "product unknown" and gives
		// null. BuildLine renders null as "–".
		try
		{
			return Catalog.GetProduct(line.ProductId, line.VariantId).Stock;
		}
		catch (InvalidOperationException)
		{
			return null;
		}
	}

	// ---- scanning ------------------------------------------------------------------

	/// <summary>Lægger varen med den scannede stregkode på den åbne kladde.</summary>
	public async Task ScanAsync(string code)
	{
		// The public entry point is called from outside Blazor's event handling. It is therefore
		// marshalled onto the renderer with InvokeAsync and calls StateHasChanged itself on every
		// path.
		await InvokeAsync(async () =>
		{
			_error = null;
			_message = null;
			if (_draft == null)
			{
				_error = T["Vælg en kladde, før du scanner."];
				StateHasChanged();
				return;
			}

			// FindByBarcode returns null when no product has the code, and the code is then echoed
			// in the error text.
			var hit = Catalog.FindByBarcode(code);
			if (hit == null)
			{
				_error = T.Format("Ingen produkter med stregkoden {0}.", code);
				StateHasChanged();
				return;
			}

			await PickedAsync(hit);
			StateHasChanged();
		});
	}

	/// <summary>
	/// The current draft is reopened only if its id is still in the reloaded list, so its lines are
	/// re-fetched as well.
	/// </summary>
	private Task LoadAsync() => RunAsync(async () =>
	{
		_drafts = await Transfers.DraftsAsync();
		if (_draft != null)
		{
			var reloaded = _drafts.FirstOrDefault(it => it.Id == _draft.Id);
			if (reloaded != null)
			{
				await OpenDraftAsync(reloaded);
			}
		}

		// Er der kun én kladde, åbnes den.

		if (_draft == null && _drafts.Count == 1)
		{
			await OpenDraftAsync(_drafts[0]);
		}

		// Sent transfers are re-fetched only while that tab is showing. Otherwise they load when
		// the tab is opened.
		if (_sentView)
		{
			_sent = await Transfers.SentAsync();
		}
	});

	// ---- kladden -------------------------------------------------------------------

	private Task OpenAsync(TransferDraft draft) => RunAsync(() => OpenDraftAsync(draft));

	/// <summary>
	/// Switching to another draft clears the ticks and picks a destination in order: the draft's
	/// own destination, else the current _to if it is set, else the first other store. With _to =
	/// 0, no destination on the draft and other stores 3 and 5, _to becomes 3. Reopening the same
	/// draft keeps _to and the ticks.
	/// </summary>
	private async Task OpenDraftAsync(TransferDraft draft)
	{
		if (_draft?.Id != draft.Id)
		{
			_ticked.Clear();
			_to = draft.ToOrganizationalUnitId ?? (_to == 0 ? OtherStores.FirstOrDefault()?.Id ?? 0 : _to);
		}

		_draft = draft;
		// Any open price editor or instance choice belongs to the previous lines and is closed
		// before the new lines arrive.
		_pricing = null;
		_instanceChoice = null;
		_lines = await Transfers.LinesAsync(draft.Id);
		// After fetching, ticks for lines that no longer exist are dropped.
		_ticked.IntersectWith(_lines.Select(it => it.Id));
	}

	private void StartCreate()
	{
		_newTo = DefaultTo;
		// The suggested name is "Til" plus the store name, based on DefaultTo and not on the
		// current _to.
		var name = T.Format("Til {0}", StoreName(_newTo));

		_creating = true;
		_newName = name;
	}

	private Task ShowSentAsync()
	{
		// The flag is set before the fetch, so the tab switches at once and shows its loading text
		// while _sent is still null.
		_sentView = true;

		return RunAsync(async () => { _sent = await Transfers.SentAsync(); });
	}

	/// <summary>
	/// Creates the draft and reloads the list, then opens the new draft by the id the service
	/// returned. _to is set from the form before OpenDraftAsync runs. A draft with no destination
	/// therefore keeps the chosen store, because a non-zero _to is retained.
	/// </summary>
	private Task CreateDraftAsync() => RunAsync(async () =>
	{
		// The create button is disabled while the name is blank, so the empty-string fallback only
		// satisfies the nullable type.
		var id = await Transfers.CreateDraftAsync(_newName ?? "");
		_to = _newTo;
		_creating = false;
		_drafts = await Transfers.DraftsAsync();
		var draft = _drafts.FirstOrDefault(it => it.Id == id);
		if (draft != null)
		{
			await OpenDraftAsync(draft);
		}
	});

	private Task DeleteDraftAsync(TransferDraft draft)
	{
		return RunAsync(async () =>
		{
			// The confirmation closes first, so it stays closed even if the delete fails. In that
			// case _draft and _lines are left as they were.
			_confirmDeleteDraft = false;
			await Transfers.DeleteDraftAsync(draft.Id);
			_draft = null;
			_lines = null;
			_drafts = await Transfers.DraftsAsync();
			_message = T.Format("Kladden «{0}» er slettet.", draft.Name);
		});
	}

	// ---- linjerne ------------------------------------------------------------------

	private async Task PickedAsync(ProductHit hit)
	{
		// The picker is closed first. Products that need an instance stop here and wait for a
		// choice in the instance panel.
		_picking = false;
		var detail = Catalog.GetProduct(hit.ProductId, hit.VariantId);
		if (detail.RequiresInstance)
		{
			_instanceChoice = (hit, Catalog.Instances(hit.ProductId, hit.VariantId));

			return;
		}

		// Findes varen allerede som linje til samme butik, tælles den op i stedet.

		var line = _lines?.FirstOrDefault(it =>
			it.ProductId == hit.ProductId && it.VariantId == hit.VariantId && it.InstanceId == null &&
			it.ToOrganizationalUnitId == _to);
		// A line with the same product and variant, no instance and the current destination gets
		// its count raised by one instead of a new line. With a count of 2, a second scan sets it
		// to 3.
		if (line != null)
		{
			await RunAsync(async () =>
			{
				await Transfers.SetCountAsync(line.Id, line.Count + 1);
				await ReloadLinesAsync();
			});

			return;
		}

		await AddAsync(hit, null);
	}

	/// <summary>
	/// Adds one unit with the product's VAT rate. It does nothing without an open draft and shows
	/// an error while no destination store is set.
	/// </summary>
	private Task AddAsync(ProductHit hit, int? instanceId) =>
		RunAsync(async () =>
		{
			_instanceChoice = null;
			if (_draft == null)
			{
				return;
			}

			if (_to == 0)
			{
				_error = T["Vælg den butik, der skal have varerne."];
				return;
			}

			await Transfers.AddAsync(_draft, hit.ProductId, hit.VariantId, instanceId, _to, 1,
				VatRate(hit.ProductId, hit.VariantId));
			await ReloadLinesAsync();
		});

	private Task SetCountAsync(TransferLine line, object? value)
	{
		return RunAsync(async () =>
		{
			// The count is parsed with the current culture and NumberStyles.Number, so "2,5" in a
			// Danish culture gives 2.5. Text that does not parse, 0 and negative numbers all give
			// the same error, and nothing is saved.
			if (!decimal.TryParse(value?.ToString(), NumberStyles.Number, CultureInfo.CurrentCulture, out var count) ||
			    count <= 0)
			{
				_error = T["Antallet skal være større end 0."];
				return;
			}

			await Transfers.SetCountAsync(line.Id, count);
			await ReloadLinesAsync();
		});
	}

	private void OpenPrice(TransferLine line)
	{
		// The same button toggles. Clicking the line already being edited closes the editor, and
		// any other line gets a fresh PriceEdit taken from that line.
		_pricing = _pricing?.Line.Id == line.Id ? null : new PriceEdit(line);
	}

	/// <summary>
	/// A blank price is sent as null, which leaves the price to the chosen kind. A typed price must
	/// parse and be 0 or more. The editor closes only after a successful save.
	/// </summary>
	private Task SavePriceAsync() => RunAsync(async () =>
	{
		var edit = _pricing;
		if (edit == null)
		{
			return;
		}

		decimal? typed = null;
		if (!string.IsNullOrWhiteSpace(edit.Typed))
		{
			if (!decimal.TryParse(edit.Typed, NumberStyles.Number, CultureInfo.CurrentCulture, out var price) ||
			    price < 0)
			{
				_error = T["Skriv en gyldig pris."];
				return;
			}

			typed = price;
		}

		// The VAT rate is passed along with the line, the kind and the typed price.
		await Transfers.SetPriceAsync(edit.Line, edit.Kind, typed,
			VatRate(edit.Line.ProductId, edit.Line.VariantId));
		_pricing = null;
		await ReloadLinesAsync();
	});

	/// <summary>Markér en linje til overførsel eller sletning, eller fjern markeringen.</summary>
	private void Tick(int lineId, bool on)
	{
		if (on)
		{
			_ticked.Add(lineId);
		}
		else
		{
			_ticked.Remove(lineId);
		}
	}

	private void TickAll(bool on)
	{
		// Clearing first means unticking all leaves nothing ticked. Ticking all copies every
		// current line id.
		_ticked.Clear();
		if (on && _lines != null)
		{
			_ticked.UnionWith(_lines.Select(it => it.Id));
		}
	}

	/// <summary>
	/// The ticked ids are sent in one call. A non-null result is an error text from the service,
	/// and the ticks are kept in that case so the user can try again.
	/// </summary>
	private Task SendAsync() => RunAsync(async () =>
	{
		if (_draft == null)
		{
			return;
		}

		// The count is taken before the ticks are cleared, for the confirmation text: 1 gives the
		// singular message and 3 gives "3 linjer er overført.".
		var sent = _ticked.Count;
		var result = await Transfers.TransferAsync(_draft.Id, _ticked.ToArray());
		if (result != null)
		{
			_error = result;

			return;
		}

		_ticked.Clear();
		_message = sent == 1 ? T["Linjen er overført."] : T.Format("{0} linjer er overført.", sent);
		// The drafts are reloaded so the chips show the new line counts.
		_drafts = await Transfers.DraftsAsync();
		await ReloadLinesAsync();
	});

	private Task DeleteAsync() => RunAsync(async () =>
	{
		// The ids are copied before the loop and deleted one by one. If one delete throws,
		// RunAsync shows the error and the remaining ids are not deleted.
		foreach (var id in _ticked.ToList())
		{
			await Transfers.DeleteAsync(id);
		}

		_ticked.Clear();
		await ReloadLinesAsync();
	});

	/// <summary>
	/// Without an open draft nothing happens. Otherwise the lines are re-fetched and the ticks
	/// trimmed to the ids that still exist.
	/// </summary>
	private async Task ReloadLinesAsync()
	{
		if (_draft != null)
		{
			_lines = await Transfers.LinesAsync(_draft.Id);
			_ticked.IntersectWith(_lines.Select(it => it.Id));
		}
	}

	/// <summary>Momssatsen på produktet; 25, når den ikke kendes.</summary>
	private decimal VatRate(int productId, int? variantId)
	{
		// An unknown product, or one whose VAT rate is null, gives 25.
		try
		{
			return Catalog.GetProduct(productId, variantId).Accounting.VatRate ?? 25;
		}
		catch (InvalidOperationException)
		{
			return 25;
		}
	}

	/// <summary>
	/// Wraps every service call. It clears the previous error, sets _busy for the duration and
	/// resets it in finally. An OfflineException gives a fixed "needs a connection" text, and any
	/// other exception except OutOfMemoryException is passed to Errors.Report, whose return value
	/// becomes the error text.
	/// </summary>
	private async Task RunAsync(Func<Task> work)
	{
		_busy = true;
		_error = null;
		try
		{
			await work();
		}
		catch (OfflineException)
		{
			_error = T["Sapera kan ikke nås lige nu. Lageroverførsel kræver forbindelse."];
		}
		catch (Exception ex) when (ex is not OutOfMemoryException)
		{
			_error = Errors.Report(ex);
		}
		finally
		{
			_busy = false;
		}
	}

	/// <summary>Linjen, hvis pris rettes, og de valgte værdier.</summary>
	private sealed class PriceEdit(TransferLine line)
	{
		/// <summary>
		/// Holds the line being priced and the user's choices until Save. Typed is pre-filled only
		/// for a manual price, so an untouched blank field keeps the price tied to the kind.
		/// </summary>
		public TransferLine Line { get; } = line;

		/// <summary>Pristypen.</summary>
		public StockTransferEntrySalesPriceKind Kind { get; set; } = line.PriceKind;

		/// <summary>
		///     Den indtastede pris. Tom giver pristypens pris.
		/// </summary>
		public string? Typed { get; set; } = line.IsPriceManual
			? line.SalesPrice.ToString("0.##", CultureInfo.CurrentCulture)
			: null;
	}
}
