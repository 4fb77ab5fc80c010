/*
 * Edits the parts that the product given by ProductId is composed of. Each row binds a quantity, a
 * price percentage and two flags to a copy of the part, and every change, add or remove goes
 * through RunAsync. RunAsync calls the ComposedProducts service and then reloads the whole list
 * from it, so after each successful call the rows match the backend. The add button opens a
 * ProductPicker, and the picked product is added after the existing parts. _busy disables every
 * input while a call runs, and _loadedFor limits reloading to a change of ProductId.
 */
using System.Globalization;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>
/// Sammensatte produkter – de andre produkter, produktet kan sammensættes af.
/// </summary>
/// <remarks>
/// Mængde og pris-% gemmes med det samme, når feltet forlades, og går via <see cref="ComposedProducts"/> til
/// backenden.
/// </remarks>
public class ComposedProductsTab : ComponentBase
{
	/// <summary>
	/// Used for both display and parsing, so the comma is the decimal separator: "1,5" parses as
	/// 1.5, and 1.5m is shown as "1,5".
	/// </summary>
	private static readonly CultureInfo Danish = CultureInfo.GetCultureInfo("da-DK");

	[Inject] private ComposedProducts Composed { get; set; } = null!;

	[Inject] private UiErrors Errors { get; set; } = null!;

	[Inject] private Texts T { get; set; } = null!;

	[Parameter, EditorRequired] public int ProductId { get; set; }

	private IReadOnlyList<ComposedPart>? _items;
	/// <summary>
	/// The ProductId the current list belongs to; it is null before the first load.
	/// </summary>
	private int? _loadedFor;
	private bool _busy;
	/// <summary>
	/// True while the product picker is shown over the tab.
	/// </summary>
	private bool _picking;
	private string? _error;

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "div");
		builder.AddAttribute(1, "class", "composed-products");

		if (_error is not null)
		{
			builder.OpenElement(2, "p");
			builder.AddAttribute(3, "class", "pos-error");
			builder.AddContent(4, _error);
			builder.CloseElement();
		}

		// Null only while a load for a new ProductId is pending; RunAsync replaces null with an
		// empty list on failure, so the add button still appears.
		if (_items is null)
		{
			builder.OpenElement(5, "p");
			builder.AddAttribute(6, "class", "pos-muted");
			builder.AddContent(7, T["Henter …"]);
			builder.CloseElement();
		}
		else
		{
			foreach (var item in _items)
			{
				builder.OpenElement(8, "div");
				builder.AddAttribute(9, "class", "pos-notification-order composed-product");

				builder.OpenElement(10, "span");
				builder.OpenElement(11, "strong");
				builder.AddContent(12, item.Name);
				builder.CloseElement();
				builder.CloseElement();
				builder.AddMarkupContent(13, "\n\t\t\t\t");

				builder.OpenElement(14, "label");
				builder.AddAttribute(15, "class", "pos-label composed-product-quantity-label");
				builder.AddContent(16, T["Antal"]);
				builder.OpenElement(17, "input");
				builder.AddAttribute(18, "class", "pos-field pos-amount composed-product-quantity");
				// "0.##" drops trailing zeros, e.g. 2m shows as "2" and 1.50m as "1,5".
				builder.AddAttribute(19, "value", item.Quantity.ToString("0.##", Danish));
				builder.AddAttribute(20, "disabled", _busy);
				builder.AddAttribute(21, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(
					this,
					e => ChangeAsync(item, item with { Quantity = Parse(e.Value) ?? item.Quantity })));
				builder.CloseElement();
				builder.CloseElement();
				builder.AddMarkupContent(22, "\n\t\t\t\t");

				builder.OpenElement(23, "label");
				builder.AddAttribute(24, "class", "pos-label composed-product-percent-label");
				builder.AddContent(25, T["Andel af pris (%)"]);
				builder.OpenElement(26, "input");
				builder.AddAttribute(27, "class", "pos-field pos-amount composed-product-percent");
				builder.AddAttribute(28, "value", item.PricePercent?.ToString("0.##", Danish));
				builder.AddAttribute(29, "disabled", _busy);
				builder.AddAttribute(30, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(
					this,
					e => ChangeAsync(item, item with { PricePercent = Parse(e.Value) })));
				builder.CloseElement();
				builder.CloseElement();
				builder.AddMarkupContent(31, "\n\t\t\t\t");

				builder.OpenElement(32, "label");
				builder.AddAttribute(33, "class", "pos-check");
				builder.OpenElement(34, "input");
				builder.AddAttribute(35, "type", "checkbox");
				builder.AddAttribute(36, "class", "composed-product-mandatory");
				builder.AddAttribute(37, "checked", item.IsMandatory);
				builder.AddAttribute(38, "disabled", _busy);
				builder.AddAttribute(39, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(
					this,
					() => ChangeAsync(item, item with { IsMandatory = !item.IsMandatory })));
				builder.CloseElement();
				builder.AddContent(40, " ");
				builder.AddContent(41, T["Skal med"]);
				builder.CloseElement();
				builder.AddMarkupContent(42, "\n\t\t\t\t");

				builder.OpenElement(43, "label");
				builder.AddAttribute(44, "class", "pos-check");
				builder.OpenElement(45, "input");
				builder.AddAttribute(46, "type", "checkbox");
				builder.AddAttribute(47, "class", "composed-product-printed");
				builder.AddAttribute(48, "checked", item.IsPrinted);
				builder.AddAttribute(49, "disabled", _busy);
				builder.AddAttribute(50, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(
					this,
					() => ChangeAsync(item, item with { IsPrinted = !item.IsPrinted })));
				builder.CloseElement();
				builder.AddContent(51, " ");
				builder.AddContent(52, T["Udskriv på bon/faktura"]);
				builder.CloseElement();
				builder.AddMarkupContent(53, "\n\t\t\t\t");

				builder.OpenElement(54, "button");
				builder.AddAttribute(55, "class", "pos-link composed-product-remove");
				builder.AddAttribute(56, "title", T["Fjern"]);
				builder.AddAttribute(57, "disabled", _busy);
				builder.AddAttribute(58, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => RemoveAsync(item)));
				builder.OpenComponent<Icon>(59);
				builder.AddComponentParameter(60, "Name", "x");
				builder.CloseComponent();
				builder.CloseElement();

				builder.CloseElement();
			}

			// The empty hint is rendered after the loop, just above the add button.
			if (_items.Count == 0)
			{
				builder.OpenElement(61, "p");
				builder.AddAttribute(62, "class", "pos-muted");
				builder.AddContent(63, T["Produktet er ikke sammensat."]);
				builder.CloseElement();
			}

			builder.OpenElement(64, "button");
			builder.AddAttribute(65, "class", "pos-secondary composed-product-add");
			builder.AddAttribute(66, "disabled", _busy);
			builder.AddAttribute(67, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _picking = true; }));
			builder.OpenComponent<Icon>(68);
			builder.AddComponentParameter(69, "Name", "plus");
			builder.CloseComponent();
			builder.AddContent(70, T["Tilføj produkt til sammensætningen"]);
			builder.CloseElement();
		}

		builder.CloseElement();

		if (_picking)
		{
			builder.OpenComponent<ProductPicker>(71);
			// AddAsync hides the picker before saving the picked product.
			builder.AddComponentParameter(72, "OnPick", EventCallback.Factory.Create<ProductHit>(this, AddAsync));
			builder.AddComponentParameter(73, "OnClose", EventCallback.Factory.Create(this, () => { _picking = false; }));
			builder.CloseComponent();
		}
	}

	protected override async Task OnParametersSetAsync()
	{
		// Parameter sets that keep the same ProductId do not reload, so edits made in place are
		// not refetched.
		if (_loadedFor == ProductId)
		{
			return;
		}

		// Den åbnede fane må ikke ligge på en sammensætning i den forrige dialog.
		_loadedFor = ProductId;
		// Clearing the list shows the loading text instead of the previous product's parts.
		_items = null;
		// A no-op change makes RunAsync only fetch the list.
		await RunAsync(() => Task.CompletedTask);
	}

	/// <summary>Et produkt tilføjes til sammensætningen, som nederste part.</summary>
	private Task AddAsync(ProductHit hit)
	{
		_picking = false;

		// Passes the current part count plus one, e.g. 4 when three parts are shown, or 1 when no
		// list is loaded.
		return RunAsync(() => Composed.AddAsync(ProductId, hit.ProductId, hit.VariantId, (_items?.Count ?? 0) + 1));
	}

	private Task ChangeAsync(ComposedPart before, ComposedPart after)
	{
		// Equal copies mean nothing was changed, so the backend call is skipped.
		if (after == before)
		{
			return Task.CompletedTask;
		}

		return RunAsync(() => Composed.ChangeAsync(ProductId, before, after));
	}

	private Task RemoveAsync(ComposedPart item) => RunAsync(() => Composed.RemoveAsync(ProductId, item.Id));

	/// <summary>
	/// Null or unparsable input gives null; NumberStyles.Number allows a sign and thousands
	/// separators, e.g. "1.000,5" parses as 1000.5.
	/// </summary>
	private static decimal? Parse(object? value) =>
		decimal.TryParse(value?.ToString(), NumberStyles.Number, Danish, out var number) ? number : null;

	private async Task RunAsync(Func<Task> change)
	{
		_busy = true;
		_error = null;

		try
		{
			await change();
			// The list is reloaded only after the change succeeds; if the change throws, the
			// reload is skipped.
			_items = await Composed.ListAsync(ProductId);
		}
		catch (Exception e) when (e is not OutOfMemoryException)
		{
			// A failure keeps the last loaded list, or uses an empty one when none was loaded, so
			// the loading text gives way to the error.
			_items ??= [];
			_error = Errors.Report(e);
		}
		finally
		{
			// Reset in finally, so the inputs become enabled again after a failure.
			_busy = false;
		}
	}
}
