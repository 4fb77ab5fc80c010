/*
 * Renders a modal overlay with a search box above a ProductGrid. Typing searches the grid, and
 * clicking a row passes the hit to OnPick. Clicking the backdrop or the cancel button raises
 * OnClose. The search text is kept in _search and handed to the grid through a captured component
 * reference rather than a parameter, so the grid searches only when an input event fires, not on
 * re-render.
 */
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>Find a product by name, number or barcode in the product grid.
/// Picking a row hands the <see cref="ProductHit"/> to the parent, which
/// decides what the pick means.</summary>
public class ProductPicker : ComponentBase
{
	[Inject] private UiErrors Errors { get; set; } = null!;
	[Inject] private Texts T { get; set; } = null!;

	[Parameter, EditorRequired] public EventCallback<ProductHit> OnPick { get; set; }
	[Parameter, EditorRequired] public EventCallback OnClose { get; set; }

	/// <summary>
	/// The reference capture sets this after the grid's first render. Until then it is null and
	/// SearchAsync completes without searching.
	/// </summary>
	private ProductGrid? _grid;
	private string _search = "";

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "div");
		builder.AddAttribute(1, "class", "pos-overlay picker-overlay");
		// A click anywhere on the backdrop raises OnClose.
		builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClose));
		builder.OpenElement(3, "div");
		builder.AddAttribute(4, "class", "pos-dialog picker-dialog product-picker");
		// Without this, a click inside the dialog would bubble to the overlay's handler and close
		// the picker.
		builder.AddEventStopPropagationAttribute(5, "onclick", true);
		builder.OpenElement(6, "div");
		builder.AddAttribute(7, "class", "pos-page-head");
		builder.OpenElement(8, "h2");
		builder.AddContent(9, T["Vælg produkt"]);
		builder.CloseElement();
		builder.OpenElement(11, "input");
		builder.AddAttribute(12, "class", "pos-field pos-search-input picker-search");
		builder.AddAttribute(13, "data-autofocus");
		builder.AddAttribute(14, "placeholder", T["Søg navn, produktnummer eller stregkode"]);
		builder.AddAttribute(15, "autocomplete", "off");
		builder.AddAttribute(16, "data-scan", "field");
		// The value and oninput pair form a two-way binding. Each keystroke stores the text, with
		// null becoming "", and then awaits a search.
		builder.AddAttribute(17, "value", BindConverter.FormatValue(_search));
		builder.AddAttribute(18, "oninput", EventCallback.Factory.CreateBinder(this, async (string? value) =>
		{
			_search = value ?? "";
			await SearchAsync();
		}, _search));
		// This tells the renderer that the browser updates the value attribute, so later diffs
		// treat the field's current text as the value and don't overwrite what the user is typing.
		builder.SetUpdatesAttributeName("value");
		builder.CloseElement();
		builder.CloseElement();
		builder.OpenElement(20, "div");
		builder.AddAttribute(21, "class", "picker-list");
		builder.OpenComponent<ProductGrid>(22);
		builder.AddComponentParameter(23, "RowClass", new Func<ProductHit, string>(_ => "picker-row"));
		// A row click forwards the ProductHit unchanged. The picker does not close itself, so
		// closing after a pick is left to the parent.
		builder.AddComponentParameter(24, "OnRowClick", EventCallback.Factory.Create<ProductHit>(this, OnPick));
		builder.AddComponentReferenceCapture(25, value => _grid = (ProductGrid)value);
		builder.CloseComponent();
		builder.CloseElement();
		builder.OpenElement(27, "div");
		builder.AddAttribute(28, "class", "pos-actions");
		builder.OpenElement(29, "button");
		builder.AddAttribute(30, "class", "pos-secondary");
		builder.AddAttribute(31, "data-hotkey", "Escape");
		// Cancel raises the same OnClose as a backdrop click.
		builder.AddAttribute(32, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClose));
		builder.AddContent(33, T["Annullér"]);
		builder.CloseElement();
		builder.CloseElement();
		builder.CloseElement();
		builder.CloseElement();
	}

	/// <summary>Searches the products for the current search text.</summary>
	private Task SearchAsync() => _grid?.SearchAsync(_search) ?? Task.CompletedTask;
}
