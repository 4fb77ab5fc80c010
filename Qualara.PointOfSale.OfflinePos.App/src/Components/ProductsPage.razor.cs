/*
 * A product search page built by hand on the render tree: the search box and the refresh button
 * pass the query to a ProductGrid, and choosing a row opens a card panel beside the list.
 * OpenAsync selects a product. It resets every piece of per-product state, loads the full card
 * from Cards when the register is logged in, and then fetches up to four images. While no card is
 * loaded, the panel shows name, price and stock from the grid's hit. Flags decide which dialog is
 * drawn: edit, label draft, stock draft or audit log. Each dialog's callbacks clear its flag or
 * reload the card through RunAsync, which owns the busy flag and error handling.
 */
using System.Globalization;
using Qualara.PointOfSale.OfflinePos.App.Components.Grid;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.App.Printing;
using Qualara.PointOfSale.OfflinePos.App.Sync;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>
/// It implements IAsyncDisposable because OnInitialized subscribes to Images.Arrived and creates a
/// PictureLinks. DisposeAsync must undo both, or the event would keep calling into a disposed
/// component.
/// </summary>
public class ProductsPage : ComponentBase, IAsyncDisposable
{
	/// <summary>
	/// All numbers are formatted with this culture, whatever the machine's culture is, so 1234.5
	/// with "N2" renders as 1.234,50.
	/// </summary>
	private static readonly CultureInfo Danish = CultureInfo.GetCultureInfo("da-DK");

	/// <summary>
	/// Mirrors the search box. It is set by typing, by a scanned code, or from Initial when the
	/// page opens.
	/// </summary>
	private string _query = "";
	/// <summary>
	/// The selected product. When it is non-null the card panel is open and its row is highlighted;
	/// the panel's close button sets it back to null.
	/// </summary>
	private ProductHit _hit;
	/// <summary>
	/// The full card loaded for _hit. OpenAsync sets it to null every time, and it stays null when
	/// the register is not logged in or the load fails, so the panel falls back to the hit's own
	/// data.
	/// </summary>
	private ProductCardData _card;
	/// <summary>
	/// Shown under the search bar while no product is selected, and inside the card otherwise.
	/// RunAsync clears it before each action, and PrintLabelAsync overwrites it.
	/// </summary>
	private string _error;
	/// <summary>
	/// A confirmation hint shown in the card. It is set after saving, printing or adding to a
	/// draft, and cleared when another product is opened.
	/// </summary>
	private string _message;
	/// <summary>
	/// True only while RunAsync is running an action; it switches the card's placeholder text to
	/// the loading message.
	/// </summary>
	private bool _busy;
	/// <summary>
	/// This flag and the three below it each open one dialog. The dialog's OnClose clears the flag
	/// again.
	/// </summary>
	private bool _addToDraft;
	private bool _addToStockDraft;
	private bool _editing;
	private bool _auditLog;
	/// <summary>
	/// Variants for the selected product, read from the local catalog.
	/// </summary>
	private IReadOnlyList<VariantOption> _variants = Array.Empty<VariantOption>();
	/// <summary>
	/// Image URLs fetched for the loaded card. The first is the large picture, and the rest are
	/// drawn as thumbnails.
	/// </summary>
	private List<string> _images = [];
	/// <summary>
	/// Resolves a picture for the hit's ImageId when no card image is loaded yet. It is created in
	/// OnInitialized and disposed with the page.
	/// </summary>
	private PictureLinks _pictures;
	/// <summary>
	/// Set by the component reference capture during rendering, so it is null until the grid has
	/// rendered once; every use goes through a null-conditional call.
	/// </summary>
	private ProductGrid _grid;

	[Inject] private SyncService Sync { get; set; }
	[Inject] private LabelDrafts Drafts { get; set; }
	[Inject] private LabelPrinter Labels { get; set; }
	[Inject] private RegisterAccess Access { get; set; }
	[Inject] private ProductCards Cards { get; set; }
	[Inject] private SnapshotCatalog Catalog { get; set; }
	[Inject] private ProductImages Images { get; set; }
	[Inject] private IJSRuntime Js { get; set; }
	[Inject] private UiErrors Errors { get; set; }
	[Inject] private Texts T { get; set; }

	/// <summary>
	/// The chosen hit is handed to the parent through this callback when "add to sale" is pressed.
	/// </summary>
	[Parameter, EditorRequired] public EventCallback<ProductHit> OnAddToSale { get; set; }
	/// <summary>
	/// When set, this product is opened as soon as the page initialises.
	/// </summary>
	[Parameter] public ProductHit Initial { get; set; }
	/// <summary>
	/// This callback and the next are only passed through to the edit dialog.
	/// </summary>
	[Parameter] public EventCallback<int> OnOpenOrder { get; set; }
	[Parameter] public EventCallback<int> OnOpenInvoice { get; set; }

	/// <summary>A barcode scanned by the hardware scanner or typed while the page lives:
	/// show its product.</summary>
	public Task ScanAsync(string code) => InvokeAsync(async () =>
	{
		// The call runs inside InvokeAsync because a scanner can call in from outside the
		// renderer's context.
		var hit = Catalog.FindByBarcode(code);
		if (hit is null)
		{
			// The error is set without opening a card, so it shows under the search bar only if no
			// product is already open.
			_error = T.Format("Ingen produkter med stregkoden {0}.", code);
		}
		else
		{
			// The box shows the scanned code and the grid is narrowed to that single hit, so the
			// list and the card agree.
			_query = code;
			_grid?.Show([hit]);
			await OpenAsync(hit);
		}
		// This call did not arrive as a component event, so nothing rerenders unless it is asked
		// for explicitly.
		StateHasChanged();
	});

	/// <summary>
	/// Suffix for the prices heading. It is empty when the card's prices belong to this register's
	/// own organisational unit. Otherwise it names the unit whose prices apply: for a card priced
	/// at unit 7 on a register in unit 3 it names store 7, or uses the fallback text when StoreName
	/// returns null.
	/// </summary>
	private string PriceLevel
	{
		get
		{
			// The property reads _card once into a local, so the null check and the unit
			// comparison use the same card.
			var card = _card;
			return card is null || card.PriceOrganizationalUnitId == Access.OrganizationalUnitId
				? "" : T.Format("(sat for {0})", Catalog.StoreName(card.PriceOrganizationalUnitId) ?? T["kæden"]);
		}
	}

	/// <summary>
	/// Sequence numbers are written as literals so the renderer can match elements between renders.
	/// When adding markup, give it new unused numbers rather than shifting existing ones.
	/// </summary>
	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "section");
		builder.AddAttribute(1, "class", "pos-page");

		builder.OpenElement(2, "div");
		builder.AddAttribute(3, "class", "pos-page-head");
		builder.OpenElement(4, "h2");
		builder.AddContent(5, T["Produkter"]);
		builder.OpenComponent<HelpLink>(6);
		builder.AddComponentParameter(7, "Tag", "ScreenProductList");
		builder.CloseComponent();
		builder.CloseElement();
		builder.OpenElement(9, "input");
		builder.AddAttribute(10, "class", "pos-field pos-search-input pos-products-query");
		builder.AddAttribute(11, "data-hotkey", "Alt+S");
		builder.AddAttribute(12, "placeholder", T["Søg navn, produktnummer eller stregkode"]);
		builder.AddAttribute(13, "autocomplete", "off");
		builder.AddAttribute(14, "data-scan", "field");
		builder.AddAttribute(15, "value", BindConverter.FormatValue(_query));
		// Together with the value attribute and SetUpdatesAttributeName, this forms a two-way
		// binding on every keystroke. Each change stores the text and asks the grid to search for
		// it.
		builder.AddAttribute(16, "oninput", EventCallback.Factory.CreateBinder(this, value =>
		{
			_query = value;
			return SearchAsTypedAsync();
		}, _query));
		builder.SetUpdatesAttributeName("value");
		builder.CloseElement();
		builder.OpenElement(18, "button");
		builder.AddAttribute(19, "class", "pos-secondary pos-icon-button");
		builder.AddAttribute(20, "data-hotkey", "F5");
		builder.AddAttribute(21, "title", T["Opdatér"]);
		// The refresh button reruns the current query without changing it.
		builder.AddAttribute(22, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, SearchAsTypedAsync));
		builder.OpenComponent<Icon>(23);
		builder.AddComponentParameter(24, "Name", "refresh");
		builder.CloseComponent();
		builder.CloseElement();
		builder.CloseElement();

		// With no card open, an error is shown under the search bar instead.
		if (_hit is null && _error is not null)
		{
			builder.OpenElement(302, "p");
			builder.AddAttribute(303, "class", "pos-error");
			builder.AddContent(304, _error);
			builder.CloseElement();
		}

		// While editing, the dialog takes the place of both the list and the card panel. It needs
		// a loaded card, so a failed load leaves the normal view in place even if _editing is
		// true.
		if (_editing && _card is { } editedCard)
		{
			builder.OpenComponent<ProductEditDialog>(25);
			builder.AddComponentParameter(26, "Card", editedCard);
			builder.AddComponentParameter(27, "Images", (IReadOnlyList<string>)_images);
			builder.AddComponentParameter(28, "Variants", _variants);
			builder.AddComponentParameter(29, "OnClose", EventCallback.Factory.Create(this, () => { _editing = false; }));
			builder.AddComponentParameter(30, "OnSaved", EventCallback.Factory.Create<string>(this, SavedAsync));
			builder.AddComponentParameter(31, "OnCardChanged", EventCallback.Factory.Create(this, CardChangedAsync));
			builder.AddComponentParameter(32, "OnOpenOrder", EventCallback.Factory.Create<int>(this, OnOpenOrder));
			builder.AddComponentParameter(33, "OnOpenInvoice", EventCallback.Factory.Create<int>(this, OnOpenInvoice));
			builder.CloseComponent();
		}
		else
		{
			builder.OpenElement(34, "div");
			// Adding pos-products-open while a product is selected lets the layout make room for
			// the card panel.
			builder.AddAttribute(35, "class", "pos-products " + (_hit is not null ? "pos-products-open" : ""));

			builder.OpenElement(36, "div");
			builder.AddAttribute(37, "class", "pos-products-list");
			builder.OpenComponent<ProductGrid>(38);
			// Initial is passed as a one-row list, or as null when there is none.
			builder.AddComponentParameter(39, "Initial", InitialHits);
			// Only the row whose ProductId matches the selected hit gets the highlight class.
			builder.AddComponentParameter(40, "RowClass", new Func<ProductHit, string>(row =>
				row.ProductId == _hit?.ProductId ? "grid-row-on pos-product-row" : "pos-product-row"));
			builder.AddComponentParameter(41, "OnRowClick", EventCallback.Factory.Create<ProductHit>(this, OpenAsync));
			// A double-click on a row opens the product for editing through EditAsync.
			builder.AddComponentParameter(42, "OnRowDoubleClick", EventCallback.Factory.Create<ProductHit>(this, EditAsync));
			builder.AddComponentReferenceCapture(43, grid => _grid = (ProductGrid)grid);
			builder.CloseComponent();
			builder.CloseElement();

			builder.OpenElement(45, "div");
			builder.AddAttribute(46, "class", "pos-product-card");
			if (_hit is not null)
			{
				builder.OpenElement(47, "button");
				builder.AddAttribute(48, "class", "pos-link pos-card-close");
				builder.AddAttribute(49, "title", T["Luk"]);
				// Closing only clears the selection. _card is left as it was, and the next
				// OpenAsync resets it.
				builder.AddAttribute(50, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _hit = null; }));
				builder.OpenComponent<Icon>(51);
				builder.AddComponentParameter(52, "Name", "x");
				builder.CloseComponent();
				builder.CloseElement();

				builder.OpenElement(54, "div");
				builder.AddAttribute(55, "class", "pos-card-section pos-product-hero");
				builder.OpenElement(56, "div");
				builder.AddAttribute(57, "class", "pos-product-hero-picture");
				// The first fetched card image is preferred. Otherwise the picture link for the
				// hit's ImageId is used, and if that yields null a placeholder icon is drawn
				// instead.
				var heroPicture = _images.FirstOrDefault() ?? _pictures?.Link(_hit.ImageId);
				if (heroPicture is not null)
				{
					builder.OpenElement(58, "img");
					builder.AddAttribute(59, "src", heroPicture);
					builder.AddAttribute(60, "alt");
					builder.CloseElement();
				}
				else
				{
					builder.OpenComponent<Icon>(61);
					builder.AddComponentParameter(62, "Name", "image");
					builder.AddComponentParameter(63, "Size", 40);
					builder.CloseComponent();
				}
				builder.CloseElement();
				builder.OpenElement(65, "div");
				builder.AddAttribute(66, "class", "pos-product-hero-text");
				builder.OpenElement(67, "h3");
				// The name and identifier come from the card once it is loaded, and from the hit
				// until then.
				builder.AddContent(68, _card?.Name ?? _hit.Name);
				builder.CloseElement();
				builder.OpenElement(70, "div");
				builder.AddAttribute(71, "class", "pos-muted");
				builder.AddContent(72, _card?.Identifier ?? _hit.Identifier);
				builder.CloseElement();
				builder.OpenElement(74, "div");
				builder.AddAttribute(75, "class", "pos-product-hero-tags");
				var category = _card?.Category;
				if (category is not null)
				{
					builder.OpenElement(76, "span");
					builder.AddAttribute(77, "class", "pos-category-tag");
					builder.OpenComponent<Icon>(78);
					builder.AddComponentParameter(79, "Name", "tag");
					builder.AddComponentParameter(80, "Size", 13);
					builder.CloseComponent();
					builder.AddContent(81, category);
					builder.CloseElement();
				}
				// The phased-out chip depends on the card, so it cannot appear while only the hit
				// is known.
				if (_card?.IsPhasedOut ?? false)
				{
					builder.OpenComponent<StatusChip>(82);
					builder.AddComponentParameter(83, "Text", T["Udgået"]);
					builder.AddComponentParameter(84, "Tone", "warn");
					builder.CloseComponent();
				}
				builder.CloseElement();
				builder.CloseElement();
				builder.CloseElement();

				builder.OpenElement(86, "div");
				builder.AddAttribute(87, "class", "pos-card-actions");
				builder.OpenElement(88, "button");
				builder.AddAttribute(89, "class", "pos-primary product-to-sale");
				// The button answers to either of the two hotkeys listed in the attribute.
				builder.AddAttribute(90, "data-hotkey", "Alt+O Shift+F6");
				builder.AddAttribute(91, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, AddToSaleAsync));
				builder.OpenComponent<Icon>(92);
				builder.AddComponentParameter(93, "Name", "cart");
				builder.CloseComponent();
				builder.AddContent(94, T["Læg på salget"]);
				builder.CloseElement();
				// This button is shown only when Labels.Current is set.
				if (Labels.Current is not null)
				{
					builder.OpenElement(95, "button");
					builder.AddAttribute(96, "class", "pos-secondary");
					builder.AddAttribute(97, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, PrintLabelAsync));
					builder.OpenComponent<Icon>(98);
					builder.AddComponentParameter(99, "Name", "print");
					builder.CloseComponent();
					builder.AddContent(100, T["Udskriv label"]);
					builder.CloseElement();
				}
				// The draft buttons depend on permissions. When the register is not logged in they
				// stay visible but disabled, with a tooltip; a null title or a false disabled
				// value leaves the attribute out.
				if (Access.Permissions.LabelDrafts)
				{
					builder.OpenElement(101, "button");
					builder.AddAttribute(102, "class", "pos-secondary");
					builder.AddAttribute(103, "disabled", !Access.IsLoggedIn);
					builder.AddAttribute(104, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _addToDraft = true; }));
					builder.AddAttribute(105, "title", Access.IsLoggedIn ? null : T["Log kassen på Sapera først"]);
					builder.OpenComponent<Icon>(106);
					builder.AddComponentParameter(107, "Name", "tag");
					builder.CloseComponent();
					builder.AddContent(108, T["Tilføj til labelkladde"]);
					builder.CloseElement();
				}
				if (Access.Permissions.StockDrafts)
				{
					builder.OpenElement(109, "button");
					builder.AddAttribute(110, "class", "pos-secondary");
					builder.AddAttribute(111, "disabled", !Access.IsLoggedIn);
					builder.AddAttribute(112, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _addToStockDraft = true; }));
					builder.AddAttribute(113, "title", Access.IsLoggedIn ? null : T["Log kassen på Sapera først"]);
					builder.OpenComponent<Icon>(114);
					builder.AddComponentParameter(115, "Name", "box");
					builder.CloseComponent();
					builder.AddContent(116, T["Tilføj til lagerkladde"]);
					builder.CloseElement();
				}
				// Editing needs both the permission and a loaded card, because the edit dialog is
				// given the card.
				if (_card is not null && Access.Permissions.EditProducts && !_editing)
				{
					builder.OpenElement(117, "button");
					builder.AddAttribute(118, "class", "pos-secondary");
					builder.AddAttribute(119, "data-hotkey", "Alt+R F2");
					builder.AddAttribute(120, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _editing = true; }));
					builder.OpenComponent<Icon>(121);
					builder.AddComponentParameter(122, "Name", "edit");
					builder.CloseComponent();
					builder.AddContent(123, T["Ret"]);
					builder.CloseElement();
				}
				if (_card is not null)
				{
					builder.OpenElement(124, "button");
					builder.AddAttribute(125, "class", "pos-secondary product-audit-log");
					// The audit log is disabled while offline, and the tooltip says a connection
					// is required.
					builder.AddAttribute(126, "disabled", !Access.IsOnline);
					builder.AddAttribute(127, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _auditLog = true; }));
					builder.AddAttribute(128, "title", Access.IsOnline ? null : T["Kræver forbindelse"]);
					builder.OpenComponent<Icon>(129);
					builder.AddComponentParameter(130, "Name", "clock");
					builder.CloseComponent();
					builder.AddContent(131, T["Ændringslog"]);
					builder.CloseElement();
				}
				builder.CloseElement();

				if (_error is not null)
				{
					builder.OpenElement(132, "p");
					builder.AddAttribute(133, "class", "pos-error");
					builder.AddContent(134, _error);
					builder.CloseElement();
				}
				if (_message is not null)
				{
					builder.OpenElement(135, "p");
					builder.AddAttribute(136, "class", "pos-hint");
					builder.AddContent(137, _message);
					builder.CloseElement();
				}

				// Without a card, the text explains why, checked in order: loading, then logged in
				// but unreachable, then not logged in. Below it, price and stock come from the
				// local hit, and a null value shows as "–".
				if (_card is null)
				{
					builder.OpenElement(138, "p");
					builder.AddAttribute(139, "class", "pos-muted");
					builder.AddContent(140, _busy ? T["Henter produktkortet fra Sapera …"]
						: Access.IsLoggedIn ? T["Produktkortet kræver forbindelse til Sapera."]
						: T["Log kassen på Sapera for at se produktkortet."]);
					builder.CloseElement();
					builder.OpenElement(142, "div");
					builder.AddAttribute(143, "class", "pos-card-section");
					builder.OpenElement(144, "h4");
					builder.AddContent(145, T["På kassen"]);
					builder.CloseElement();
					builder.OpenElement(147, "div");
					builder.AddAttribute(148, "class", "pos-card-grid");
					builder.OpenElement(149, "span");
					builder.AddContent(150, T["Pris"]);
					builder.CloseElement();
					builder.OpenElement(151, "strong");
					builder.AddContent(152, _hit.Price?.ToString("N2", Danish) ?? "–");
					builder.CloseElement();
					builder.OpenElement(154, "span");
					builder.AddContent(155, T["Lager her"]);
					builder.CloseElement();
					builder.OpenElement(156, "strong");
					builder.AddContent(157, _hit.Stock?.ToString("0.##", Danish) ?? "–");
					builder.CloseElement();
					builder.CloseElement();
					builder.CloseElement();
				}
				else
				{
					// The summary uses the stock row for this store and the current price. If
					// either is missing, its block is left out.
					var hereStock = _card.Stock.FirstOrDefault(row => row.IsThisStore);
					var currentPrice = _card.Prices.FirstOrDefault(row => row.IsCurrent);

					builder.OpenElement(158, "div");
					builder.AddAttribute(159, "class", "pos-product-summary");
					if (hereStock is not null)
					{
						// Extras come from the grid's row for the selected hit and may be null.
						// The stock level compares the available quantity with its minimum
						// quantity, and the level's tone drives both the chip and the block's CSS
						// class.
						var extras = CurrentExtras;
						var level = hereStock.Available.Level(extras?.MinQuantity);
						var tone = level.Mark().Tone;
						builder.OpenElement(160, "div");
						builder.AddAttribute(161, "class", "pos-card-section pos-stock-block pos-stock-" + tone);
						builder.OpenComponent<StatusChip>(162);
						builder.AddComponentParameter(163, "Text", level.Name(T));
						builder.AddComponentParameter(164, "Tone", tone);
						builder.CloseComponent();
						builder.OpenElement(166, "div");
						builder.AddAttribute(167, "class", "pos-stock-count");
						builder.AddContent(168, T.Format("{0} stk.", hereStock.Available.ToString("0.##", Danish)));
						builder.CloseElement();
						builder.OpenElement(170, "div");
						builder.AddAttribute(171, "class", "pos-muted");
						builder.OpenComponent<Icon>(172);
						builder.AddComponentParameter(173, "Name", "pin");
						builder.AddComponentParameter(174, "Size", 14);
						builder.CloseComponent();
						builder.AddContent(175, " ");
						// The shelf location is preferred when the grid has one; otherwise the
						// store name is shown.
						builder.AddContent(176, extras?.Location ?? hereStock.Store);
						builder.CloseElement();
						// A null quantity makes its comparison false, so the line appears only if
						// either value is above zero. With min null and max 10 it reads "Min. – ·
						// maks. 10".
						if (extras is not null && (extras.MinQuantity > 0 || extras.MaxQuantity > 0))
						{
							builder.OpenElement(177, "div");
							builder.AddAttribute(178, "class", "pos-muted");
							builder.AddContent(179, T.Format("Min. {0} · maks. {1}",
								extras.MinQuantity?.ToString("0.##", Danish) ?? "–",
								extras.MaxQuantity?.ToString("0.##", Danish) ?? "–"));
							builder.CloseElement();
						}
						builder.CloseElement();
					}
					if (currentPrice is not null)
					{
						builder.OpenElement(180, "div");
						builder.AddAttribute(181, "class", "pos-card-section pos-price-block");
						builder.OpenElement(182, "h4");
						builder.AddContent(183, T["Pris"]);
						builder.CloseElement();
						builder.OpenElement(185, "div");
						builder.AddAttribute(186, "class", "pos-price-big");
						builder.AddContent(187, currentPrice.Amount?.ToString("N2", Danish) ?? "–");
						builder.AddContent(188, " ");
						// This adds a fixed markup fragment, not user data.
						builder.AddMarkupContent(189, "<small>kr.</small>");
						builder.CloseElement();
						builder.OpenElement(191, "div");
						builder.AddAttribute(192, "class", "pos-muted");
						builder.AddContent(193, currentPrice.TypeName);
						builder.CloseElement();
						builder.CloseElement();
					}
					builder.CloseElement();

					// The first image is already the large picture, so thumbnails start from the
					// second and only appear when there are at least two.
					if (_images.Count > 1)
					{
						builder.OpenElement(194, "div");
						builder.AddAttribute(195, "class", "pos-card-images");
						foreach (var image in _images.Skip(1))
						{
							builder.OpenElement(196, "img");
							builder.AddAttribute(197, "src", image);
							builder.AddAttribute(198, "alt");
							builder.CloseElement();
						}
						builder.CloseElement();
					}

					builder.OpenElement(199, "div");
					builder.AddAttribute(200, "class", "pos-card-section");
					builder.OpenElement(201, "h4");
					builder.OpenComponent<Icon>(202);
					builder.AddComponentParameter(203, "Name", "tag");
					builder.AddComponentParameter(204, "Size", 15);
					builder.CloseComponent();
					builder.AddContent(205, T.Format("Priser {0}", PriceLevel));
					builder.CloseElement();
					builder.OpenElement(207, "div");
					builder.AddAttribute(208, "class", "pos-card-grid");
					foreach (var price in _card.Prices)
					{
						builder.OpenElement(209, "span");
						builder.AddContent(210, price.TypeName);
						builder.AddContent(211, price.IsCurrent ? T[" (gældende)"] : "");
						// An interval price that is active now gets the "campaign now" marker, an
						// inactive interval gets the plain campaign marker, and any other price
						// gets nothing.
						builder.AddContent(212, price.IsInterval ? price.IsActive ? T[" · kampagne nu"] : " · kampagne" : "");
						builder.CloseElement();
						builder.OpenElement(214, "strong");
						builder.AddContent(215, price.Amount?.ToString("N2", Danish) ?? "–");
						builder.CloseElement();
					}
					builder.OpenElement(216, "span");
					builder.AddContent(217, T["Kostpris"]);
					builder.CloseElement();
					builder.OpenElement(218, "strong");
					builder.AddContent(219, _card.CostPrice?.ToString("N2", Danish) ?? "–");
					builder.CloseElement();
					builder.CloseElement();
					builder.CloseElement();

					builder.OpenElement(221, "div");
					builder.AddAttribute(222, "class", "pos-card-section");
					builder.OpenElement(223, "h4");
					builder.OpenComponent<Icon>(224);
					builder.AddComponentParameter(225, "Name", "box");
					builder.AddComponentParameter(226, "Size", 15);
					builder.CloseComponent();
					builder.AddContent(227, T["Lager"]);
					builder.CloseElement();
					builder.OpenElement(229, "div");
					builder.AddAttribute(230, "class", "pos-card-grid");
					foreach (var stock in _card.Stock)
					{
						builder.OpenElement(231, "span");
						builder.AddContent(232, stock.Store);
						builder.CloseElement();
						builder.OpenElement(233, "strong");
						builder.AddContent(234, stock.Available.ToString("0.##", Danish));
						builder.CloseElement();
					}
					builder.CloseElement();
					builder.CloseElement();

					// The variants section is drawn only when the local catalog returned any
					// variants.
					if (_variants.Count > 0)
					{
						builder.OpenElement(235, "div");
						builder.AddAttribute(236, "class", "pos-card-section");
						builder.OpenElement(237, "h4");
						builder.OpenComponent<Icon>(238);
						builder.AddComponentParameter(239, "Name", "more");
						builder.AddComponentParameter(240, "Size", 15);
						builder.CloseComponent();
						builder.AddContent(241, T["Varianter"]);
						builder.CloseElement();
						builder.OpenElement(243, "div");
						builder.AddAttribute(244, "class", "pos-card-grid");
						foreach (var variant in _variants)
						{
							builder.OpenElement(245, "span");
							builder.AddContent(246, variant.Name);
							builder.AddContent(247, " ");
							builder.OpenElement(248, "span");
							builder.AddAttribute(249, "class", "pos-muted");
							builder.AddContent(250, variant.Identifier);
							builder.CloseElement();
							builder.CloseElement();
							builder.OpenElement(251, "strong");
							builder.AddContent(252, variant.Stock?.ToString("0.##", Danish) ?? "–");
							builder.CloseElement();
						}
						builder.CloseElement();
						builder.CloseElement();
					}

					builder.OpenElement(253, "div");
					builder.AddAttribute(254, "class", "pos-card-section");
					builder.OpenElement(255, "h4");
					builder.OpenComponent<Icon>(256);
					builder.AddComponentParameter(257, "Name", "barcode");
					builder.AddComponentParameter(258, "Size", 15);
					builder.CloseComponent();
					builder.AddContent(259, T["Stregkoder"]);
					builder.CloseElement();
					builder.OpenElement(261, "div");
					builder.AddAttribute(262, "class", "pos-card-grid");
					foreach (var barcode in _card.Barcodes)
					{
						builder.OpenElement(263, "span");
						builder.AddContent(264, barcode.Code);
						builder.CloseElement();
						builder.OpenElement(265, "span");
						builder.AddAttribute(266, "class", "pos-muted");
						builder.AddContent(267, barcode.Kind);
						builder.CloseElement();
					}
					builder.CloseElement();
					builder.CloseElement();

					// The details section appears only if the card has an EAN or a description,
					// and each row is drawn only for the value that exists.
					if (_card.Description is not null || _card.GlobalTradeItemNumber is not null)
					{
						builder.OpenElement(268, "div");
						builder.AddAttribute(269, "class", "pos-card-section");
						builder.OpenElement(270, "h4");
						builder.OpenComponent<Icon>(271);
						builder.AddComponentParameter(272, "Name", "file");
						builder.AddComponentParameter(273, "Size", 15);
						builder.CloseComponent();
						builder.AddContent(274, T["Detaljer"]);
						builder.CloseElement();
						builder.OpenElement(276, "div");
						builder.AddAttribute(277, "class", "pos-card-grid");
						if (_card.GlobalTradeItemNumber is not null)
						{
							builder.OpenElement(278, "span");
							builder.AddContent(279, T["EAN"]);
							builder.CloseElement();
							builder.OpenElement(280, "strong");
							builder.AddContent(281, _card.GlobalTradeItemNumber);
							builder.CloseElement();
						}
						if (_card.Description is not null)
						{
							builder.OpenElement(282, "span");
							builder.AddContent(283, T["Beskrivelse"]);
							builder.CloseElement();
							builder.OpenElement(284, "span");
							builder.AddContent(285, _card.Description);
							builder.CloseElement();
						}
						builder.CloseElement();
						builder.CloseElement();
					}
				}
			}
			builder.CloseElement();
			builder.CloseElement();
		}
		builder.CloseElement();

		// The dialogs are rendered after the page section so they sit above it. The draft dialogs
		// need a selected hit, and any message they report becomes the card's hint.
		if (_addToDraft && _hit is not null)
		{
			builder.OpenComponent<AddToLabelDraftDialog>(286);
			builder.AddComponentParameter(287, "ProductId", _hit.ProductId);
			builder.AddComponentParameter(288, "VariantId", _hit.VariantId);
			builder.AddComponentParameter(289, "Name", _hit.Name);
			builder.AddComponentParameter(290, "OnClose", EventCallback.Factory.Create(this, () => { _addToDraft = false; }));
			builder.AddComponentParameter(291, "OnAdded", EventCallback.Factory.Create<string>(this, (string message) => { _message = message; }));
			builder.CloseComponent();
		}
		if (_addToStockDraft && _hit is not null)
		{
			builder.OpenComponent<AddToStockDraftDialog>(292);
			builder.AddComponentParameter(293, "ProductId", _hit.ProductId);
			builder.AddComponentParameter(294, "VariantId", _hit.VariantId);
			builder.AddComponentParameter(295, "Name", _hit.Name);
			builder.AddComponentParameter(296, "OnClose", EventCallback.Factory.Create(this, () => { _addToStockDraft = false; }));
			builder.AddComponentParameter(297, "OnAdded", EventCallback.Factory.Create<string>(this, (string message) => { _message = message; }));
			builder.CloseComponent();
		}
		// The audit log is opened for the loaded card's Id, so it is unavailable until a card has
		// loaded.
		if (_auditLog && _card is { } loggedCard)
		{
			builder.OpenComponent<AuditLogDialog>(298);
			builder.AddComponentParameter(299, "Owner", AuditOwner.Product);
			builder.AddComponentParameter(300, "Id", loggedCard.Id);
			builder.AddComponentParameter(301, "OnClose", EventCallback.Factory.Create(this, () => { _auditLog = false; }));
			builder.CloseComponent();
		}
	}

	/// <summary>
	/// PictureLinks gets the same rerender callback, so a picture that resolves later also updates
	/// the large image.
	/// </summary>
	protected override void OnInitialized()
	{
		Images.Arrived += OnImageArrived;
		_pictures = new PictureLinks(Js, Images, OnImageArrived);
	}

	/// <summary>
	/// Image events can arrive outside the renderer's context, so the rerender is marshalled
	/// through InvokeAsync and its task is not awaited.
	/// </summary>
	private void OnImageArrived() => InvokeAsync(StateHasChanged);

	public async ValueTask DisposeAsync()
	{
		Images.Arrived -= OnImageArrived;
		if (_pictures is not null) await _pictures.DisposeAsync();
	}

	/// <summary>
	/// Before the grid exists, searching does nothing.
	/// </summary>
	private Task SearchAsTypedAsync() => _grid?.SearchAsync(_query) ?? Task.CompletedTask;

	private IReadOnlyList<ProductHit> InitialHits => Initial is { } hit ? new[] { hit } : null;

	/// <summary>
	/// Extras exist only while a product is selected and the grid has rendered.
	/// </summary>
	private ProductTableExtras CurrentExtras => _hit is null ? null : _grid?.Extras(_hit);

	/// <summary>
	/// This runs after OnInitialized, so _pictures is ready when Initial is opened. The search box
	/// shows the product's identifier, or its name when there is no identifier.
	/// </summary>
	protected override async Task OnInitializedAsync()
	{
		if (Initial is not { } hit) return;
		_query = hit.Identifier ?? hit.Name;
		await OpenAsync(hit);
	}

	/// <summary>Double-click a product row: show its card and open it for editing, when
	/// the operator is allowed to.</summary>
	private async Task EditAsync(ProductHit hit)
	{
		// The product is reopened only when it is a different one, so double-clicking the open row
		// keeps its loaded card. Without edit permission, the double-click just opens the card.
		if (_hit?.ProductId != hit.ProductId) await OpenAsync(hit);
		_editing = Access.Permissions.EditProducts;
	}

	/// <summary>
	/// All per-product state is reset before anything is awaited, so data from the previous product
	/// never shows next to the new one.
	/// </summary>
	private async Task OpenAsync(ProductHit hit)
	{
		_hit = hit;
		_card = null;
		_editing = false;
		_message = null;
		// The variants come from the local copy, so they are there when offline too.
		_variants = hit.HasVariants ? Catalog.GetVariants(hit.ProductId) : [];
		_images = [];
		// The card and its images are loaded only when the register is logged in; otherwise the
		// panel keeps showing the hit's data.
		if (Access.IsLoggedIn)
		{
			await RunAsync(async () =>
			{
				var card = await Cards.LoadAsync(hit.ProductId);
				// A card for a product that is no longer selected is dropped.
				if (_hit == hit) _card = card;
			});
			// Images are fetched one at a time, at most four, with a rerender after each. The loop
			// stops at the first null URL or when the selection changes. With six image ids at
			// most four requests are made, and if the second returns null only the first is shown.
			foreach (var picture in _card?.ImageIds.Take(4) ?? [])
			{
				var url = await Cards.ImageAsync(picture);
				if (url is null || _hit != hit) break;
				_images.Add(url);
				StateHasChanged();
			}
		}
	}

	/// <summary>
	/// The currently selected hit is passed on, so the button only exists while one is selected.
	/// </summary>
	private Task AddToSaleAsync() => OnAddToSale.InvokeAsync(_hit);

	private async Task PrintLabelAsync()
	{
		// One copy of this product's label is printed. The call returns null on success, or an
		// error text.
		var error = await Labels.PrintAsync([(Drafts.Label(_hit.ProductId, _hit.VariantId), 1)]);
		_error = error;
		// On success the error is cleared and a confirmation is shown; on failure there is no
		// message.
		_message = error is null ? T["Label sendt til labelprinteren."] : null;
	}

	/// <summary>
	/// Changes made from inside the edit dialog reload the card with no message.
	/// </summary>
	private Task CardChangedAsync() => RunAsync(() => ReloadAsync(""));

	/// <summary>
	/// The dialog is closed before the reload, so the refreshed card is shown in the normal panel.
	/// </summary>
	private async Task SavedAsync(string message)
	{
		_editing = false;
		await RunAsync(() => ReloadAsync(message));
	}

	/// <summary>
	/// This reloads by the loaded card's Id, so _card must be set; it is only called from the edit
	/// dialog, which needs a card. The sync is started but not awaited, so the reload does not wait
	/// for it to finish.
	/// </summary>
	private async Task ReloadAsync(string message)
	{
		_card = await Cards.LoadAsync(_card!.Id);
		_message = message;
		Sync.SyncNowAsync();
	}

	/// <summary>
	/// The rerender before the await shows the loading text and clears any old error. An
	/// OfflineException gets a fixed connection message, other exceptions except
	/// OutOfMemoryException get the text returned by Errors.Report, and the finally block always
	/// clears the busy flag.
	/// </summary>
	private async Task RunAsync(Func<Task> action)
	{
		_busy = true;
		_error = null;
		StateHasChanged();
		try
		{
			await action();
		}
		catch (OfflineException)
		{
			_error = T["Sapera kan ikke nås lige nu. Produktkortet kræver forbindelse."];
		}
		catch (Exception exception) when (exception is not OutOfMemoryException)
		{
			_error = Errors.Report(exception);
		}
		finally
		{
			_busy = false;
		}
	}
}
