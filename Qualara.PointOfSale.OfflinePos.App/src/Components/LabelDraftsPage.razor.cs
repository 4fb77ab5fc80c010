/*
 * Shows a store's label drafts: a list of drafts, the lines of the selected draft, and actions to
 * add products, print labels or a report, edit lines, move lines to a stock draft, rename and
 * delete. All UI state lives in the private fields, and every action goes through RunAsync.
 * RunAsync marks the page busy, clears the previous error and message, turns exceptions into an
 * error text and re-renders at the end. LoadLinesAsync is the one place that selects a draft and
 * fills its lines, so most actions finish by calling it to show the stored state. Barcode scans
 * arrive from outside the component through ScanAsync.
 */
namespace Qualara.PointOfSale.OfflinePos.App.Components;

using System.Linq;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.App.Printing;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Shared.Printing;
using Qualara.PointOfSale.OfflinePos.Store;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

public class LabelDraftsPage : ComponentBase
{
	/// <summary>
	/// True while the product picker overlay is open; picking a product or closing the picker sets
	/// it back to false.
	/// </summary>
	private bool _picking;
	/// <summary>
	/// Null until the first list call returns, which shows the loading text; an empty list shows
	/// the no-drafts text instead.
	/// </summary>
	private IReadOnlyList<LabelDraftSummary>? _drafts;
	/// <summary>
	/// Selected draft; null hides the whole right-hand pane. Set by LoadLinesAsync and by the
	/// rename and delete handlers.
	/// </summary>
	private LabelDraftSummary? _draft;
	/// <summary>
	/// Lines of the selected draft as last loaded; it is only replaced when the load belongs to the
	/// still-selected draft.
	/// </summary>
	private IReadOnlyList<LabelDraftLine> _lines = [];
	/// <summary>
	/// Name typed for a new draft; bound per keystroke so the Create button's disabled state
	/// follows the text.
	/// </summary>
	private string _newName = "";
	/// <summary>
	/// At most one of error and message is normally set by one action, and RunAsync clears both
	/// before each action runs.
	/// </summary>
	private string? _error;
	private string? _message;
	/// <summary>
	/// True while a RunAsync action is in flight; most buttons render disabled while it is set.
	/// </summary>
	private bool _busy;
	/// <summary>
	/// When set, the line with this Id shows a panel listing these delivery stock drafts to send
	/// its quantity to.
	/// </summary>
	private (LabelDraftLine Line, IReadOnlyList<StockDraftSummary> Drafts)? _toStock;
	/// <summary>
	/// Non-null means the rename form is shown in place of the heading; it holds the name being
	/// edited.
	/// </summary>
	private string? _renaming;
	private string? _describing;
	private bool _shared;
	private bool _confirmDelete;
	/// <summary>
	/// A data URI holding a base64 PDF, shown in an iframe when the report could not be sent to a
	/// printer.
	/// </summary>
	private string? _reportPreview;
	private bool _reportDialog;
	/// <summary>
	/// Non-null means the returns panel is shown; its value is the start of the returns period.
	/// </summary>
	private DateTime? _returnsFrom;
	/// <summary>
	/// Evaluated when the component is created and not reset when the panel reopens, so it keeps
	/// the last chosen end date.
	/// </summary>
	private DateTime _returnsTo = DateTime.Today;
	/// <summary>
	/// Line whose editor is open; the editor renders only once _choices is also loaded.
	/// </summary>
	private LabelDraftLine? _editLine;
	private LabelLineChoices? _choices;
	/// <summary>
	/// Null selects the "current sales price" option in the price type list.
	/// </summary>
	private int? _editPriceType;
	private decimal? _editPrice;
	private int? _editBarcode;

	[Inject]
	private LogicalPrinters PrintRouter { get; set; } = null!;

	[Inject]
	private ReportPrints Reports { get; set; } = null!;

	[Inject]
	private StockDrafts StockDrafts { get; set; } = null!;

	[Inject]
	private SnapshotCatalog Catalog { get; set; } = null!;

	[Inject]
	private LabelPrinter Labels { get; set; } = null!;

	[Inject]
	private LabelDrafts Drafts { get; set; } = null!;

	[Inject]
	private RegisterAccess Access { get; set; } = null!;

	[Inject]
	private Qualara.PointOfSale.OfflinePos.Shared.Components.UiErrors Errors { get; set; } = null!;

	[Inject]
	private Qualara.PointOfSale.OfflinePos.Store.Localization.Texts T { get; set; } = null!;

	/// <summary>
	/// Used only to format sales prices on lines with two decimals, e.g. 1234.5 shows as "kr.
	/// 1.234,50".
	/// </summary>
	private static readonly System.Globalization.CultureInfo Danish = System.Globalization.CultureInfo.GetCultureInfo("da-DK");

	/// <summary>
	/// Builds the markup by hand. Sequence numbers are fixed per source position and reused on
	/// every loop iteration, because the renderer diffs by them; a new element needs its own
	/// constant number, and existing ones should not be renumbered.
	/// </summary>
	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "section");
		builder.AddAttribute(1, "class", "pos-page");
		builder.OpenElement(2, "div");
		builder.AddAttribute(3, "class", "pos-page-head");
		builder.OpenElement(4, "h2");
		builder.AddContent(5, T["Labelkladder"]);
		builder.OpenComponent<HelpLink>(6);
		builder.AddComponentParameter(7, "Tag", "ScreenLabelDraftList");
		builder.CloseComponent();
		builder.CloseElement();
		builder.AddMarkupContent(8, "\r\n\t\t");
		builder.OpenElement(9, "form");
		builder.AddAttribute(10, "class", "pos-page-filters");
		// Submitting the form, by Enter in the field or the Create button, runs CreateAsync.
		builder.AddAttribute(11, "onsubmit", EventCallback.Factory.Create<EventArgs>(this, CreateAsync));
		builder.OpenElement(12, "input");
		builder.AddAttribute(13, "data-scan", "field");
		builder.AddAttribute(14, "class", "pos-field");
		builder.AddAttribute(15, "placeholder", T["Ny labelkladde"]);
		builder.AddAttribute(16, "autocomplete", "off");
		builder.AddAttribute(17, "value", BindConverter.FormatValue(_newName));
		// Uses oninput rather than onchange so that _newName, and with it the disabled state of
		// the Create button, updates on every keystroke.
		builder.AddAttribute(18, "oninput", EventCallback.Factory.CreateBinder(this, (string value) => _newName = value, _newName));
		builder.SetUpdatesAttributeName("value");
		builder.CloseElement();
		builder.AddMarkupContent(19, "\r\n\t\t\t");
		builder.OpenElement(20, "button");
		builder.AddAttribute(21, "type", "submit");
		builder.AddAttribute(22, "class", "pos-secondary");
		builder.AddAttribute(23, "disabled", string.IsNullOrWhiteSpace(_newName));
		builder.AddContent(24, T["Opret"]);
		builder.CloseElement();
		builder.CloseElement();
		builder.AddMarkupContent(25, "\r\n\t\t");
		builder.OpenComponent<ScreenSettingsGear>(26);
		builder.AddComponentParameter(27, "Of", ScreenSettingSets.LabelDrafts);
		builder.AddComponentParameter(28, "OrganizationalUnitId", Access.OrganizationalUnitId);
		builder.AddComponentParameter(29, "Choices", new Func<string, Task<IReadOnlyList<ScreenSettingChoice>>>(
			name => Task.FromResult<IReadOnlyList<ScreenSettingChoice>>(ScreenSettingSets.FixedChoices(name))));
		builder.CloseComponent();
		builder.CloseElement();

		if (_error != null)
		{
			builder.OpenElement(30, "p");
			builder.AddAttribute(31, "class", "pos-error");
			builder.AddContent(32, _error);
			builder.CloseElement();
		}

		if (_message != null)
		{
			builder.OpenElement(33, "p");
			builder.AddAttribute(34, "class", "pos-hint");
			builder.AddContent(35, _message);
			builder.CloseElement();
		}

		builder.OpenElement(36, "div");
		builder.AddAttribute(37, "class", "pos-drafts");
		builder.OpenElement(38, "div");
		builder.AddAttribute(39, "class", "pos-drafts-list");
		if (_drafts == null)
		{
			builder.OpenElement(40, "p");
			builder.AddAttribute(41, "class", "pos-muted");
			builder.AddContent(42, T["Henter labelkladder …"]);
			builder.CloseElement();
		}
		else if (_drafts.Count == 0)
		{
			builder.OpenElement(43, "p");
			builder.AddAttribute(44, "class", "pos-muted");
			builder.AddContent(45, T["Butikken har ingen labelkladder endnu."]);
			builder.CloseElement();
		}
		else
		{
			foreach (var draft in _drafts)
			{
				builder.OpenElement(46, "button");
				// The selected draft is matched by Id, not by reference, because the list and the
				// selection can hold different summary objects for the same draft.
				builder.AddAttribute(47, "class", "pos-history-row pos-draft-row " + (draft.Id == _draft?.Id ? "pos-draft-on" : ""));
				// Each iteration has its own loop variable, so each row's closure opens the draft
				// shown on that row.
				builder.AddAttribute(48, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenAsync(draft)));
				builder.OpenElement(49, "span");
				builder.AddAttribute(50, "class", "pos-history-number");
				builder.AddContent(51, draft.Name);
				builder.CloseElement();
				builder.AddMarkupContent(52, "\r\n\t\t\t\t\t\t");
				builder.OpenElement(53, "span");
				builder.AddAttribute(54, "class", "pos-history-total");
				builder.AddContent(55, draft.EntriesCount);
				builder.CloseElement();
				builder.CloseElement();
			}
		}
		builder.CloseElement();
		builder.AddMarkupContent(56, "\r\n\r\n\t\t");
		builder.OpenElement(57, "div");
		builder.AddAttribute(58, "class", "pos-drafts-lines");
		if (_draft == null)
		{
			builder.OpenElement(59, "p");
			builder.AddAttribute(60, "class", "pos-muted");
			builder.AddContent(61, T["Vælg en labelkladde."]);
			builder.CloseElement();
		}
		else
		{
			builder.OpenElement(62, "div");
			builder.AddAttribute(63, "class", "pos-page-head");
			// Copied to a local so that the Save button's disabled check uses the value at render
			// time.
			var renaming = _renaming;
			if (renaming != null)
			{
				builder.OpenElement(64, "form");
				builder.AddAttribute(65, "class", "pos-line-edit draft-rename");
				builder.AddAttribute(66, "onsubmit", EventCallback.Factory.Create<EventArgs>(this, RenameAsync));
				builder.OpenElement(67, "input");
				builder.AddAttribute(68, "class", "pos-field draft-rename-name");
				builder.AddAttribute(69, "placeholder", T["Navn"]);
				builder.AddAttribute(70, "autofocus");
				builder.AddAttribute(71, "value", BindConverter.FormatValue(_renaming));
				// Bound on change, not per keystroke, so _renaming and the Save button only update
				// when the field commits its value.
				builder.AddAttribute(72, "onchange", EventCallback.Factory.CreateBinder(this, (string value) => _renaming = value, _renaming));
				builder.SetUpdatesAttributeName("value");
				builder.CloseElement();
				builder.AddMarkupContent(73, "\r\n\t\t\t\t\t\t\t");
				builder.OpenElement(74, "input");
				builder.AddAttribute(75, "class", "pos-field draft-rename-description");
				builder.AddAttribute(76, "placeholder", T["Beskrivelse"]);
				builder.AddAttribute(77, "value", BindConverter.FormatValue(_describing));
				builder.AddAttribute(78, "onchange", EventCallback.Factory.CreateBinder(this, (string value) => _describing = value, _describing));
				builder.SetUpdatesAttributeName("value");
				builder.CloseElement();
				builder.AddMarkupContent(79, "\r\n\t\t\t\t\t\t\t");
				builder.OpenElement(80, "label");
				builder.AddAttribute(81, "class", "pos-check draft-rename-shared");
				builder.OpenElement(82, "input");
				builder.AddAttribute(83, "type", "checkbox");
				builder.AddAttribute(84, "checked", BindConverter.FormatValue(_shared));
				builder.AddAttribute(85, "onchange", EventCallback.Factory.CreateBinder(this, (bool value) => _shared = value, _shared));
				builder.SetUpdatesAttributeName("checked");
				builder.CloseElement();
				builder.AddContent(86, " ");
				builder.AddContent(87, T["Alle butikker"]);
				builder.CloseElement();
				builder.AddMarkupContent(88, "\r\n\t\t\t\t\t\t\t");
				builder.OpenElement(89, "button");
				builder.AddAttribute(90, "type", "submit");
				builder.AddAttribute(91, "class", "pos-primary");
				builder.AddAttribute(92, "disabled", _busy || string.IsNullOrWhiteSpace(renaming));
				builder.AddContent(93, T["Gem"]);
				builder.CloseElement();
				builder.AddMarkupContent(94, "\r\n\t\t\t\t\t\t\t");
				builder.OpenElement(95, "button");
				builder.AddAttribute(96, "type", "button");
				builder.AddAttribute(97, "class", "pos-secondary");
				// Cancel only hides the form; the description and shared flag are overwritten from
				// the draft the next time editing starts.
				builder.AddAttribute(98, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _renaming = null));
				builder.AddContent(99, T["Annullér"]);
				builder.CloseElement();
				builder.CloseElement();
			}
			else
			{
				builder.OpenElement(100, "h3");
				builder.AddContent(101, _draft.Name);
				builder.CloseElement();
				if (_draft.Description is { } description)
				{
					builder.OpenElement(102, "span");
					builder.AddAttribute(103, "class", "pos-muted draft-description");
					builder.AddContent(104, description);
					builder.CloseElement();
				}
				builder.OpenElement(105, "button");
				builder.AddAttribute(106, "class", "pos-link draft-rename-start");
				builder.AddAttribute(107, "title", T["Ret"]);
				builder.AddAttribute(108, "disabled", _busy);
				builder.AddAttribute(109, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () =>
				{
					// Starting an edit seeds all three form fields from the selected draft, so a
					// cancelled edit leaves no stale values behind.
					_renaming = _draft!.Name;
					_describing = _draft.Description;
					_shared = _draft.IsShared;
				}));
				builder.OpenComponent<Icon>(110);
				builder.AddComponentParameter(111, "Name", "edit");
				builder.AddComponentParameter(112, "Size", 16);
				builder.CloseComponent();
				builder.CloseElement();
			}

			builder.OpenElement(113, "div");
			builder.AddAttribute(114, "class", "pos-tabs");
			builder.OpenElement(115, "button");
			builder.AddAttribute(116, "class", "pos-secondary draft-add-product");
			builder.AddAttribute(117, "disabled", _busy);
			builder.AddAttribute(118, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _picking = true));
			builder.OpenComponent<Icon>(119);
			builder.AddComponentParameter(120, "Name", "search");
			builder.AddComponentParameter(121, "Size", 18);
			builder.CloseComponent();
			builder.AddContent(122, T["Tilføj produkt"]);
			builder.CloseElement();
			builder.AddMarkupContent(123, "\r\n\t\t\t\t\t\t");
			builder.OpenElement(124, "button");
			builder.AddAttribute(125, "class", "pos-secondary draft-add-returns");
			builder.AddAttribute(126, "disabled", _busy);
			// Opens the returns panel with the period starting one month before today; the end
			// date keeps its previous value.
			builder.AddAttribute(127, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _returnsFrom = DateTime.Today.AddMonths(-1)));
			builder.AddContent(128, T["Fra returvarer"]);
			builder.CloseElement();
			builder.AddMarkupContent(129, "\r\n\t\t\t\t\t\t");
			builder.OpenElement(130, "button");
			builder.AddAttribute(131, "class", "pos-primary");
			// Label printing needs lines to print and a label printer chosen in Labels.Current;
			// the title below tells the user where to choose one.
			builder.AddAttribute(132, "disabled", _busy || _lines.Count == 0 || Labels.Current == null);
			builder.AddAttribute(133, "title", Labels.Current == null ? T["Vælg en labelprinter under ⚙ Indstillinger"] : "");
			builder.AddAttribute(134, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => PrintAsync(false)));
			// Counts labels, not lines: lines with quantities 2 and 3 give "Udskriv 5 labels".
			builder.AddContent(135, T.Format("Udskriv {0} labels", _lines.Sum(it => it.Quantity)));
			builder.CloseElement();
			builder.AddMarkupContent(136, "\r\n\t\t\t\t\t\t");
			builder.OpenElement(137, "button");
			builder.AddAttribute(138, "class", "pos-secondary");
			builder.AddAttribute(139, "disabled", _busy || _lines.Count == 0 || Labels.Current == null);
			builder.AddAttribute(140, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => PrintAsync(true)));
			builder.AddContent(141, T["Udskriv og ryd"]);
			builder.CloseElement();
			builder.AddMarkupContent(142, "\r\n\t\t\t\t\t\t");
			builder.OpenElement(143, "button");
			builder.AddAttribute(144, "class", "pos-secondary draft-print-report");
			builder.AddAttribute(145, "disabled", _busy || _lines.Count == 0);
			builder.AddAttribute(146, "title", T["Sapera's labelrapport for kladden"]);
			builder.AddAttribute(147, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, PrintReportAsync));
			builder.OpenComponent<Icon>(148);
			builder.AddComponentParameter(149, "Name", "print");
			builder.AddComponentParameter(150, "Size", 18);
			builder.CloseComponent();
			builder.AddContent(151, T["Udskriv som rapport"]);
			builder.CloseElement();
			builder.AddMarkupContent(152, "\r\n\t\t\t\t\t\t");
			builder.OpenElement(153, "button");
			builder.AddAttribute(154, "class", "pos-secondary pos-danger");
			builder.AddAttribute(155, "disabled", _busy || _lines.Count == 0);
			builder.AddAttribute(156, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ClearAsync));
			builder.AddContent(157, T["Ryd"]);
			builder.CloseElement();
			builder.AddMarkupContent(158, "\r\n\t\t\t\t\t\t");
			builder.OpenElement(159, "button");
			builder.AddAttribute(160, "class", "pos-secondary pos-danger draft-delete");
			builder.AddAttribute(161, "disabled", _busy);
			builder.AddAttribute(162, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _confirmDelete = true));
			builder.AddContent(163, T["Slet kladde"]);
			builder.CloseElement();
			builder.CloseElement();
			builder.CloseElement();

			// The dialog is opened by PrintReportAsync when a report needs more parameters than
			// the draft Id; the draft Id is passed as parentEntityId.
			if (_reportDialog && _draft is { } reportDraft)
			{
				builder.OpenComponent<PrintMenuDialog>(164);
				builder.AddComponentParameter(165, "TagName", "Inventory.LabelDraft");
				builder.AddComponentParameter(166, "Caption", T["Udskriv som rapport"]);
				builder.AddComponentParameter(167, "Context",
					(IReadOnlyDictionary<string, int>)new Dictionary<string, int> { ["parentEntityId"] = reportDraft.Id });
				builder.AddComponentParameter(168, "OnClose", EventCallback.Factory.Create(this, () => _reportDialog = false));
				builder.CloseComponent();
			}

			// Shown only when PrintReportAsync found no usable printer; "Luk" clears the preview.
			if (_reportPreview is { } preview)
			{
				builder.OpenElement(169, "div");
				builder.AddAttribute(170, "class", "pos-card-section draft-report-preview");
				builder.OpenElement(171, "button");
				builder.AddAttribute(172, "class", "pos-link");
				builder.AddAttribute(173, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _reportPreview = null));
				builder.AddContent(174, T["Luk"]);
				builder.CloseElement();
				builder.AddMarkupContent(175, "\r\n\t\t\t\t\t\t");
				builder.OpenElement(176, "iframe");
				builder.AddAttribute(177, "class", "pos-pdf-preview");
				builder.AddAttribute(178, "src", preview);
				builder.AddAttribute(179, "title", _draft.Name);
				builder.CloseElement();
				builder.CloseElement();
			}

			if (_confirmDelete)
			{
				builder.OpenElement(180, "div");
				builder.AddAttribute(181, "class", "pos-card-section draft-delete-confirm");
				builder.OpenElement(182, "span");
				builder.AddContent(183, T.Format("Slet labelkladden {0}?", _draft.Name));
				builder.CloseElement();
				builder.AddMarkupContent(184, "\r\n\t\t\t\t\t\t");
				builder.OpenElement(185, "div");
				builder.AddAttribute(186, "class", "pos-actions");
				builder.OpenElement(187, "button");
				builder.AddAttribute(188, "class", "pos-secondary");
				builder.AddAttribute(189, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _confirmDelete = false));
				builder.AddContent(190, T["Annullér"]);
				builder.CloseElement();
				builder.AddMarkupContent(191, "\r\n\t\t\t\t\t\t\t");
				builder.OpenElement(192, "button");
				builder.AddAttribute(193, "class", "pos-primary pos-danger draft-delete-yes");
				builder.AddAttribute(194, "disabled", _busy);
				builder.AddAttribute(195, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, DeleteAsync));
				builder.AddContent(196, T["Slet kladde"]);
				builder.CloseElement();
				builder.CloseElement();
				builder.CloseElement();
			}

			if (_returnsFrom is DateTime returnsFrom)
			{
				builder.OpenElement(197, "div");
				builder.AddAttribute(198, "class", "pos-card-section draft-returns");
				builder.OpenElement(199, "label");
				builder.AddAttribute(200, "class", "pos-label");
				builder.AddContent(201, T["Fra"]);
				builder.OpenElement(202, "input");
				builder.AddAttribute(203, "class", "pos-field draft-returns-from");
				builder.AddAttribute(204, "type", "date");
				builder.AddAttribute(205, "value", returnsFrom.ToString("yyyy-MM-dd"));
				// If the text cannot be parsed, the start date seen at render time is kept.
				builder.AddAttribute(206, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, (ChangeEventArgs e) =>
					_returnsFrom = DateTime.TryParse(e.Value?.ToString(), out var from) ? from : returnsFrom));
				builder.CloseElement();
				builder.CloseElement();
				builder.AddMarkupContent(207, "\r\n\t\t\t\t\t\t");
				builder.OpenElement(208, "label");
				builder.AddAttribute(209, "class", "pos-label");
				builder.AddContent(210, T["Til"]);
				builder.OpenElement(211, "input");
				builder.AddAttribute(212, "class", "pos-field draft-returns-to");
				builder.AddAttribute(213, "type", "date");
				builder.AddAttribute(214, "value", _returnsTo.ToString("yyyy-MM-dd"));
				// If the text cannot be parsed, the current end date is kept.
				builder.AddAttribute(215, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, (ChangeEventArgs e) =>
					_returnsTo = DateTime.TryParse(e.Value?.ToString(), out var to) ? to : _returnsTo));
				builder.CloseElement();
				builder.CloseElement();
				builder.AddMarkupContent(216, "\r\n\t\t\t\t\t\t");
				builder.OpenElement(217, "div");
				builder.AddAttribute(218, "class", "pos-actions");
				builder.OpenElement(219, "button");
				builder.AddAttribute(220, "class", "pos-secondary");
				builder.AddAttribute(221, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _returnsFrom = null));
				builder.AddContent(222, T["Annullér"]);
				builder.CloseElement();
				builder.AddMarkupContent(223, "\r\n\t\t\t\t\t\t\t");
				builder.OpenElement(224, "button");
				builder.AddAttribute(225, "class", "pos-primary draft-returns-add");
				builder.AddAttribute(226, "disabled", _busy);
				builder.AddAttribute(227, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, AddReturnsAsync));
				builder.AddContent(228, T["Tilføj"]);
				builder.CloseElement();
				builder.CloseElement();
				builder.CloseElement();
			}

			builder.OpenElement(229, "p");
			builder.AddAttribute(230, "class", "pos-muted");
			builder.AddContent(231, T["Scan produkter for at lægge dem i kladden."]);
			builder.CloseElement();

			foreach (var line in _lines)
			{
				builder.OpenElement(232, "div");
				builder.AddAttribute(233, "class", "pos-draft-line");
				builder.OpenElement(234, "div");
				builder.OpenElement(235, "div");
				builder.AddAttribute(236, "class", "pos-history-number");
				builder.AddContent(237, line.Name);
				builder.AddContent(238, line.VariantName is { } variantName ? " · " + variantName : "");
				builder.CloseElement();
				builder.AddMarkupContent(239, "\r\n\t\t\t\t\t\t\t");
				builder.OpenElement(240, "div");
				builder.AddAttribute(241, "class", "pos-muted");
				builder.AddContent(242, line.VariantIdentifier ?? line.Identifier);
				builder.AddMarkupContent(243, " · ");
				builder.AddContent(244, line.Barcode);
				builder.AddContent(245, line.SalesPrice is decimal salesPrice ? " · kr. " + salesPrice.ToString("N2", Danish) : "");
				builder.CloseElement();
				builder.CloseElement();
				builder.AddMarkupContent(246, "\r\n\t\t\t\t\t\t");
				builder.OpenElement(247, "div");
				builder.AddAttribute(248, "class", "pos-qty");
				builder.OpenElement(249, "button");
				// Decreasing is blocked at quantity 1, so this button cannot take a line to zero;
				// the "Fjern" button removes it instead.
				builder.AddAttribute(250, "disabled", _busy || !(line.Quantity > 1));
				builder.AddAttribute(251, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SetQuantityAsync(line, line.Quantity - 1)));
				builder.AddMarkupContent(252, "−");
				builder.CloseElement();
				builder.AddMarkupContent(253, "\r\n\t\t\t\t\t\t\t");
				builder.OpenElement(254, "strong");
				builder.AddContent(255, line.Quantity);
				builder.CloseElement();
				builder.AddMarkupContent(256, "\r\n\t\t\t\t\t\t\t");
				builder.OpenElement(257, "button");
				builder.AddAttribute(258, "disabled", _busy);
				builder.AddAttribute(259, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SetQuantityAsync(line, line.Quantity + 1)));
				builder.AddContent(260, "+");
				builder.CloseElement();
				builder.CloseElement();
				builder.AddMarkupContent(261, "\r\n\t\t\t\t\t\t");
				builder.OpenElement(262, "button");
				builder.AddAttribute(263, "class", "pos-link draft-line-edit");
				builder.AddAttribute(264, "disabled", _busy);
				builder.AddAttribute(265, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => EditLineAsync(line)));
				builder.AddContent(266, T["Ret"]);
				builder.CloseElement();
				// The stock draft action is rendered only when the register's permissions allow
				// stock drafts.
				if (Access.Permissions.StockDrafts)
				{
					builder.OpenElement(267, "button");
					builder.AddAttribute(268, "class", "pos-link draft-line-to-stock");
					builder.AddAttribute(269, "disabled", _busy);
					builder.AddAttribute(270, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ChooseStockDraftAsync(line)));
					builder.AddContent(271, T["Til lagerkladde"]);
					builder.CloseElement();
				}
				builder.OpenElement(272, "button");
				builder.AddAttribute(273, "class", "pos-link");
				builder.AddAttribute(274, "disabled", _busy);
				builder.AddAttribute(275, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => RemoveAsync(line)));
				builder.AddContent(276, T["Fjern"]);
				builder.CloseElement();
				builder.CloseElement();

				// Only the line whose Id matches the pending choice shows the stock draft panel,
				// so at most one such panel is open at a time.
				if (_toStock?.Line.Id == line.Id)
				{
					var stockDrafts = _toStock.Value.Drafts;
					builder.OpenElement(277, "div");
					builder.AddAttribute(278, "class", "pos-card-section draft-line-stock-drafts");
					builder.OpenElement(279, "span");
					builder.AddContent(280, T.Format("{0} stk. {1} på en tilgangskladde:", line.Quantity, line.Name));
					builder.CloseElement();
					foreach (var stockDraft in stockDrafts)
					{
						builder.OpenElement(281, "button");
						builder.AddAttribute(282, "class", "pos-secondary draft-line-stock-draft");
						builder.AddAttribute(283, "disabled", _busy);
						builder.AddAttribute(284, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ToStockDraftAsync(line, stockDraft)));
						builder.AddContent(285, stockDraft.Name);
						builder.AddContent(286, stockDraft.IsBookedAtOnce ? " · " + T["bogføres automatisk"] : "");
						builder.CloseElement();
					}
					// An empty list still shows the panel, with a hint and the cancel link.
					if (stockDrafts.Count == 0)
					{
						builder.OpenElement(287, "span");
						builder.AddAttribute(288, "class", "pos-muted");
						builder.AddContent(289, T["Butikken har ingen tilgangskladde."]);
						builder.CloseElement();
					}
					builder.OpenElement(290, "button");
					builder.AddAttribute(291, "class", "pos-link");
					builder.AddAttribute(292, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _toStock = null));
					builder.AddContent(293, T["Annullér"]);
					builder.CloseElement();
					builder.CloseElement();
				}

				// The editor needs both the matching line and the loaded choices; EditLineAsync
				// sets both in one action.
				if (_editLine?.Id == line.Id && _choices is { } choices)
				{
					builder.OpenElement(294, "div");
					builder.AddAttribute(295, "class", "pos-card-section draft-line-editor");
					// The price type selector appears only when there are price types; the price
					// and barcode fields are always shown.
					if (choices.PriceTypes.Count > 0)
					{
						builder.OpenElement(296, "label");
						builder.AddAttribute(297, "class", "pos-label");
						builder.AddContent(298, T["Pristype"]);
						builder.AddMarkupContent(299, "\r\n\t\t\t\t\t\t\t\t\t");
						builder.OpenElement(300, "select");
						builder.AddAttribute(301, "class", "pos-field draft-line-price-type");
						// The empty option stands for the current sales price; SetPriceTypeAsync
						// maps it back to null.
						builder.AddAttribute(302, "value", _editPriceType?.ToString() ?? "");
						builder.AddAttribute(303, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, SetPriceTypeAsync));
						builder.OpenElement(304, "option");
						builder.AddAttribute(305, "value");
						builder.AddContent(306, T["Aktuel salgspris"]);
						builder.CloseElement();
						foreach (var (priceTypeId, priceTypeName) in choices.PriceTypes)
						{
							builder.OpenElement(307, "option");
							builder.AddAttribute(308, "value", priceTypeId);
							builder.AddContent(309, priceTypeName);
							builder.CloseElement();
						}
						builder.CloseElement();
						builder.CloseElement();
					}
					builder.OpenElement(310, "label");
					builder.AddAttribute(311, "class", "pos-label");
					builder.AddContent(312, T["Pris"]);
					builder.OpenElement(313, "input");
					builder.AddAttribute(314, "class", "pos-field draft-line-price");
					builder.AddAttribute(315, "type", "number");
					builder.AddAttribute(316, "step", "0.01");
					// Invariant culture is used because a number input's value uses '.' as the
					// decimal separator whatever the page language.
					builder.AddAttribute(317, "value", _editPrice?.ToString(System.Globalization.CultureInfo.InvariantCulture));
					// Unparseable input keeps the previous price rather than clearing it.
					builder.AddAttribute(318, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, (ChangeEventArgs e) =>
						_editPrice = decimal.TryParse(e.Value?.ToString(), System.Globalization.NumberStyles.Number,
							System.Globalization.CultureInfo.InvariantCulture, out var price) ? price : _editPrice));
					builder.CloseElement();
					builder.CloseElement();
					builder.AddMarkupContent(319, "\r\n\t\t\t\t\t\t\t");
					builder.OpenElement(320, "label");
					builder.AddAttribute(321, "class", "pos-label");
					builder.AddContent(322, T["Stregkode"]);
					builder.AddMarkupContent(323, "\r\n\t\t\t\t\t\t\t\t");
					builder.OpenElement(324, "select");
					builder.AddAttribute(325, "class", "pos-field draft-line-barcode");
					builder.AddAttribute(326, "value", _editBarcode?.ToString() ?? "");
					// Unparseable input keeps the previously chosen barcode.
					builder.AddAttribute(327, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, (ChangeEventArgs e) =>
						_editBarcode = int.TryParse(e.Value?.ToString(), out var barcode) ? barcode : _editBarcode));
					foreach (var (barcodeId, barcodeText) in choices.Barcodes)
					{
						builder.OpenElement(328, "option");
						builder.AddAttribute(329, "value", barcodeId);
						builder.AddContent(330, barcodeText);
						builder.CloseElement();
					}
					builder.CloseElement();
					builder.CloseElement();
					builder.AddMarkupContent(331, "\r\n\t\t\t\t\t\t\t");
					builder.OpenElement(332, "div");
					builder.AddAttribute(333, "class", "pos-actions");
					builder.OpenElement(334, "button");
					builder.AddAttribute(335, "class", "pos-secondary");
					builder.AddAttribute(336, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _editLine = null));
					builder.AddContent(337, T["Annullér"]);
					builder.CloseElement();
					builder.AddMarkupContent(338, "\r\n\t\t\t\t\t\t\t\t");
					builder.OpenElement(339, "button");
					builder.AddAttribute(340, "class", "pos-primary draft-line-save");
					builder.AddAttribute(341, "data-hotkey", "Alt+C F4 Alt+G");
					builder.AddAttribute(342, "disabled", _busy);
					builder.AddAttribute(343, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, SaveLineAsync));
					builder.AddContent(344, T["Gem"]);
					builder.CloseElement();
					builder.CloseElement();
					builder.CloseElement();
				}
			}
		}
		builder.CloseElement();
		builder.CloseElement();
		builder.CloseElement();

		// Rendered after the page section is closed, so the picker sits outside the drafts layout.
		if (_picking)
		{
			builder.OpenComponent<ProductPicker>(345);
			builder.AddComponentParameter(346, "OnPick", EventCallback.Factory.Create<ProductHit>(this, PickedAsync));
			builder.AddComponentParameter(347, "OnClose", EventCallback.Factory.Create(this, () => _picking = false));
			builder.CloseComponent();
		}
	}

	/// <summary>
	/// Loads the draft list, then reopens the draft remembered in Drafts.LastDraftId if it is still
	/// in the list; otherwise nothing is selected.
	/// </summary>
	protected override async Task OnInitializedAsync()
	{
		await RunAsync(async () =>
		{
			var drafts = await Drafts.ListAsync();
			_drafts = drafts;

			var last = drafts.FirstOrDefault(it => it.Id == Drafts.LastDraftId);
			if (last != null)
				await LoadLinesAsync(last);
		});
	}

	/// <summary>
	/// Public entry point for barcode scans coming from outside the component. InvokeAsync runs the
	/// work on the renderer's dispatcher. A scan needs a selected draft and a product in the local
	/// catalog with that barcode; otherwise only an error is shown.
	/// </summary>
	public Task ScanAsync(string code) => InvokeAsync(() => RunAsync(async () =>
	{
		if (_draft == null)
		{
			_error = T["Vælg en labelkladde, før du scanner."];
			return;
		}

		var hit = Catalog.FindByBarcode(code);
		if (hit == null)
		{
			_error = T.Format("Ingen produkter med stregkoden {0}.", code);
			return;
		}

		await AddAsync(_draft, hit);
	}));

	/// <summary>
	/// Closes the picker first, so it disappears even when no draft is selected and nothing is
	/// added.
	/// </summary>
	private Task PickedAsync(ProductHit hit)
	{
		_picking = false;
		// Captured so the queued action adds to the draft that was selected when the product was
		// picked.
		var draft = _draft;
		return draft == null ? Task.CompletedTask : RunAsync(() => AddAsync(draft, hit));
	}

	/// <summary>
	/// Adds one unit of the product or variant, then reloads the lines. The message is set last
	/// because RunAsync has already cleared the old one before the action started.
	/// </summary>
	private async Task AddAsync(LabelDraftSummary draft, ProductHit hit)
	{
		await Drafts.AddAsync(draft.Id, hit.ProductId, hit.VariantId, 1, null);
		await LoadLinesAsync(draft);
		_message = T.Format("{0} er lagt i kladden.", hit.VariantName != null ? $"{hit.Name} · {hit.VariantName}" : hit.Name);
	}

	private Task OpenAsync(LabelDraftSummary draft)
		=> RunAsync(() => LoadLinesAsync(draft));

	/// <summary>
	/// Clears the input and refreshes the list, then selects the new draft, preferring the list's
	/// copy so the selection matches the list entry.
	/// </summary>
	private Task CreateAsync() => RunAsync(async () =>
	{
		var draft = await Drafts.CreateAsync(_newName);
		_newName = "";
		_drafts = await Drafts.ListAsync();
		await LoadLinesAsync(_drafts.FirstOrDefault(it => it.Id == draft.Id) ?? draft);
	});

	/// <summary>
	/// Stores the new quantity and reloads the lines; the lines are only rendered while a draft is
	/// selected, so _draft is non-null here.
	/// </summary>
	private Task SetQuantityAsync(LabelDraftLine line, int quantity) => RunAsync(async () =>
	{
		await Drafts.SetQuantityAsync(line.Id, quantity);
		await LoadLinesAsync(_draft!);
	});

	/// <summary>
	/// Fetches the stock drafts and keeps only delivery drafts, then opens the chooser under the
	/// given line.
	/// </summary>
	private Task ChooseStockDraftAsync(LabelDraftLine line) => RunAsync(async () =>
	{
		var drafts = (await StockDrafts.ListAsync())
			.Where(it => it.DraftKind == Qualara.Inventory.Web.ServiceClients.StockDraftKind.Delivery).ToList();
		_toStock = (line, drafts);
	});

	/// <summary>
	/// Sends the line's full quantity as a single item to the chosen stock draft and reports the
	/// returned voucher id. The label line itself stays in the label draft.
	/// </summary>
	private Task ToStockDraftAsync(LabelDraftLine line, StockDraftSummary draft) => RunAsync(async () =>
	{
		var voucherId = await StockDrafts.AddAsync(draft.Id,
			[new Qualara.PointOfSale.OfflinePos.App.Online.StockDraftItem(line.ProductId, line.VariantId, line.Quantity)]);
		_toStock = null;
		_message = T.Format("{0} stk. {1} er lagt i {2} som bilag {3}.", line.Quantity, line.Name, draft.Name, voucherId);
	});

	private Task RemoveAsync(LabelDraftLine line) => RunAsync(async () =>
	{
		await Drafts.RemoveAsync(line.Id);
		await LoadLinesAsync(_draft!);
	});

	/// <summary>
	/// Does nothing when no draft is selected or the name is blank. After saving, it reloads the
	/// list and replaces the selection with the refreshed summary so the heading shows the new
	/// name; the old summary is the fallback.
	/// </summary>
	private Task RenameAsync() => RunAsync(async () =>
	{
		var draft = _draft;
		if (draft == null || string.IsNullOrWhiteSpace(_renaming))
			return;

		await Drafts.SaveAsync(draft.Id, _renaming, _describing, _shared);
		_renaming = null;
		_drafts = await Drafts.ListAsync();
		_draft = _drafts.FirstOrDefault(it => it.Id == draft.Id) ?? draft;
	});

	/// <summary>
	/// The confirmation closes before the call. A non-null result from the delete is treated as an
	/// error text and keeps the draft selected. On success the selection and lines are cleared and
	/// the list is reloaded.
	/// </summary>
	private Task DeleteAsync() => RunAsync(async () =>
	{
		_confirmDelete = false;
		var draft = _draft;
		if (draft == null)
			return;

		var deleted = await Drafts.DeleteAsync(draft.Id);
		if (deleted != null)
		{
			_error = deleted;
			return;
		}

		_draft = null;
		_lines = [];
		_drafts = await Drafts.ListAsync();
		_message = T.Format("Labelkladden {0} er slettet.", draft.Name);
	});

	/// <summary>
	/// Empties the selected draft and reloads its lines, which also updates its count in the list.
	/// </summary>
	private Task ClearAsync() => RunAsync(async () =>
	{
		await Drafts.ClearAsync(_draft!.Id);
		await LoadLinesAsync(_draft!);
	});

	/// <summary>
	/// If any report on the print menu for label drafts has a parameter other than parentEntityId
	/// (ignoring case), the print dialog opens so the user can fill it in. For example, parameters
	/// [parentEntityId] alone go straight to printing, while [parentEntityId, fromDate] open the
	/// dialog. Otherwise the label draft report is fetched and either sent to a printer or shown
	/// inline.
	/// </summary>
	private Task PrintReportAsync() => RunAsync(async () =>
	{
		_reportPreview = null;
		if ((await Reports.PrintMenuAsync("Inventory.LabelDraft")).SelectMany(it => it.Reports)
			.Any(report => report.Parameters.Any(it => !string.Equals(it.Name, "parentEntityId", StringComparison.OrdinalIgnoreCase))))
		{
			_reportDialog = true;
			return;
		}

		var document = await Reports.LabelDraftAsync(_draft!.Id, _draft.Name);
		if (PrintRouter.CanPrint)
		{
			// The printer returns null on success or an error text, which is shown as is.
			_error = await PrintRouter.PrintAsync(document);
			if (_error == null)
				_message = T.Format("{0} er sendt til printeren.", _draft.Name);
			return;
		}
		// Without a usable printer the PDF bytes become a base64 data URI for the preview iframe.
		_reportPreview = "data:application/pdf;base64," + Convert.ToBase64String(document.Pdf);
	});

	/// <summary>
	/// Prints the loaded lines as labels. With clear set, it empties the draft only after a
	/// successful print, so a failed print keeps the lines.
	/// </summary>
	private Task PrintAsync(bool clear) => RunAsync(async () =>
	{
		// Counted before printing because clearing reloads the lines, and the message must report
		// what was printed, e.g. lines of 2 and 3 give "5 labels".
		var count = _lines.Sum(it => it.Quantity);
		var printError = await Drafts.PrintAsync(_lines);
		if (printError != null)
		{
			_error = printError;
			return;
		}

		if (clear)
		{
			await Drafts.ClearAsync(_draft!.Id);
			await LoadLinesAsync(_draft!);
		}

		_message = T.Format("{0} labels sendt til labelprinteren{1}.", count,
			clear ? T[", og kladden er ryddet"] : "");
	});

	/// <summary>
	/// Loads the price type and barcode choices for the line before opening the editor, then seeds
	/// the editor with the line's current price type, price and barcode.
	/// </summary>
	private Task EditLineAsync(LabelDraftLine line) => RunAsync(async () =>
	{
		var choices = await Drafts.ChoicesAsync(line);
		_choices = choices;
		_editLine = line;
		_editPriceType = line.PriceTypeId;
		_editPrice = line.SalesPrice;
		_editBarcode = line.BarcodeId;
	});

	/// <summary>
	/// Maps the empty option to null and anything else to its id, then asks for the price under
	/// that type. The result replaces any price typed by hand.
	/// </summary>
	private Task SetPriceTypeAsync(ChangeEventArgs e) => RunAsync(async () =>
	{
		var line = _editLine;
		if (line == null)
			return;

		int parsed;
		_editPriceType = int.TryParse(e.Value?.ToString(), out parsed) ? parsed : null;
		var price = await Drafts.PriceAsync(line, _editPriceType);
		_editPrice = price;
	});

	/// <summary>
	/// Saves price type, price and barcode for the edited line, closes the editor and reloads the
	/// lines. Nothing happens if the editor or selection has gone.
	/// </summary>
	private Task SaveLineAsync() => RunAsync(async () =>
	{
		var line = _editLine;
		var draft = _draft;
		if (line == null || draft == null)
			return;

		await Drafts.ChangeAsync(line, _editPriceType, _editPrice, _editBarcode);
		_editLine = null;
		await LoadLinesAsync(draft);
	});

	/// <summary>
	/// Adds labels for returned goods between the chosen dates and closes the panel. The message
	/// counts the labels added as the change in total quantity: a total of 4 before and 7 after
	/// reports 3. No increase reports that there were no returns in the period.
	/// </summary>
	private Task AddReturnsAsync() => RunAsync(async () =>
	{
		var draft = _draft;
		if (draft == null || _returnsFrom is not DateTime from)
			return;

		var before = _lines.Sum(it => it.Quantity);
		await Drafts.AddFromReturnsAsync(draft.Id, from, _returnsTo);
		_returnsFrom = null;
		await LoadLinesAsync(draft);
		var added = _lines.Sum(it => it.Quantity) - before;
		_message = added > 0 ? T.Format("{0} labels fra returvarer lagt i kladden.", added)
			: T["Ingen returvarer i perioden."];
	});

	/// <summary>
	/// Sets the selection before the await so the chosen row is highlighted while lines load. The
	/// Id check after the await drops the result if another draft was selected in the meantime, so
	/// a slow response cannot overwrite a newer selection.
	/// </summary>
	private async Task LoadLinesAsync(LabelDraftSummary draft)
	{
		_draft = draft;
		var lines = await Drafts.LinesAsync(draft.Id);
		if (_draft?.Id != draft.Id)
			return;
		_lines = lines;
		// Antallet på forsiden følger kladden, når den hentes - så hentes den ikke igen.
		_drafts = _drafts?.Select(it => it.Id == draft.Id ? it with { EntriesCount = _lines.Count } : it).ToList();
	}

	/// <summary>
	/// Wraps every action. It marks the page busy and clears the previous error and message, so
	/// texts set inside the action are the ones shown. A lost connection gets a fixed message, any
	/// other exception except out-of-memory is turned into a text by Errors.Report, and the finally
	/// block always clears busy and re-renders.
	/// </summary>
	private async Task RunAsync(Func<Task> action)
	{
		_busy = true;
		_error = null;
		_message = null;

		try
		{
			await action();
		}
		catch (Qualara.PointOfSale.OfflinePos.JalbeZa.OfflineException)
		{
			_error = T["Sapera kan ikke nås lige nu. Labelkladder kræver forbindelse."];
		}
		catch (Exception error) when (error is not OutOfMemoryException)
		{
			_error = Errors.Report(error);
		}
		finally
		{
			_busy = false;
			StateHasChanged();
		}
	}
}
