/*
 * Loads the related-product rows for a product or, when InstanceId is set, for a product instance.
 * It renders them either as a grid with the selected row's item view beneath it, or as a list of
 * item views. The first load and every change (add, toggle automatic, remove) go through RunAsync,
 * which applies the change and then re-reads the whole list through the injected RelatedProducts
 * service. A version counter shared by those runs lets only the latest run write the rows, the
 * error and the busy flag, so an older, slower reload cannot overwrite newer results. The picker
 * is shown while _picking is set, and picking a product closes it before the add runs.
 */
using System.Globalization;
using Qualara.PointOfSale.OfflinePos.App.Components.Grid;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Online = Qualara.PointOfSale.OfflinePos.App.Online;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>
/// Lists the automatic related-product rules for a product or a product
/// variant, either as a DataGrid with the selected row's details below it
/// or as a plain list, with toggle and remove on each item, and picks a new
/// related product with the shared <see cref="ProductPicker"/>.
/// </summary>
public class RelatedProductsTab : ComponentBase
{
	/// <summary>
	/// Fixed culture, so quantities and prices use Danish separators whatever the device culture
	/// is; for example 1234.5 with "N2" gives "1.234,50".
	/// </summary>
	private static readonly CultureInfo Danish = CultureInfo.GetCultureInfo("da-DK");

	/// <summary>
	/// Built in OnInitialized, after injection, because the captions read T; empty until then.
	/// </summary>
	private IReadOnlyList<GridColumn<Online.RelatedProductRow>> _columns = [];

	[Inject]
	private Online.RelatedProducts Related { get; set; } = default!;

	[Inject]
	private UiErrors Errors { get; set; } = default!;

	[Inject]
	private Texts T { get; set; } = default!;

	[Parameter, EditorRequired]
	public int ProductId { get; set; }

	[Parameter]
	public int? InstanceId { get; set; }

	[Parameter]
	public bool AsTable { get; set; }

	/// <summary>
	/// Id of the row marked in table mode. Only a row click sets it and a reload does not clear it,
	/// so after a removal it simply matches nothing.
	/// </summary>
	private int? _selected;

	/// <summary>
	/// Null until the first load finishes, which shows the loading text. A failed first load sets
	/// it to an empty list so the add button still appears.
	/// </summary>
	private IReadOnlyList<Online.RelatedProductRow>? _items;

	(int ProductId, int? InstanceId)? _loadedFor;

	/// <summary>
	/// True while a run is in flight and disables the add, toggle and remove controls; only the
	/// latest run clears it.
	/// </summary>
	private bool _busy;

	/// <summary>
	/// Incremented at the start of each run; a run writes its results only if no newer run has
	/// started since.
	/// </summary>
	private int _runVersion;

	/// <summary>
	/// While true the product picker is rendered; the add button sets it and the picker's close or
	/// pick clears it.
	/// </summary>
	private bool _picking;

	/// <summary>
	/// Message from the latest failed run; the next run clears it when it starts.
	/// </summary>
	private string? _error;

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "div");
		builder.AddAttribute(1, "class", "related-products");
		if (_error is not null)
		{
			builder.OpenElement(2, "p");
			builder.AddAttribute(3, "class", "pos-error");
			builder.AddContent(4, _error);
			builder.CloseElement();
		}

		if (_items is null)
		{
			builder.OpenElement(5, "p");
			builder.AddAttribute(6, "class", "pos-muted");
			builder.AddContent(7, T["Henter …"]);
			builder.CloseElement();
		}
		else
		{
			if (AsTable)
			{
				builder.OpenElement(8, "div");
				builder.AddAttribute(9, "class", "related-products-table");
				builder.OpenComponent<DataGrid<Online.RelatedProductRow>>(10);
				builder.AddComponentParameter(11, "Name", "ProductRelatedProductList");
				builder.AddComponentParameter(12, "Columns", _columns);
				builder.AddComponentParameter(13, "Rows", _items);
				builder.AddComponentParameter(14, "SavesToSapera", true);
				// Adds the marked class to the row whose id equals _selected, so the clicked row
				// stays highlighted across reloads while it still exists.
				builder.AddComponentParameter(15, "RowClass", (Func<Online.RelatedProductRow, string>)(it =>
					it.Id == _selected ? "grid-row-marked related-product-row" : "related-product-row"));
				builder.AddComponentParameter(16, "OnRowClick",
					EventCallback.Factory.Create<Online.RelatedProductRow>(this, it => { _selected = it.Id; }));
				builder.CloseComponent();
				builder.CloseElement();

				// If _selected names a row that is no longer loaded, nothing is shown below the
				// grid.
				var selected = _items.FirstOrDefault(it => it.Id == _selected);
				if (selected is not null)
				{
					builder.AddContent(17, ItemView(selected));
				}
			}
			else
			{
				foreach (var item in _items)
				{
					builder.AddContent(18, ItemView(item));
				}
			}

			// The empty message appears in both modes, with wording that depends on whether an
			// instance or a product is shown.
			if (_items.Count == 0)
			{
				builder.OpenElement(19, "p");
				builder.AddAttribute(20, "class", "pos-muted");
				builder.AddContent(21, InstanceId is null
					? T["Produktet har ingen relaterede produkter."]
					: T["Ingen relaterede produkter."]);
				builder.CloseElement();
			}

			builder.OpenElement(22, "button");
			builder.AddAttribute(23, "class", "pos-secondary related-product-add");
			builder.AddAttribute(24, "disabled", _busy);
			builder.AddAttribute(25, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _picking = true; }));
			builder.OpenComponent<Icon>(26);
			builder.AddComponentParameter(27, "Name", "plus");
			builder.CloseComponent();
			builder.AddContent(28, T["Tilføj relateret produkt"]);
			builder.CloseElement();
		}

		builder.CloseElement();

		// Rendered after the container closes, so the picker sits outside the related-products
		// div.
		if (_picking)
		{
			builder.OpenComponent<ProductPicker>(29);
			builder.AddComponentParameter(30, "OnPick", EventCallback.Factory.Create<ProductHit>(this, AddAsync));
			builder.AddComponentParameter(31, "OnClose", EventCallback.Factory.Create(this, () => { _picking = false; }));
			builder.CloseComponent();
		}
	}

	protected override void OnInitialized() =>
		_columns =
		[
			new()
			{
				Key = "ProductOrVariant",
				Caption = T["Produkt"],
				Text = it => it.Name,
			},
			new()
			{
				Key = "Quantity",
				Caption = T["Antal"],
				Filter = GridFilterKind.NumberRange,
				Text = it => it.Quantity.ToString("0.##", Danish),
				Number = it => it.Quantity,
			},
			new()
			{
				Key = "Price",
				Caption = T["Pris"],
				Filter = GridFilterKind.NumberRange,
				Text = it => it.Price?.ToString("N2", Danish) ?? "",
				Number = it => it.Price,
			},
			new()
			{
				Key = "AddAutomatically",
				Caption = T["Tilføj automatisk"],
				Filter = GridFilterKind.YesNo,
				Text = it => it.AddAutomatically ? T["Ja"] : T["Nej"],
				Flag = it => it.AddAutomatically,
			},
		];

	protected override async Task OnParametersSetAsync()
	{
		// Skips reloading when the parent re-renders with the same product and instance; a change
		// in either one starts a fresh load.
		if (_loadedFor is (var productId, var instanceId)
			&& productId == ProductId
			&& instanceId == InstanceId)
		{
			return;
		}

		// Recorded before awaiting, so a second parameter set that arrives during the load with
		// the same ids does not start a duplicate load.
		_loadedFor = (ProductId, InstanceId);
		// A no-op change makes RunAsync only load the list.
		await RunAsync(() => Task.CompletedTask);
	}

	private Task AddAsync(ProductHit hit)
	{
		_picking = false;
		// The new rule goes at the end: with 3 rows loaded the order is 4, and with nothing loaded
		// yet it is 1.
		var order = (_items?.Count ?? 0) + 1;
		return RunAsync(() => InstanceId is { } iid
			? Related.AddToInstanceAsync(iid, hit.ProductId, order)
			: Related.AddAsync(ProductId, hit.ProductId, order));
	}

	/// <summary>
	/// Sends the inverse of the flag on the loaded row, so a row shown as automatic is switched
	/// off; the reload then shows the stored value.
	/// </summary>
	private Task SetAutomaticAsync(Online.RelatedProductRow item)
		=> RunAsync(() => InstanceId is { } iid
			? Related.SetAutomaticOnInstanceAsync(iid, item.Id, !item.AddAutomatically)
			: Related.SetAutomaticAsync(ProductId, item.Id, !item.AddAutomatically));

	private Task RemoveAsync(Online.RelatedProductRow item)
		=> RunAsync(() => InstanceId is { } iid
			? Related.RemoveFromInstanceAsync(iid, item.Id)
			: Related.RemoveAsync(ProductId, item.Id));

	/// <summary>Applies the change, then re-reads the list. On failure the
	/// error is shown and the list keeps its last rows, or becomes empty when
	/// nothing was loaded yet.</summary>
	private async Task RunAsync(Func<Task> change)
	{
		// Taken before any await, so later runs started while this one waits make its results
		// stale.
		var version = ++_runVersion;
		_busy = true;
		_error = null;
		try
		{
			await change();
			// Reads the instance list when InstanceId is set and the product list otherwise, the
			// same choice the change methods make.
			var items = InstanceId is { } iid
				? await Related.ListForInstanceAsync(iid)
				: await Related.ListAsync(ProductId);
			if (version == _runVersion)
			{
				_items = items;
			}
		}
		catch (Exception ex) when (ex is not OutOfMemoryException)
		{
			// Reported for every failure, even from a stale run, but only the latest run shows the
			// message.
			var message = Errors.Report(ex);
			if (version == _runVersion)
			{
				// Keeps previously loaded rows; only a list that was never loaded becomes empty,
				// which ends the loading text.
				_items ??= [];
				_error = message;
			}
		}
		finally
		{
			if (version == _runVersion)
			{
				// A stale run leaves the flag alone, so the controls stay disabled until the
				// newest run ends.
				_busy = false;
			}
		}
	}

	/// <summary>
	/// Each call captures its own row, so the toggle and remove handlers act on the row they were
	/// drawn for.
	/// </summary>
	private RenderFragment ItemView(Online.RelatedProductRow item) => builder =>
	{
		builder.OpenElement(32, "div");
		builder.AddAttribute(33, "class", "pos-notification-order related-product");
		builder.OpenElement(34, "span");
		builder.OpenElement(35, "strong");
		builder.AddContent(36, item.Name);
		builder.CloseElement();
		builder.CloseElement();
		builder.AddMarkupContent(37, "\n\t\t\t");
		builder.OpenElement(38, "span");
		builder.AddAttribute(39, "class", "pos-muted");
		builder.AddContent(40, T.Format("{0} stk.", item.Quantity.ToString("0.##", Danish)));
		// The price part is left out when the row has no price; a price of 15 appends " · 15,00".
		builder.AddContent(41, item.Price is { } p ? " · " + p.ToString("N2", Danish) : "");
		builder.CloseElement();
		builder.AddMarkupContent(42, "\n\t\t\t");
		builder.OpenElement(43, "label");
		builder.AddAttribute(44, "class", "pos-check");
		builder.OpenElement(45, "input");
		builder.AddAttribute(46, "type", "checkbox");
		builder.AddAttribute(47, "checked", item.AddAutomatically);
		// Disabled while a run is busy, so a second toggle cannot be sent from a row that is about
		// to be replaced.
		builder.AddAttribute(48, "disabled", _busy);
		builder.AddAttribute(49, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, () => SetAutomaticAsync(item)));
		builder.CloseElement();
		builder.AddContent(50, " ");
		builder.AddContent(51, T["Tilføj automatisk"]);
		builder.CloseElement();
		builder.AddMarkupContent(52, "\n\t\t\t");
		builder.OpenElement(53, "button");
		builder.AddAttribute(54, "class", "pos-link related-product-remove");
		builder.AddAttribute(55, "title", T["Fjern"]);
		builder.AddAttribute(56, "disabled", _busy);
		builder.AddAttribute(57, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => RemoveAsync(item)));
		builder.OpenComponent<Icon>(58);
		builder.AddComponentParameter(59, "Name", "x");
		builder.CloseComponent();
		builder.CloseElement();
		builder.CloseElement();
	};
}
