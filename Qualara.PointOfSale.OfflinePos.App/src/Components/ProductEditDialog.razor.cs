/*
 * Edits one product. On initialization the component loads the product's edit data, narrows the
 * category list and copies the loaded record into a mutable EditModel, together with the card's
 * cost price and editable prices; the render methods bind to that model. The render tree is built
 * by hand. The head always shows, the fields and tabs show only once the model exists, and the
 * settings, tab chooser and change-log dialogs are overlays switched on by private flags. Saving
 * rebuilds the record from the model with a `with` copy and sends it, then sends only the changed
 * prices in one call. Barcode changes go to the server at once, while supplier, attribute and
 * settings changes wait for Save, and every call made through RunAsync sets the busy flag and
 * turns failures into the error line under the head.
 */
using System.Globalization;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.Shared;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>
/// The full product editor: head (number, EAN, category), the main fields
/// (name, producer, description, cost price, sale price, location), the tabs the user
/// has chosen (prices, stock, barcodes, suppliers, attributes, documents...) and the
/// product settings. Read from Sapera on every open, saved to Sapera. Without a
/// connection the editor shows an error instead of the fields.
/// </summary>
public class ProductEditDialog : ComponentBase
{
	/// <summary>
	/// An editable copy of ProductEditData - the record itself is immutable.
	/// </summary>
	private sealed class EditModel
	{
		public string Identifier { get; set; } = "";

		public string Name { get; set; } = "";

		public string? Description { get; set; }

		public string? Gtin { get; set; }

		/// <summary>
		/// Bound to the category select. The current id stays among the options because
		/// NarrowCategoriesAsync never drops the loaded product's own category.
		/// </summary>
		public int CategoryId { get; set; }

		/// <summary>
		/// Seeded from the card's cost price, not from the loaded record. SaveAsync passes the card
		/// value as the old cost price and this one as the new one.
		/// </summary>
		public decimal? CostPrice { get; set; }

		public bool PhasedOut { get; set; }

		public bool IsVisibleInCashRegister { get; set; }

		public bool IsUserDefinedPriceAllowed { get; set; }

		public bool IsFractionalQuantityAllowed { get; set; }

		public bool IncludedInSearch { get; set; }

		/// <summary>
		/// Controls whether the settings dialog shows the min and max inputs. Turning it off hides
		/// them but does not clear MinQuantity or MaxQuantity, and SaveAsync still copies both into
		/// the saved record.
		/// </summary>
		public bool UsePurchaseQuantitySettings { get; set; }

		public int? MinQuantity { get; set; }

		public int? MaxQuantity { get; set; }

		/// <summary>
		/// The editable prices by price type - read-only and interval prices are not in it.
		/// </summary>
		public Dictionary<int, decimal?> Prices { get; set; } = new();

		/// <summary>
		/// The suppliers, kept as one list, so the main supplier stays consistent while editing.
		/// </summary>
		public List<SupplierEdit> Suppliers { get; set; } = new();

		/// <summary>
		/// The attribute fields of products, with the values of this product already read.
		/// </summary>
		public List<AttributeEdit> Attributes { get; set; } = new();
	}

	/// <summary>
	/// A supplier being edited - the supplier's product number, cost price
	/// and main supplier per supplier.
	/// </summary>
	private sealed class SupplierEdit
	{
		/// <summary>
		/// Keeps the row as read, so that ToRow can rebuild it with only the three editable values
		/// replaced. For a supplier added in the editor, the row is the new one built with id 0.
		/// </summary>
		public SupplierEdit(SupplierRow row)
		{
			Row = row;
			Identifier = row.Identifier;
			CostPrice = row.CostPrice;
			IsMain = row.IsMain;
		}

		/// <summary>
		/// The supplier as it was read - the name is not edited here.
		/// </summary>
		public SupplierRow Row { get; }

		/// <summary>
		/// Read straight from the row, so the name shown in the supplier table never changes while
		/// editing.
		/// </summary>
		public string? Supplier => Row.Supplier;

		public string? Identifier { get; set; }

		public decimal? CostPrice { get; set; }

		public bool IsMain { get; set; }

		/// <summary>
		/// A non-destructive copy: every other value of the read row, such as the supplier actor id
		/// and the name, passes unchanged to the save.
		/// </summary>
		public SupplierRow ToRow() => Row with { Identifier = Identifier, CostPrice = CostPrice, IsMain = IsMain };
	}

	/// <summary>
	/// The card the editor was opened from. Its id selects the product to load, and its prices,
	/// stock, barcodes and cost price are used as given rather than reloaded.
	/// </summary>
	[Parameter, EditorRequired]
	public ProductCardData Card { get; set; } = null!;

	[Parameter]
	public EventCallback OnClose { get; set; }

	/// <summary>
	/// Called with a confirmation after a successful save.
	/// </summary>
	[Parameter]
	public EventCallback<string> OnSaved { get; set; }

	/// <summary>
	/// Called when the card has been changed behind the editor - new stregkode or image -
	/// so the page can show it.
	/// </summary>
	[Parameter]
	public EventCallback OnCardChanged { get; set; }

	/// <summary>
	/// Opens a sales order from a tab of this product.
	/// </summary>
	[Parameter]
	public EventCallback<int> OnOpenOrder { get; set; }

	/// <summary>
	/// Opens an invoice from a tab of this product.
	/// </summary>
	[Parameter]
	public EventCallback<int> OnOpenInvoice { get; set; }

	/// <summary>
	/// The product's images.
	/// </summary>
	[Parameter]
	public IReadOnlyList<string> Images { get; set; } = Array.Empty<string>();

	/// <summary>
	/// The product's variants and their stock.
	/// </summary>
	[Parameter]
	public IReadOnlyList<VariantOption> Variants { get; set; } = Array.Empty<VariantOption>();

	[Inject]
	private FieldStyle Fields { get; set; } = null!;

	[Inject]
	private Suppliers SupplierList { get; set; } = null!;

	[Inject]
	private Assistant Ai { get; set; } = null!;

	[Inject]
	private RegisterAccess Access { get; set; } = null!;

	[Inject]
	private SnapshotCatalog Catalog { get; set; } = null!;

	[Inject]
	private ProductCards Cards { get; set; } = null!;

	[Inject]
	private ProductEditor Editor { get; set; } = null!;

	[Inject]
	private UiErrors Errors { get; set; } = null!;

	[Inject]
	private Texts T { get; set; } = null!;

	/// <summary>
	/// Used for all number formatting, so 1234.5 formatted with N2 shows as 1.234,50 whatever the
	/// current thread culture is.
	/// </summary>
	private static readonly CultureInfo Danish = CultureInfo.GetCultureInfo("da-DK");

	/// <summary>
	/// Starts as every category in the local catalog. NarrowCategoriesAsync replaces it with the
	/// fitting subset once the product has loaded.
	/// </summary>
	private IReadOnlyList<NamedItem> _categories = Array.Empty<NamedItem>();
	/// <summary>
	/// System names of the shown tabs, kept in the order they were chosen, while the tab buttons
	/// render in ProductEditor.Tabs order. ChooseTabs and ToggleTab never leave it empty.
	/// </summary>
	private List<string> _visible = new();
	/// <summary>
	/// The open tab's system name, which RenderTabBody switches on. A name with no matching case
	/// renders an empty tab body.
	/// </summary>
	private string _tab = "Prices";
	/// <summary>
	/// Text of the new-barcode input. It is updated on every input event, so the add button enables
	/// as soon as something non-blank is typed, and it is cleared after a successful add.
	/// </summary>
	private string _newBarcode = "";

	/// <summary>
	/// The record as read from the server. It is the base that SaveAsync copies with `with` and the
	/// source of the read-only producer and location fields. It is set before _edit, so it is
	/// present whenever _edit is.
	/// </summary>
	private ProductEditData? _loaded;
	/// <summary>
	/// Null until loading succeeds. While null, BuildRenderTree shows a waiting or empty line
	/// instead of the fields, and the Save button and the settings menu item are disabled.
	/// </summary>
	private EditModel? _edit;
	private bool _choosing;
	private bool _settings;
	private bool _moreOpen;
	private bool _auditLog;
	/// <summary>
	/// True while a RunAsync call is in flight. It disables Save, Cancel, the barcode buttons and
	/// the text-improvement button.
	/// </summary>
	private bool _busy;
	/// <summary>
	/// Kept apart from _busy because ImproveDescriptionAsync does not go through RunAsync.
	/// </summary>
	private bool _improving;
	private string? _error;
	/// <summary>
	/// Set only by the barcode actions and not cleared by RunAsync, so a confirmation stays until
	/// another one replaces it.
	/// </summary>
	private string? _message;

	protected override async Task OnInitializedAsync()
	{
		_categories = Catalog.ProductCategories();
		IReadOnlyList<string> visible = await Editor.VisibleTabsAsync();

		// Only known tabs - one removed from the list, or migrated from an older
		// version of the screen, must not land on an empty tab.
		_visible = visible.Where(it => ProductEditor.Tabs.Any(tab => tab.SystemName == it)).ToList();

		// If none of the saved names is known any more, every tab is shown instead of none, so the
		// tab bar is never empty.
		if (_visible.Count == 0)
		{
			_visible = ProductEditor.Tabs.Select(it => it.SystemName).ToList();
		}

		// Picks the first visible tab in ProductEditor.Tabs order, not in saved order. If Tabs
		// lists A before B and the saved list is [B, A], tab A opens.
		_tab = ProductEditor.Tabs.Select(it => it.SystemName).FirstOrDefault(_visible.Contains) ?? "Prices";

		// The menu follows the edition from Sapera - a category that does not fit this
		// kind of product is not something to assign from here.
		await RunAsync(async () =>
		{
			// Any failure here, being offline included, leaves _loaded and _edit null. RunAsync
			// then turns it into the error line, and the fields never render.
			ProductEditData loaded = await Editor.LoadAsync(Card.Id);

			_loaded = loaded;

			// Awaited before _edit is set, so the first render of the fields already has the
			// narrowed category list.
			await NarrowCategoriesAsync(loaded);

			// Prices and cost price come from the card; everything else comes from the loaded
			// record. Interval and read-only prices are left out of Prices, so only editable
			// prices can ever be sent.
			_edit = new EditModel
			{
				Identifier = loaded.Identifier,
				Name = loaded.Name,
				Description = loaded.Description,
				Gtin = loaded.GlobalTradeItemNumber,
				CategoryId = loaded.CategoryId,
				CostPrice = Card.CostPrice,
				PhasedOut = loaded.PhasedOut,
				IsVisibleInCashRegister = loaded.IsVisibleInCashRegister,
				IsUserDefinedPriceAllowed = loaded.IsUserDefinedPriceAllowed,
				IsFractionalQuantityAllowed = loaded.IsFractionalQuantityAllowed,
				IncludedInSearch = loaded.IncludedInSearch,
				UsePurchaseQuantitySettings = loaded.UsePurchaseQuantitySettings,
				MinQuantity = loaded.MinQuantity,
				MaxQuantity = loaded.MaxQuantity,
				Prices = Card.Prices.Where(it => !it.IsInterval && !it.IsReadOnly).ToDictionary(it => it.TypeId, it => it.Amount),
				Suppliers = loaded.Suppliers.Select(it => new SupplierEdit(it)).ToList(),
				Attributes = loaded.Attributes.Select(it => new AttributeEdit(it)).ToList()
			};
		});
	}

	/// <summary>
	/// Sequence numbers are constants in source order and Blazor's diff matches elements by them. A
	/// new element needs its own unused number; renumbering existing ones would only make the diffs
	/// less exact.
	/// </summary>
	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "section");
		// Adds the paper class when the injected field style asks for it. Otherwise a trailing
		// space is left, which the class attribute ignores.
		builder.AddAttribute(1, "class", "pos-product-editor " + (Fields.AsPaper ? "ord-paper" : ""));

		RenderHead(builder);

		if (_error is not null)
		{
			builder.OpenElement(56, "p");
			builder.AddAttribute(57, "class", "pos-error");
			builder.AddContent(58, _error);
			builder.CloseElement();
		}

		if (_message is not null)
		{
			builder.OpenElement(59, "p");
			builder.AddAttribute(60, "class", "pos-hint");
			builder.AddContent(61, _message);
			builder.CloseElement();
		}

		EditModel? edit = _edit;

		// While loading, this shows a waiting text. After a failed load it shows an empty
		// paragraph, because the error line above already explains the failure.
		if (edit is null)
		{
			builder.OpenElement(62, "p");
			builder.AddAttribute(63, "class", "pos-muted");
			builder.AddContent(64, _error is null ? T["Henter produktet fra Sapera …"] : "");
			builder.CloseElement();
		}
		else
		{
			RenderFields(builder, edit);
			RenderTabs(builder, edit);
		}

		builder.CloseElement();

		// The overlays render after the section closes, as its siblings, so their markup is not
		// nested inside the editor section.
		if (_auditLog)
		{
			builder.OpenComponent<AuditLogDialog>(401);
			builder.AddComponentParameter(402, "Owner", AuditOwner.Product);
			builder.AddComponentParameter(403, "Id", Card.Id);
			builder.AddComponentParameter(404, "OnClose", EventCallback.Factory.Create(this, () => _auditLog = false));
			builder.CloseComponent();
		}

		// Checks _edit as well as the flag, because the settings dialog binds directly to the
		// model.
		if (_settings && _edit is { } settingsEdit)
		{
			RenderSettings(builder, settingsEdit);
		}

		if (_choosing)
		{
			RenderTabChooser(builder);
		}
	}

	private void RenderHead(RenderTreeBuilder builder)
	{
		builder.OpenElement(2, "div");
		builder.AddAttribute(3, "class", "pos-page-head");

		builder.OpenElement(4, "h2");
		builder.AddContent(5, T["Ret produkt"]);
		builder.AddContent(6, " ");
		builder.OpenElement(7, "span");
		builder.AddAttribute(8, "class", "pos-muted");
		builder.AddContent(9, Card.Name);
		builder.CloseElement();
		builder.CloseElement();
		builder.AddMarkupContent(10, "\n\t\t");

		builder.OpenElement(11, "div");
		builder.AddAttribute(12, "class", "pos-editor-actions");

		builder.OpenElement(13, "span");
		builder.AddAttribute(14, "class", "ord-more");
		builder.OpenElement(15, "button");
		builder.AddAttribute(16, "class", "pos-secondary ord-more-button product-more");
		builder.AddAttribute(17, "title", T["Flere handlinger"]);
		// The More button only flips the menu flag. The menu's own items and its backdrop close it
		// again.
		builder.AddAttribute(18, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _moreOpen = !_moreOpen));
		builder.OpenComponent<Icon>(19);
		builder.AddComponentParameter(20, "Name", "more");
		builder.CloseComponent();
		builder.AddContent(21, T["Mere"]);
		builder.CloseElement();

		if (_moreOpen)
		{
			// The backdrop catches a click outside the menu and closes it. The nav below also
			// closes on any click inside it, so a chosen item acts and the menu disappears in the
			// same click.
			builder.OpenElement(22, "div");
			builder.AddAttribute(23, "class", "pos-menu-backdrop pos-more-backdrop");
			builder.AddAttribute(24, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _moreOpen = false));
			builder.CloseElement();
			builder.AddMarkupContent(25, "\n\t\t\t\t\t");

			builder.OpenElement(26, "nav");
			builder.AddAttribute(27, "class", "pos-more-menu ord-more-menu");
			builder.AddAttribute(28, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _moreOpen = false));

			builder.OpenElement(29, "button");
			builder.AddAttribute(30, "class", "product-settings-open");
			// Disabled until the product has loaded, since the settings dialog needs the edit
			// model.
			builder.AddAttribute(31, "disabled", _edit is null);
			builder.AddAttribute(32, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _settings = true));
			builder.AddContent(33, T["Produktindstillinger"]);
			builder.CloseElement();
			builder.AddMarkupContent(34, "\n\t\t\t\t\t\t");

			builder.OpenElement(35, "button");
			builder.AddAttribute(36, "class", "product-edit-audit-log");
			// The change log is available only while online, and the tooltip explains why the
			// button is disabled otherwise.
			builder.AddAttribute(37, "disabled", !Access.IsOnline);
			builder.AddAttribute(38, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _auditLog = true));
			builder.AddAttribute(39, "title", Access.IsOnline ? null : T["Kræver forbindelse"]);
			builder.AddContent(40, T["Ændringslog"]);
			builder.CloseElement();

			builder.CloseElement();
		}

		builder.CloseElement();
		builder.AddMarkupContent(41, "\n\t\t\t");

		builder.OpenElement(42, "button");
		builder.AddAttribute(43, "class", "pos-secondary product-edit-cancel");
		builder.AddAttribute(44, "data-hotkey", "Escape");
		builder.AddAttribute(45, "data-discard-scope", ".pos-product-editor");
		// Disabled during a server call so that the dialog cannot close in the middle of a save.
		// OnClose is forwarded as it is, with no unsaved-change check here.
		builder.AddAttribute(46, "disabled", _busy);
		builder.AddAttribute(47, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClose));
		builder.AddContent(48, T["Annullér"]);
		builder.CloseElement();
		builder.AddMarkupContent(49, "\n\t\t\t");

		builder.OpenElement(50, "button");
		builder.AddAttribute(51, "class", "pos-primary product-edit-save");
		builder.AddAttribute(52, "data-hotkey", "Alt+C F4 Alt+G");
		// Save needs a loaded model and no call in flight. While busy, the label switches to the
		// saving text.
		builder.AddAttribute(53, "disabled", _busy || _edit is null);
		builder.AddAttribute(54, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, SaveAsync));
		builder.AddContent(55, _busy ? T["Gemmer …"] : T["Gem"]);
		builder.CloseElement();

		builder.CloseElement();
		builder.CloseElement();
	}

	/// <summary>
	/// Only called with a non-null model. Because _loaded is set before _edit, _loaded can be
	/// dereferenced below.
	/// </summary>
	private void RenderFields(RenderTreeBuilder builder, EditModel edit)
	{
		builder.OpenElement(65, "div");
		builder.AddAttribute(66, "class", "pos-card-section pos-edit-head");

		builder.OpenElement(67, "label");
		builder.AddAttribute(68, "class", "pos-label");
		builder.AddContent(69, T["Nummer"]);
		builder.OpenElement(70, "input");
		builder.AddAttribute(71, "data-scan", "field");
		builder.AddAttribute(72, "class", "pos-field");
		builder.AddAttribute(73, "autocomplete", "off");
		builder.AddAttribute(74, "value", BindConverter.FormatValue(edit.Identifier));
		// A cleared number becomes an empty string, matching the non-nullable Identifier. The EAN
		// and description binders below keep null instead.
		builder.AddAttribute(75, "onchange", EventCallback.Factory.CreateBinder(this, (string? value) => edit.Identifier = value ?? "", edit.Identifier));
		builder.SetUpdatesAttributeName("value");
		builder.CloseElement();
		builder.CloseElement();
		builder.AddMarkupContent(76, "\n\t\t\t");

		builder.OpenElement(77, "label");
		builder.AddAttribute(78, "class", "pos-label");
		builder.AddContent(79, T["EAN"]);
		builder.OpenElement(80, "input");
		builder.AddAttribute(81, "class", "pos-field");
		builder.AddAttribute(82, "inputmode", "numeric");
		builder.AddAttribute(83, "autocomplete", "off");
		builder.AddAttribute(84, "data-scan", "field");
		builder.AddAttribute(85, "value", BindConverter.FormatValue(edit.Gtin));
		builder.AddAttribute(86, "onchange", EventCallback.Factory.CreateBinder(this, (string? value) => edit.Gtin = value, edit.Gtin));
		builder.SetUpdatesAttributeName("value");
		builder.CloseElement();
		builder.CloseElement();
		builder.AddMarkupContent(87, "\n\t\t\t");

		builder.OpenElement(88, "label");
		builder.AddAttribute(89, "class", "pos-label");
		builder.AddContent(90, T["Produktkategori"]);
		builder.AddMarkupContent(91, "\n\t\t\t\t");
		builder.OpenElement(92, "select");
		builder.AddAttribute(93, "class", "pos-field");
		builder.AddAttribute(94, "value", BindConverter.FormatValue(edit.CategoryId));
		// The binder converts the selected option's text back to an int category id before storing
		// it in the model.
		builder.AddAttribute(95, "onchange", EventCallback.Factory.CreateBinder(this, (int value) => edit.CategoryId = value, edit.CategoryId));
		builder.SetUpdatesAttributeName("value");

		foreach ((int id, string name) in _categories)
		{
			builder.OpenElement(96, "option");
			builder.AddAttribute(97, "value", (object)id);
			builder.AddContent(98, name);
			builder.CloseElement();
		}

		builder.CloseElement();
		builder.CloseElement();
		builder.AddMarkupContent(99, "\n\t\t\t");

		builder.OpenElement(100, "label");
		builder.AddAttribute(101, "class", "pos-label pos-edit-wide");
		builder.AddContent(102, T["Navn"]);
		builder.OpenElement(103, "input");
		builder.AddAttribute(104, "data-scan", "field");
		builder.AddAttribute(105, "class", "pos-field");
		builder.AddAttribute(106, "autocomplete", "off");
		builder.AddAttribute(107, "value", BindConverter.FormatValue(edit.Name));
		builder.AddAttribute(108, "onchange", EventCallback.Factory.CreateBinder(this, (string? value) => edit.Name = value ?? "", edit.Name));
		builder.SetUpdatesAttributeName("value");
		builder.CloseElement();
		builder.CloseElement();
		builder.AddMarkupContent(109, "\n\t\t\t");

		builder.OpenElement(110, "label");
		builder.AddAttribute(111, "class", "pos-label");
		builder.AddContent(112, T["Producent"]);
		builder.OpenElement(113, "input");
		builder.AddAttribute(114, "class", "pos-field");
		// Producer and location are display only. They are taken from the loaded record and are
		// not part of the edit model.
		builder.AddAttribute(115, "value", _loaded!.Manufacturer ?? "–");
		builder.AddAttribute(116, "disabled");
		builder.CloseElement();
		builder.CloseElement();
		builder.AddMarkupContent(117, "\n\t\t\t");

		builder.OpenElement(118, "label");
		builder.AddAttribute(119, "class", "pos-label pos-edit-full");
		builder.AddContent(120, T["Beskrivelse"]);
		builder.OpenElement(121, "textarea");
		builder.AddAttribute(122, "data-scan", "field");
		builder.AddAttribute(123, "class", "pos-field");
		builder.AddAttribute(124, "rows", "2");
		builder.AddAttribute(125, "value", BindConverter.FormatValue(edit.Description));
		builder.AddAttribute(126, "onchange", EventCallback.Factory.CreateBinder(this, (string? value) => edit.Description = value, edit.Description));
		builder.SetUpdatesAttributeName("value");
		builder.CloseElement();
		builder.CloseElement();

		// The improve button shows only with the AI permission. It is enabled only online, while
		// idle, and when there is description text to improve.
		if (Access.Permissions.Ai)
		{
			builder.OpenElement(127, "div");
			builder.AddAttribute(128, "class", "pos-edit-full product-improve");
			builder.OpenElement(129, "button");
			builder.AddAttribute(130, "type", "button");
			builder.AddAttribute(131, "class", "pos-link product-improve-text");
			builder.AddAttribute(132, "disabled", _busy || _improving || !Access.IsOnline || string.IsNullOrWhiteSpace(edit.Description));
			builder.AddAttribute(133, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ImproveDescriptionAsync(edit)));
			builder.AddAttribute(134, "title", Access.IsOnline ? null : T["Kræver forbindelse"]);
			builder.AddContent(135, _improving ? T["Forbedrer …"] : T["Forbedr tekst"]);
			builder.CloseElement();

			// The undo button appears once an improvement has succeeded and disappears again after
			// an undo.
			if (_beforeImprove is not null)
			{
				builder.OpenElement(136, "button");
				builder.AddAttribute(137, "type", "button");
				builder.AddAttribute(138, "class", "pos-link product-improve-undo");
				builder.AddAttribute(139, "title", T["Fortryd forbedringen"]);
				builder.AddAttribute(140, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => UndoImprove(edit)));
				builder.AddContent(141, T["Fortryd"]);
				builder.CloseElement();
			}

			builder.CloseElement();
		}

		builder.OpenElement(142, "label");
		builder.AddAttribute(143, "class", "pos-label");
		builder.AddContent(144, T["Kostpris"]);
		builder.OpenComponent<AmountInput>(145);
		builder.AddComponentParameter(146, "Value", edit.CostPrice);
		builder.AddComponentParameter(147, "ValueChanged", EventCallback.Factory.Create<decimal?>(this, (decimal? value) => edit.CostPrice = value));
		builder.CloseComponent();
		builder.CloseElement();

		// The current sale price is the first current, non-interval row of the card. With no such
		// row, neither the sale price field nor its margin is shown.
		PriceRow? current = Card.Prices.FirstOrDefault(it => it.IsCurrent && !it.IsInterval);

		if (current is not null)
		{
			builder.OpenElement(148, "label");
			builder.AddAttribute(149, "class", "pos-label");
			builder.AddContent(150, T.Format("Salgspris ({0})", current.TypeName));

			// Read-only prices are not in edit.Prices, so they show as formatted text from the
			// card and cannot be changed here.
			if (current.IsReadOnly)
			{
				builder.OpenElement(151, "input");
				builder.AddAttribute(152, "class", "pos-field");
				builder.AddAttribute(153, "value", current.Amount?.ToString("N2", Danish));
				builder.AddAttribute(154, "disabled");
				builder.AddAttribute(155, "title", T["Sat et andet sted (fx på kæden) eller låst"]);
				builder.CloseElement();
			}
			else
			{
				builder.OpenComponent<AmountInput>(156);
				builder.AddComponentParameter(157, "Value", edit.Prices.GetValueOrDefault(current.TypeId));
				// Writes into the same dictionary entry as the Prices tab, so an edit made in
				// either place shows in both.
				builder.AddComponentParameter(158, "ValueChanged", EventCallback.Factory.Create<decimal?>(this, (decimal? value) => edit.Prices[current.TypeId] = value));
				builder.CloseComponent();
			}

			builder.CloseElement();

			// Falls back to the card amount when the model has no entry for the price type, as
			// happens for a read-only current price. Margin returns null without a cost or a
			// positive price, which hides this block.
			if (Margin(edit.Prices.GetValueOrDefault(current.TypeId) ?? current.Amount, edit.CostPrice) is { } margin)
			{
				builder.OpenElement(159, "div");
				builder.AddAttribute(160, "class", "pos-label");
				builder.AddContent(161, T["Dækningsbidrag"]);
				builder.OpenElement(162, "div");
				builder.AddAttribute(163, "class", "pos-edit-value");
				// DB is shown with two decimals, and DG with at most one decimal followed by a
				// percent sign.
				builder.AddContent(164, margin.Db.ToString("N2", Danish));
				builder.AddMarkupContent(165, " · ");
				builder.AddContent(166, margin.Dg.ToString("0.#", Danish));
				builder.AddContent(167, " %");
				builder.CloseElement();
				builder.CloseElement();
			}
		}

		builder.OpenElement(168, "label");
		builder.AddAttribute(169, "class", "pos-label");
		builder.AddContent(170, T["Lokation"]);
		builder.OpenElement(171, "input");
		builder.AddAttribute(172, "class", "pos-field");
		// Several locations are joined with commas, and an empty list shows a dash.
		builder.AddAttribute(173, "value", _loaded.Locations.Count > 0 ? string.Join(", ", _loaded.Locations) : "–");
		builder.AddAttribute(174, "disabled");
		builder.CloseElement();
		builder.CloseElement();

		builder.CloseElement();
	}

	private void RenderTabs(RenderTreeBuilder builder, EditModel edit)
	{
		builder.OpenElement(175, "div");
		builder.AddAttribute(176, "class", "pos-edit-tabs");

		// Buttons follow the order of ProductEditor.Tabs filtered by the visible list. Each lambda
		// captures its own tab, because foreach gives every iteration a fresh variable.
		foreach (ProductEditTab tab in ProductEditor.Tabs.Where(it => _visible.Contains(it.SystemName)))
		{
			builder.OpenElement(177, "button");
			builder.AddAttribute(178, "class", "pos-edit-tab " + (_tab == tab.SystemName ? "pos-edit-tab-on" : ""));
			builder.AddAttribute(179, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _tab = tab.SystemName));
			builder.AddContent(180, T[tab.Caption]);
			builder.CloseElement();
		}

		builder.OpenElement(181, "button");
		builder.AddAttribute(182, "class", "pos-edit-tab pos-edit-tab-choose");
		builder.AddAttribute(183, "title", T["Vælg faner"]);
		// The chevron opens the tab chooser overlay, which BuildRenderTree renders while _choosing
		// is set.
		builder.AddAttribute(184, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _choosing = true));
		builder.OpenComponent<Icon>(185);
		builder.AddComponentParameter(186, "Name", "chevron-down");
		builder.CloseComponent();
		builder.CloseElement();

		builder.CloseElement();

		builder.OpenElement(187, "div");
		builder.AddAttribute(188, "class", "pos-card-section pos-edit-tab-body");
		RenderTabBody(builder, edit);
		builder.CloseElement();
	}

	/// <summary>
	/// Maps each tab's system name to a fixed child. Most children get only the product id and load
	/// their own data.
	/// </summary>
	private void RenderTabBody(RenderTreeBuilder builder, EditModel edit)
	{
		switch (_tab)
		{
			case "StockSummary":
				RenderStock(builder);
				break;

			case "Prices":
				RenderPrices(builder, edit);
				break;

			case "ProductBarCodes":
				RenderBarcodes(builder);
				break;

			case "Suppliers":
				RenderSuppliers(builder, edit);
				break;

			case "Attributes":
				// The hint shows when the list is empty, and the attribute component is rendered
				// in either case. It is bound to the model's list, so its edits are kept for Save.
				if (edit.Attributes.Count == 0)
				{
					builder.OpenElement(332, "p");
					builder.AddAttribute(333, "class", "pos-muted");
					builder.AddContent(334, T["Ingen felter i Sapera."]);
					builder.CloseElement();
				}

				builder.OpenComponent<AttributeFields>(335);
				builder.AddComponentParameter(336, "Fields", (IReadOnlyList<AttributeEdit>)edit.Attributes);
				builder.CloseComponent();
				break;

			case "ProductImages":
				builder.OpenComponent<ProductPicturesTab>(337);
				builder.AddComponentParameter(338, "ProductId", Card.Id);
				// Passes the parent's callback on, so picture changes reach the page in the same
				// way as barcode changes.
				builder.AddComponentParameter(339, "OnChanged", EventCallback.Factory.Create(this, OnCardChanged));
				builder.CloseComponent();
				break;

			case "StockReservations":
				RenderProductTab<ProductReservationsTab>(builder);
				break;

			case "StockTransactions":
				RenderProductTab<ProductStockHistoryTab>(builder);
				break;

			case "InventoryClaims":
				RenderProductTab<ProductClaimsTab>(builder);
				break;

			case "CostPriceAdjustments":
				RenderProductTab<ProductCostAdjustmentsTab>(builder);
				break;

			case "ReferencedProducts":
				RenderProductTab<ProductReferencesTab>(builder);
				break;

			case "MergeOperations":
				RenderProductTab<ProductMergesTab>(builder);
				break;

			case "ProductAttachments":
				RenderProductTab<ProductAttachmentsTab>(builder, asTable: true);
				break;

			case "FifoAvailability":
				RenderProductTab<ProductFifoTab>(builder);
				break;

			case "Translations":
				RenderProductTab<ProductTranslationsTab>(builder);
				break;

			case "ComposedProducts":
				RenderProductTab<ComposedProductsTab>(builder);
				break;

			case "SupplementSets":
				RenderProductTab<ProductSupplementSetsTab>(builder);
				break;

			case "RelatedProducts":
				RenderProductTab<RelatedProductsTab>(builder, asTable: true);
				break;

			case "ProductInstances":
				RenderProductTab<ProductInstancesTab>(builder);
				break;

			case "SalesOrders":
				builder.OpenElement(368, "div");
				builder.AddAttribute(369, "class", "product-tab-table product-orders-table");
				builder.OpenComponent<SalesOrderList>(370);
				builder.AddComponentParameter(371, "ProductId", (int?)Card.Id);
				builder.AddComponentParameter(372, "RowClass", new Func<SalesOrderListItem, string>(_ => "pos-order-row"));
				// A row click hands the order id to the page through OnOpenOrder. The editor does
				// not close itself.
				builder.AddComponentParameter(373, "OnRowClick", EventCallback.Factory.Create<SalesOrderListItem>(this, it => OnOpenOrder.InvokeAsync(it.Id)));
				builder.CloseComponent();
				builder.CloseElement();
				break;

			case "Invoices":
				builder.OpenElement(374, "div");
				builder.AddAttribute(375, "class", "product-tab-table product-invoices-table");
				builder.OpenComponent<InvoiceGrid>(376);
				builder.AddComponentParameter(377, "ProductId", (int?)Card.Id);
				builder.AddComponentParameter(378, "RowClass", new Func<InvoiceListItem, string>(_ => "pos-invoice-row"));
				builder.AddComponentParameter(379, "OnRowClick", EventCallback.Factory.Create<InvoiceListItem>(this, it => OnOpenInvoice.InvokeAsync(it.Id)));
				builder.CloseComponent();
				builder.CloseElement();
				break;

			case "Sales":
				builder.OpenElement(380, "div");
				builder.AddAttribute(381, "class", "product-tab-table product-sales-table");
				builder.OpenComponent<SaleGrid>(382);
				builder.AddComponentParameter(383, "ProductId", (int?)Card.Id);
				builder.CloseComponent();
				builder.CloseElement();
				break;

			case "SalesOrderQuotes":
				builder.OpenElement(384, "div");
				builder.AddAttribute(385, "class", "product-tab-table product-quotes-table");
				builder.OpenComponent<QuoteGrid>(386);
				builder.AddComponentParameter(387, "ProductId", (int?)Card.Id);
				builder.CloseComponent();
				builder.CloseElement();
				break;

			case "Discounts":
			case "Dispatches":
			case "PurchaseDeliveries":
				builder.OpenComponent<ProductRelatedListTab>(388);
				builder.AddComponentParameter(389, "Kind", _tab);
				builder.AddComponentParameter(390, "ProductId", (int?)Card.Id);
				builder.AddComponentParameter(391, "CategoryId", _loaded?.CategoryId);
				// Keyed by the tab name, so switching between these three tabs replaces the
				// component instead of reusing it with a new Kind.
				builder.SetKey(_tab);
				builder.CloseComponent();
				break;

			case "PurchaseOrders":
				builder.OpenComponent<ProductDocumentsTab>(392);
				builder.AddComponentParameter(393, "ProductId", Card.Id);
				builder.AddComponentParameter(394, "Kind", ProductDocumentKind.PurchaseOrders);
				builder.CloseComponent();
				break;

			case "PurchaseInvoices":
				builder.OpenComponent<ProductDocumentsTab>(395);
				builder.AddComponentParameter(396, "ProductId", Card.Id);
				builder.AddComponentParameter(397, "Kind", ProductDocumentKind.PurchaseInvoices);
				builder.CloseComponent();
				break;

			case "ProductVariants":
				builder.OpenComponent<ProductVariantsTab>(398);
				builder.AddComponentParameter(399, "ProductId", Card.Id);
				// Rows are grouped by variant id and the first row's stock is taken, so a repeated
				// id cannot make ToDictionary throw.
				builder.AddComponentParameter(400, "Stock", (IReadOnlyDictionary<int, decimal?>)Variants
					.GroupBy(it => it.VariantId)
					.ToDictionary(it => it.Key, it => it.First().Stock));
				builder.CloseComponent();
				break;
		}
	}

	/// <summary>
	/// A tab that only needs the product's id.
	/// </summary>
	private void RenderProductTab<TTab>(RenderTreeBuilder builder, bool asTable = false) where TTab : IComponent
	{
		builder.OpenComponent<TTab>(0);
		builder.AddComponentParameter(1, "ProductId", Card.Id);

		// Only some tab components accept AsTable, so the parameter is added only when asked for.
		// Blazor rejects a parameter that a component does not declare.
		if (asTable)
		{
			builder.AddComponentParameter(2, "AsTable", true);
		}

		builder.CloseComponent();
	}

	private void RenderStock(RenderTreeBuilder builder)
	{
		// Online, a stock summary component shows the stock. Offline, the card's own stock rows
		// are listed instead.
		if (Access.IsOnline)
		{
			builder.OpenComponent<ProductStockSummaryTab>(189);
			builder.AddComponentParameter(190, "ProductId", Card.Id);
			// Builds store names by organizational unit id from the card's stock, taking the first
			// row per id so that repeated ids cannot break the dictionary.
			builder.AddComponentParameter(191, "Stores", (IReadOnlyDictionary<int, string>)Card.Stock
				.GroupBy(it => it.OrganizationalUnitId)
				.ToDictionary(it => it.Key, it => it.First().Store));
			builder.CloseComponent();
			return;
		}

		builder.OpenElement(192, "div");
		builder.AddAttribute(193, "class", "pos-card-grid");

		foreach (StockRow stock in Card.Stock)
		{
			builder.OpenElement(194, "span");
			builder.AddContent(195, stock.Store);
			builder.CloseElement();
			builder.OpenElement(196, "strong");
			// Available stock is shown with up to two decimals, so 2.5 shows as 2,5 and 3 shows as
			// 3.
			builder.AddContent(197, stock.Available.ToString("0.##", Danish));
			builder.CloseElement();
		}

		builder.CloseElement();
	}

	/// <summary>
	/// Lists every non-interval price of the card. Read-only prices show as text and the others as
	/// inputs bound to edit.Prices, each with its margin against the model's cost price.
	/// </summary>
	private void RenderPrices(RenderTreeBuilder builder, EditModel edit)
	{
		builder.OpenElement(198, "div");
		builder.AddAttribute(199, "class", "pos-card-grid");

		foreach (PriceRow price in Card.Prices.Where(it => !it.IsInterval))
		{
			// The margin uses the card amount for a read-only price and the edited value
			// otherwise, so it follows the model, not the price as read.
			decimal? amount = price.IsReadOnly ? price.Amount : edit.Prices.GetValueOrDefault(price.TypeId);

			builder.OpenElement(200, "span");
			builder.AddContent(201, price.TypeName);
			builder.AddContent(202, price.IsCurrent ? T[" (gældende)"] : "");
			builder.CloseElement();
			builder.AddMarkupContent(203, "\n\t\t\t\t\t\t\t");

			builder.OpenElement(204, "div");
			builder.AddAttribute(205, "class", "product-price-value");

			if (price.IsReadOnly)
			{
				builder.OpenElement(206, "strong");
				builder.AddAttribute(207, "title", T["Sat et andet sted (fx på kæden) eller låst"]);
				builder.AddContent(208, price.Amount?.ToString("N2", Danish) ?? "–");
				builder.CloseElement();
			}
			else
			{
				builder.OpenComponent<AmountInput>(209);
				builder.AddComponentParameter(210, "Value", edit.Prices.GetValueOrDefault(price.TypeId));
				builder.AddComponentParameter(211, "ValueChanged", EventCallback.Factory.Create<decimal?>(this, (decimal? value) => edit.Prices[price.TypeId] = value));
				builder.CloseComponent();
			}

			if (Margin(amount, edit.CostPrice) is { } margin)
			{
				builder.OpenElement(212, "span");
				// A negative DB marks the row as a loss. For a price of 100 including VAT and a
				// cost of 90: 80 excluding VAT, so DB is -10.
				builder.AddAttribute(213, "class", "product-price-margin " + (margin.Db < 0 ? "product-price-loss" : ""));
				builder.AddAttribute(214, "title", T["Dækningsbidrag (DB) og dækningsgrad (DG) ekskl. moms"]);
				builder.AddContent(215, T.Format("DB {0} · DG {1} %", margin.Db.ToString("N2", Danish), margin.Dg.ToString("0.#", Danish)));
				builder.CloseElement();
			}

			builder.CloseElement();
		}

		builder.CloseElement();
	}

	/// <summary>
	/// Adding and removing barcodes go to the server at once, not with Save.
	/// </summary>
	private void RenderBarcodes(RenderTreeBuilder builder)
	{
		foreach (BarcodeRow barcode in Card.Barcodes)
		{
			builder.OpenElement(216, "div");
			builder.AddAttribute(217, "class", "pos-draft-line");
			builder.OpenElement(218, "div");
			builder.OpenElement(219, "strong");
			builder.AddContent(220, barcode.Code);
			builder.CloseElement();
			builder.AddContent(221, " ");
			builder.OpenElement(222, "span");
			builder.AddAttribute(223, "class", "pos-muted");
			builder.AddContent(224, barcode.Kind);
			builder.CloseElement();
			builder.CloseElement();
			builder.AddMarkupContent(225, "\n\t\t\t\t\t\t\t<span></span>");

			// Only these two kinds get a remove button. Other kinds get an empty span, so every
			// row keeps the same number of grid cells.
			if (barcode.Kind is "Egen" or "EAN")
			{
				builder.OpenElement(226, "button");
				builder.AddAttribute(227, "class", "pos-link");
				builder.AddAttribute(228, "disabled", _busy);
				builder.AddAttribute(229, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => RemoveBarcodeAsync(barcode)));
				builder.AddContent(230, T["Fjern"]);
				builder.CloseElement();
			}
			else
			{
				builder.AddMarkupContent(231, "<span></span>");
			}

			builder.CloseElement();
		}

		builder.OpenElement(232, "form");
		builder.AddAttribute(233, "class", "pos-settings-row");
		// Submitting the form, by Enter in the field or by the submit button, adds the typed code.
		builder.AddAttribute(234, "onsubmit", EventCallback.Factory.Create<EventArgs>(this, AddBarcodeAsync));
		builder.OpenElement(235, "span");
		builder.AddContent(236, T["Ny stregkode"]);
		builder.CloseElement();
		builder.AddMarkupContent(237, "\n\t\t\t\t\t\t");

		builder.OpenElement(238, "input");
		builder.AddAttribute(239, "class", "pos-field");
		builder.AddAttribute(240, "placeholder", T["Scan eller skriv"]);
		builder.AddAttribute(241, "autocomplete", "off");
		builder.AddAttribute(242, "data-scan", "field");
		builder.AddAttribute(243, "value", BindConverter.FormatValue(_newBarcode));
		// Bound on input rather than change, so the disabled state of the add button is
		// re-evaluated while typing.
		builder.AddAttribute(244, "oninput", EventCallback.Factory.CreateBinder(this, (string? value) => _newBarcode = value ?? "", _newBarcode));
		builder.SetUpdatesAttributeName("value");
		builder.CloseElement();
		builder.AddMarkupContent(245, "\n\t\t\t\t\t\t");

		builder.OpenElement(246, "button");
		builder.AddAttribute(247, "type", "submit");
		builder.AddAttribute(248, "class", "pos-secondary");
		builder.AddAttribute(249, "disabled", _busy || string.IsNullOrWhiteSpace(_newBarcode));
		builder.AddContent(250, T["Tilføj"]);
		builder.CloseElement();
		builder.CloseElement();
	}

	private void RenderSuppliers(RenderTreeBuilder builder, EditModel edit)
	{
		// With no suppliers, only the hint shows, but the add controls below still render so that
		// a first supplier can be added.
		if (edit.Suppliers.Count == 0)
		{
			builder.OpenElement(251, "p");
			builder.AddAttribute(252, "class", "pos-muted");
			builder.AddContent(253, T["Produktet har ingen leverandører."]);
			builder.CloseElement();
		}
		else
		{
			builder.OpenElement(254, "div");
			builder.AddAttribute(255, "class", "pos-edit-table pos-edit-suppliers");

			builder.OpenElement(256, "span");
			builder.AddAttribute(257, "class", "pos-muted");
			builder.AddContent(258, T["Leverandør"]);
			builder.CloseElement();
			builder.OpenElement(259, "span");
			builder.AddAttribute(260, "class", "pos-muted");
			builder.AddContent(261, T["Leverandørens produktnummer"]);
			builder.CloseElement();
			builder.OpenElement(262, "span");
			builder.AddAttribute(263, "class", "pos-muted");
			builder.AddContent(264, T["Kostpris"]);
			builder.CloseElement();
			builder.OpenElement(265, "span");
			builder.AddAttribute(266, "class", "pos-muted");
			builder.AddContent(267, T["Hoved"]);
			builder.CloseElement();
			builder.AddMarkupContent(268, "<span></span>");

			foreach (SupplierEdit supplier in edit.Suppliers)
			{
				builder.OpenElement(269, "strong");
				builder.AddAttribute(270, "class", "product-supplier-name");
				builder.AddContent(271, supplier.Supplier);
				builder.CloseElement();
				builder.AddMarkupContent(272, "\n\t\t\t\t\t\t\t\t");

				builder.OpenElement(273, "input");
				builder.AddAttribute(274, "data-scan", "field");
				builder.AddAttribute(275, "class", "pos-field");
				builder.AddAttribute(276, "value", supplier.Identifier);
				// Stores the typed text as the supplier's product number. It reaches the server
				// only through Save.
				builder.AddAttribute(277, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, (ChangeEventArgs e) => supplier.Identifier = e.Value?.ToString()));
				builder.AddAttribute(278, "autocomplete", "off");
				builder.CloseElement();
				builder.AddMarkupContent(279, "\n\t\t\t\t\t\t\t\t");

				builder.OpenComponent<AmountInput>(280);
				builder.AddComponentParameter(281, "Value", supplier.CostPrice);
				builder.AddComponentParameter(282, "ValueChanged", EventCallback.Factory.Create<decimal?>(this, (decimal? value) => supplier.CostPrice = value));
				builder.CloseComponent();
				builder.AddMarkupContent(283, "\n\t\t\t\t\t\t\t\t");

				builder.OpenElement(284, "input");
				builder.AddAttribute(285, "type", "radio");
				builder.AddAttribute(286, "name", "main-supplier");
				builder.AddAttribute(287, "checked", supplier.IsMain);
				// Sets IsMain on the clicked supplier and clears it on all the others, so at most
				// one supplier is main.
				builder.AddAttribute(288, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, () => edit.Suppliers.ForEach(it => it.IsMain = it == supplier)));
				builder.CloseElement();
				builder.AddMarkupContent(289, "\n\t\t\t\t\t\t\t\t");

				builder.OpenElement(290, "button");
				builder.AddAttribute(291, "class", "pos-link product-supplier-remove");
				builder.AddAttribute(292, "title", T["Fjern"]);
				// Removal only changes the model; RemoveSupplier also moves the main flag if
				// needed.
				builder.AddAttribute(293, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => RemoveSupplier(edit, supplier)));
				builder.OpenComponent<Icon>(294);
				builder.AddComponentParameter(295, "Name", "x");
				builder.CloseComponent();
				builder.CloseElement();
			}

			builder.CloseElement();
		}

		builder.OpenElement(296, "div");
		builder.AddAttribute(297, "class", "pos-line-edit product-supplier-add");

		// The supplier list is loaded only when asked for. Until then a button offers to load it,
		// and once loaded the select stays for the rest of the editor's life.
		if (_supplierChoices is null)
		{
			builder.OpenElement(298, "button");
			builder.AddAttribute(299, "class", "pos-secondary");
			builder.AddAttribute(300, "disabled", !Access.IsOnline);
			builder.AddAttribute(301, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, LoadSupplierChoicesAsync));
			builder.AddAttribute(302, "title", Access.IsOnline ? null : T["Kræver forbindelse"]);
			builder.OpenComponent<Icon>(303);
			builder.AddComponentParameter(304, "Name", "plus");
			builder.CloseComponent();
			builder.AddContent(305, T["Tilføj leverandør"]);
			builder.CloseElement();
		}
		else
		{
			builder.OpenElement(306, "select");
			builder.AddAttribute(307, "class", "pos-field product-supplier-choice");
			builder.AddAttribute(308, "value", BindConverter.FormatValue(_newSupplierId));
			builder.AddAttribute(309, "onchange", EventCallback.Factory.CreateBinder(this, (int value) => _newSupplierId = value, _newSupplierId));
			builder.SetUpdatesAttributeName("value");
			builder.OpenElement(310, "option");
			builder.AddAttribute(311, "value", "0");
			builder.AddContent(312, T["Vælg leverandør"]);
			builder.CloseElement();

			// Suppliers already on the product are left out, so the same supplier cannot be chosen
			// twice from this list.
			foreach (CustomerListItem choice in _supplierChoices.Where(it => edit.Suppliers.All(added => added.Row.SupplierActorId != it.Id)))
			{
				builder.OpenElement(313, "option");
				builder.AddAttribute(314, "value", (object)choice.Id);
				builder.AddContent(315, choice.Name);
				builder.AddContent(316, choice.Number is not null ? " (" + choice.Number + ")" : "");
				builder.CloseElement();
			}

			builder.CloseElement();
			builder.AddMarkupContent(317, "\n\t\t\t\t\t\t\t");

			builder.OpenElement(318, "button");
			builder.AddAttribute(319, "class", "pos-primary product-supplier-confirm");
			// Option 0 is the placeholder, so the confirm button stays disabled until a real
			// supplier is selected.
			builder.AddAttribute(320, "disabled", _newSupplierId == 0);
			builder.AddAttribute(321, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddSupplier(edit)));
			builder.AddContent(322, T["Tilføj"]);
			builder.CloseElement();
		}

		builder.OpenElement(323, "button");
		builder.AddAttribute(324, "class", "pos-secondary product-supplier-search");
		builder.AddAttribute(325, "disabled", !Access.IsOnline);
		// Opens the full supplier search, which is available only online. Its pick is handled by
		// PickSupplier.
		builder.AddAttribute(326, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _pickingSupplier = true));
		builder.AddAttribute(327, "title", Access.IsOnline ? null : T["Kræver forbindelse"]);
		builder.AddContent(328, T["Fuld søgning"]);
		builder.CloseElement();

		if (_pickingSupplier)
		{
			builder.OpenComponent<SupplierPicker>(329);
			builder.AddComponentParameter(330, "OnPick", EventCallback.Factory.Create<CustomerListItem>(this, it => PickSupplier(edit, it)));
			builder.AddComponentParameter(331, "OnClose", EventCallback.Factory.Create(this, () => _pickingSupplier = false));
			builder.CloseComponent();
		}

		builder.CloseElement();
	}

	/// <summary>
	/// All inputs bind directly to the model. Nothing is sent until Save, and OK only closes the
	/// dialog; unlike the tab chooser, a click on the backdrop does not close it.
	/// </summary>
	private void RenderSettings(RenderTreeBuilder builder, EditModel settingsEdit)
	{
		builder.OpenElement(405, "div");
		builder.AddAttribute(406, "class", "pos-overlay");
		builder.OpenElement(407, "div");
		builder.AddAttribute(408, "class", "pos-dialog pos-product-settings");
		builder.AddEventStopPropagationAttribute(409, "onclick", true);

		builder.OpenElement(410, "h2");
		builder.OpenComponent<Icon>(411);
		builder.AddComponentParameter(412, "Name", "settings");
		builder.AddComponentParameter(413, "Size", 22);
		builder.CloseComponent();
		builder.AddContent(414, " ");
		builder.AddContent(415, T["Produktindstillinger"]);
		builder.CloseElement();
		builder.AddMarkupContent(416, "\n\t\t\t");

		builder.OpenElement(417, "div");
		builder.AddAttribute(418, "class", "pos-edit-settings");

		// Each checkbox gets its own region because RenderCheck reuses sequence numbers 0 to 7 on
		// every call. The region keeps those numbers apart for diffing.
		builder.OpenRegion(419);
		RenderCheck(builder, settingsEdit.PhasedOut, value => settingsEdit.PhasedOut = value, T["Udgået"]);
		builder.CloseRegion();
		builder.AddMarkupContent(427, "\n\t\t\t\t");
		builder.OpenRegion(428);
		RenderCheck(builder, settingsEdit.IsVisibleInCashRegister, value => settingsEdit.IsVisibleInCashRegister = value, T["Vises på kassen"]);
		builder.CloseRegion();
		builder.AddMarkupContent(436, "\n\t\t\t\t");
		builder.OpenRegion(437);
		RenderCheck(builder, settingsEdit.IsUserDefinedPriceAllowed, value => settingsEdit.IsUserDefinedPriceAllowed = value, T["Egen pris tilladt"]);
		builder.CloseRegion();
		builder.AddMarkupContent(445, "\n\t\t\t\t");
		builder.OpenRegion(446);
		RenderCheck(builder, settingsEdit.IsFractionalQuantityAllowed, value => settingsEdit.IsFractionalQuantityAllowed = value, T["Brøkdele tilladt (fx meter, kg)"]);
		builder.CloseRegion();
		builder.AddMarkupContent(454, "\n\t\t\t\t");
		builder.OpenRegion(455);
		RenderCheck(builder, settingsEdit.IncludedInSearch, value => settingsEdit.IncludedInSearch = value, T["Med i søgning"]);
		builder.CloseRegion();
		builder.AddMarkupContent(463, "\n\t\t\t\t");
		builder.OpenRegion(464);
		RenderCheck(builder, settingsEdit.UsePurchaseQuantitySettings, value => settingsEdit.UsePurchaseQuantitySettings = value, T["Brug indkøbsantal (min./maks.)"]);
		builder.CloseRegion();

		// The min and max inputs appear only while purchase quantity settings are on.
		if (settingsEdit.UsePurchaseQuantitySettings)
		{
			builder.OpenElement(472, "div");
			builder.AddAttribute(473, "class", "pos-edit-minmax");

			builder.OpenElement(474, "label");
			builder.AddAttribute(475, "class", "pos-label");
			// The label names the store of the editor's stock unit, falling back to a generic word
			// when the catalog has no name for it.
			builder.AddContent(476, T.Format("Min. i {0}", Catalog.StoreName(Editor.StockOrganizationalUnitId) ?? T["butikken"]));
			builder.OpenElement(477, "input");
			builder.AddAttribute(478, "class", "pos-field");
			builder.AddAttribute(479, "type", "text");
			builder.AddAttribute(480, "inputmode", "numeric");
			builder.AddAttribute(481, "autocomplete", "off");
			builder.AddAttribute(482, "value", (object?)settingsEdit.MinQuantity);
			// Typed text is evaluated by NumberExpression.EvaluateWhole before it is stored. The
			// input shows the stored number, or nothing for null.
			builder.AddAttribute(483, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, (ChangeEventArgs e) => settingsEdit.MinQuantity = NumberExpression.EvaluateWhole(e.Value?.ToString())));
			builder.CloseElement();
			builder.CloseElement();
			builder.AddMarkupContent(484, "\n\t\t\t\t\t\t");

			builder.OpenElement(485, "label");
			builder.AddAttribute(486, "class", "pos-label");
			builder.AddContent(487, T["Maks."]);
			builder.OpenElement(488, "input");
			builder.AddAttribute(489, "class", "pos-field");
			builder.AddAttribute(490, "type", "text");
			builder.AddAttribute(491, "inputmode", "numeric");
			builder.AddAttribute(492, "autocomplete", "off");
			builder.AddAttribute(493, "value", (object?)settingsEdit.MaxQuantity);
			builder.AddAttribute(494, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, (ChangeEventArgs e) => settingsEdit.MaxQuantity = NumberExpression.EvaluateWhole(e.Value?.ToString())));
			builder.CloseElement();
			builder.CloseElement();

			builder.CloseElement();
			builder.AddMarkupContent(495, "\n\t\t\t\t\t");

			builder.OpenElement(496, "p");
			builder.AddAttribute(497, "class", "pos-hint");
			builder.AddContent(498, T.Format("Uden minimum vises produktet som lav beholdning ved {0} stk. eller mindre.", 3m));
			builder.CloseElement();
		}

		builder.CloseElement();
		builder.AddMarkupContent(499, "\n\t\t\t");

		builder.OpenElement(500, "p");
		builder.AddAttribute(501, "class", "pos-hint");
		builder.AddContent(502, T["Gemmes sammen med produktet (Gem)."]);
		builder.CloseElement();
		builder.AddMarkupContent(503, "\n\t\t\t");

		builder.OpenElement(504, "div");
		builder.AddAttribute(505, "class", "pos-actions");
		builder.OpenElement(506, "button");
		builder.AddAttribute(507, "class", "pos-primary");
		builder.AddAttribute(508, "data-hotkey", "Escape");
		builder.AddAttribute(509, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _settings = false));
		builder.AddContent(510, T["OK"]);
		builder.CloseElement();
		builder.CloseElement();

		builder.CloseElement();
		builder.CloseElement();
	}

	/// <summary>
	/// One checkbox of the product settings.
	/// </summary>
	private void RenderCheck(RenderTreeBuilder builder, bool value, Action<bool> set, string caption)
	{
		builder.OpenElement(0, "label");
		builder.AddAttribute(1, "class", "pos-check");
		builder.OpenElement(2, "input");
		builder.AddAttribute(3, "type", "checkbox");
		builder.AddAttribute(4, "checked", BindConverter.FormatValue(value));
		// The binder converts the checkbox's checked state back to a bool and passes it to the
		// caller's setter.
		builder.AddAttribute(5, "onchange", EventCallback.Factory.CreateBinder(this, set, value));
		builder.SetUpdatesAttributeName("checked");
		builder.CloseElement();
		builder.AddContent(6, " ");
		builder.AddContent(7, caption);
		builder.CloseElement();
	}

	private void RenderTabChooser(RenderTreeBuilder builder)
	{
		builder.OpenElement(511, "div");
		builder.AddAttribute(512, "class", "pos-overlay");
		// A click on the backdrop closes the chooser. The dialog inside stops propagation, so
		// clicks on its checkboxes do not reach the backdrop.
		builder.AddAttribute(513, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _choosing = false));
		builder.OpenElement(514, "div");
		builder.AddAttribute(515, "class", "pos-dialog grid-columns");
		builder.AddEventStopPropagationAttribute(516, "onclick", true);

		builder.OpenElement(517, "h2");
		builder.AddContent(518, T["Vælg faner"]);
		builder.CloseElement();

		foreach (ProductEditTab tab in ProductEditor.Tabs)
		{
			builder.OpenElement(519, "label");
			builder.AddAttribute(520, "class", "pos-check grid-columns-row");
			builder.OpenElement(521, "input");
			builder.AddAttribute(522, "type", "checkbox");
			builder.AddAttribute(523, "checked", _visible.Contains(tab.SystemName));
			// Each checkbox toggles one tab through ToggleTab, which saves at once. e.Value is the
			// boxed true only when the box is checked.
			builder.AddAttribute(524, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, (ChangeEventArgs e) => ToggleTab(tab.SystemName, e.Value is true)));
			builder.CloseElement();
			builder.AddContent(525, " ");
			builder.AddContent(526, T[tab.Caption]);
			builder.CloseElement();
		}

		// Gets the full tab list and the current choice. A list it reports back goes through
		// ChooseTabs, which replaces the whole visible list.
		builder.OpenComponent<SaperaTabSetups>(527);
		builder.AddComponentParameter(528, "Container", "ProductEditComponent");
		builder.AddComponentParameter(529, "AllTabs", (IReadOnlyList<string>)ProductEditor.Tabs.Select(it => it.SystemName).ToList());
		builder.AddComponentParameter(530, "SaperaTabs", ProductEditor.SaperaTabNames);
		builder.AddComponentParameter(531, "Visible", (IReadOnlyList<string>)_visible);
		builder.AddComponentParameter(532, "OnChosen", EventCallback.Factory.Create<IReadOnlyList<string>>(this, ChooseTabs));
		builder.CloseComponent();
		builder.AddMarkupContent(533, "\n\t\t\t");

		builder.OpenElement(534, "div");
		builder.AddAttribute(535, "class", "pos-actions");
		builder.OpenElement(536, "button");
		builder.AddAttribute(537, "class", "pos-primary");
		builder.AddAttribute(538, "data-hotkey", "Escape");
		builder.AddAttribute(539, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _choosing = false));
		builder.AddContent(540, T["OK"]);
		builder.CloseElement();
		builder.CloseElement();

		builder.CloseElement();
		builder.CloseElement();
	}

	/// <summary>
	/// Narrows the categories to the ones that fit this kind of product - and this
	/// product's own category, which has to be on the list even if another kind of product.
	/// </summary>
	private async Task NarrowCategoriesAsync(ProductEditData loaded)
	{
		try
		{
			IReadOnlyDictionary<int, ProductCategoryPurpose> purposes = await Editor.CategoryPurposesAsync();

			// A category with no known purpose counts as StockAndService. The product's own
			// category is kept even if it does not fit, so the select can still show it.
			_categories = _categories
				.Where(it => it.Id == loaded.CategoryId || ProductEditData.Fits(purposes.GetValueOrDefault(it.Id, ProductCategoryPurpose.StockAndService), loaded.Kind))
				.ToList();
		}
		catch (Exception ex) when (ex is not OutOfMemoryException)
		{
			// On failure the full catalog list stays and the error is only logged, not shown, so
			// editing can go on.
			Errors.Log(ex);
		}
	}

	private void ChooseTabs(IReadOnlyList<string> visible)
	{
		// An empty choice is ignored, so at least one tab stays visible.
		if (visible.Count == 0)
		{
			return;
		}

		_visible = visible.ToList();

		// Saved now, not with the rest of the editor.
		Editor.SaveVisibleTabs(_visible);

		if (!_visible.Contains(_tab))
		{
			// If the open tab was removed, the first tab in the new list opens.
			_tab = _visible[0];
		}
	}

	/// <summary>
	/// Toggling a single tab off leaves one available.
	/// </summary>
	private void ToggleTab(string tab, bool on)
	{
		if (on && !_visible.Contains(tab))
		{
			_visible.Add(tab);
		}
		else if (!on && _visible.Count > 1)
		{
			_visible.Remove(tab);
		}

		Editor.SaveVisibleTabs(_visible);

		if (!_visible.Contains(_tab))
		{
			// If the open tab was just hidden, the first visible tab opens.
			_tab = _visible[0];
		}
	}

	private Task SaveAsync() => RunAsync(async () =>
	{
		EditModel e = _edit!;
		ProductEditData loaded = _loaded!;

		// A blank name throws inside RunAsync, so the message is reported through Errors.Report
		// and nothing is sent.
		if (string.IsNullOrWhiteSpace(e.Name))
		{
			throw new InvalidOperationException(T["Produktet skal have et navn."]);
		}

		// Built from the loaded record with `with`, so the values the editor does not touch, such
		// as manufacturer and locations, go back as they were read.
		ProductEditData wanted = loaded with
		{
			Identifier = e.Identifier,
			Name = e.Name,
			Description = e.Description,
			GlobalTradeItemNumber = e.Gtin,
			CategoryId = e.CategoryId,
			PhasedOut = e.PhasedOut,
			IsVisibleInCashRegister = e.IsVisibleInCashRegister,
			IsUserDefinedPriceAllowed = e.IsUserDefinedPriceAllowed,
			IsFractionalQuantityAllowed = e.IsFractionalQuantityAllowed,
			IncludedInSearch = e.IncludedInSearch,
			UsePurchaseQuantitySettings = e.UsePurchaseQuantitySettings,
			MinQuantity = e.MinQuantity,
			MaxQuantity = e.MaxQuantity,
			Suppliers = e.Suppliers.Select(it => it.ToRow()).ToList(),
			Attributes = e.Attributes.Select(it => it.ToRow()).ToList()
		};

		// The old and the new cost price both go along. The record is saved before the prices, so
		// a price failure after this line leaves the product itself saved.
		await Editor.SaveAsync(loaded, wanted, Card.CostPrice, e.CostPrice);

		// The prices that have changed - sent in one call.
		Dictionary<int, decimal> prices = Card.Prices
			.Where(it => !it.IsInterval && !it.IsReadOnly && e.Prices.TryGetValue(it.TypeId, out decimal? amount) && amount is not null && amount != it.Amount)
			.ToDictionary(it => it.TypeId, it => e.Prices[it.TypeId]!.Value);

		if (prices.Count > 0)
		{
			// The prices are written for the card's price organizational unit, in one call for all
			// changed types.
			await Cards.SetPricesAsync(Card.Id, Card.PriceOrganizationalUnitId, prices);
		}

		// Reached only when every earlier call succeeds, and it hands the confirmation text to the
		// page.
		await OnSaved.InvokeAsync(T["Produktet er gemt i Sapera. Kassen får ændringen med næste synkronisering."]);
	});

	/// <summary>
	/// The gross profit of a price - in kroner and in percent of the price.
	/// The price is assumed to be including moms (25 %), as on the register.
	/// </summary>
	private (decimal Db, decimal Dg)? Margin(decimal? price, decimal? cost)
	{
		// No result without a cost, or with a price of zero or less. This also keeps the division
		// below from dividing by zero.
		if (price is null || price.Value <= 0 || cost is null)
		{
			return null;
		}

		// Removes 25 % VAT, so a price of 125 becomes 100.
		decimal excludingVat = price.Value / 1.25M;
		decimal db = excludingVat - cost.Value;

		// For a price of 125 and a cost of 60: 100 excluding VAT, DB 40, DG 40 %. DG is a share of
		// the price excluding VAT, not of the cost.
		return (db, db / excludingVat * 100);
	}

	/// <summary>
	/// Adds a stregkode to the product.
	/// </summary>
	private Task AddBarcodeAsync() => RunAsync(async () =>
	{
		// The typed text is sent as it is. The input is cleared only on success, because a throw
		// skips the remaining lines.
		await Cards.AddBarcodeAsync(Card.Id, _newBarcode);
		_newBarcode = "";
		_message = T["Stregkoden er tilføjet."];

		// The list renders Card.Barcodes, so the new code appears only once the page passes in an
		// updated card.
		await OnCardChanged.InvokeAsync();
	});

	/// <summary>
	/// Removes one stregkode again.
	/// </summary>
	private Task RemoveBarcodeAsync(BarcodeRow barcode) => RunAsync(async () =>
	{
		// Removes the code by its id; the confirmation quotes the code itself.
		await Cards.RemoveBarcodeAsync(Card.Id, barcode.Id);
		_message = T.Format("Stregkoden {0} er fjernet.", barcode.Code);

		await OnCardChanged.InvokeAsync();
	});

	/// <summary>
	/// Rewrites the description with the assistant. The text before is kept,
	/// so the person can go back to it.
	/// </summary>
	private async Task ImproveDescriptionAsync(EditModel edit)
	{
		// Checked again here, even though the button is disabled for a blank description.
		if (string.IsNullOrWhiteSpace(edit.Description))
		{
			return;
		}

		// Uses its own flag and its own error handling instead of RunAsync, so _busy is not set
		// while the assistant works.
		_improving = true;
		_error = null;

		try
		{
			string before = edit.Description;

			// The description is replaced only after the assistant returns. On failure, both the
			// old text and the earlier undo point stay.
			edit.Description = await Ai.ImprovePlainTextAsync(before);
			// Set after each success. A second improvement therefore makes the first improved text
			// the undo point, so undo goes back one step only.
			_beforeImprove = before;
		}
		catch (Exception ex)
		{
			_error = Errors.Report(ex);
		}
		finally
		{
			_improving = false;
		}
	}

	/// <summary>
	/// The text as it was before the assistant's version, to go back to it.
	/// </summary>
	private string? _beforeImprove;

	/// <summary>
	/// Restores the saved text once and clears it, which also hides the undo button.
	/// </summary>
	private void UndoImprove(EditModel edit)
	{
		if (_beforeImprove is not null)
		{
			edit.Description = _beforeImprove;
			_beforeImprove = null;
		}
	}

	/// <summary>
	/// The suppliers to choose from when one is added from the list.
	/// </summary>
	private IReadOnlyList<CustomerListItem>? _supplierChoices;

	/// <summary>
	/// The id chosen in the supplier select, where 0 means nothing is chosen.
	/// </summary>
	private int _newSupplierId;

	/// <summary>
	/// The supplier search is open.
	/// </summary>
	private bool _pickingSupplier;

	/// <summary>
	/// Loads the supplier list through ListAsync(null). Once it is set, the add button is replaced
	/// by the select.
	/// </summary>
	private Task LoadSupplierChoicesAsync() => RunAsync(async () => _supplierChoices = await SupplierList.ListAsync(null));

	/// <summary>
	/// Adds a supplier picked in the supplier search - it is written together with the
	/// rest when the product is saved.
	/// </summary>
	private void PickSupplier(EditModel edit, CustomerListItem supplier)
	{
		// The picker closes first, so a duplicate pick still closes it.
		_pickingSupplier = false;

		if (edit.Suppliers.Any(it => it.Row.SupplierActorId == supplier.Id))
		{
			return;
		}

		// A new row with id 0, the picked supplier's id and name, no supplier product number and
		// the product's current cost price. It is main only when it is the first supplier.
		edit.Suppliers.Add(new SupplierEdit(new SupplierRow(0, supplier.Id, supplier.Name, null, edit.CostPrice, edit.Suppliers.Count == 0)));
	}

	private void AddSupplier(EditModel edit)
	{
		// Looks up the chosen id among the loaded choices. Nothing happens if none matches, as
		// with the placeholder 0.
		CustomerListItem? supplier = _supplierChoices?.FirstOrDefault(it => it.Id == _newSupplierId);

		if (supplier is null)
		{
			return;
		}

		// The product's cost price as the supplier's until otherwise agreed.
		edit.Suppliers.Add(new SupplierEdit(new SupplierRow(0, supplier.Id, supplier.Name, null, edit.CostPrice, edit.Suppliers.Count == 0)));
		// Resetting the selection puts the select back on the placeholder and disables the confirm
		// button.
		_newSupplierId = 0;
	}

	private static void RemoveSupplier(EditModel edit, SupplierEdit supplier)
	{
		edit.Suppliers.Remove(supplier);

		// If the main supplier goes, the first remaining one becomes main, so a non-empty list
		// keeps a main supplier.
		if (supplier.IsMain && edit.Suppliers.Count > 0)
		{
			edit.Suppliers[0].IsMain = true;
		}
	}

	/// <summary>
	/// Runs a call to Sapera with the editor marked busy, and shows what goes wrong.
	/// </summary>
	private async Task RunAsync(Func<Task> action)
	{
		// StateHasChanged renders the busy state before the first await. The final render is left
		// to the caller, since event handlers and OnInitializedAsync re-render when their task
		// completes.
		_busy = true;
		_error = null;
		StateHasChanged();

		try
		{
			await action();
		}
		catch (OfflineException)
		{
			// Being offline gets a fixed text saying a connection is needed, instead of a reported
			// error.
			_error = T["Sapera kan ikke nås lige nu. Produktkortet kræver forbindelse."];
		}
		catch (Exception ex) when (ex is not OutOfMemoryException)
		{
			// Every other failure except out-of-memory is reported through Errors.Report, whose
			// text becomes the error line; out-of-memory propagates.
			_error = Errors.Report(ex);
		}
		finally
		{
			// Cleared in finally, so a failed call still re-enables the buttons.
			_busy = false;
		}
	}
}
