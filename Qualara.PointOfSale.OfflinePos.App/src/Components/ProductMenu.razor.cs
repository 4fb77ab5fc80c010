/*
 * Renders a product tile's context menu as a modal overlay: a heading with the product name and
 * variant, then buttons that only raise the parent's callbacks for open, availability, label
 * printing and close. The component keeps no state of its own. It reads the login status on every
 * render, so the availability button becomes enabled once the register is logged in. ProductHotkey
 * carries a product list to an overlay through the closed RegisterHotkey hierarchy.
 */
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>Shortcut request that carries the products to offer.</summary>
public sealed record ProductHotkey(IReadOnlyList<ProductShortcut> Products) : RegisterHotkey;

/// <summary>Product actions available from the context menu of a product tile.</summary>
public class ProductMenu : ComponentBase
{
	[Inject] private RegisterAccess Access { get; set; } = null!;
	[Inject] private UiErrors Errors { get; set; } = null!;
	[Inject] private Texts T { get; set; } = null!;
	[Parameter, EditorRequired] public required ProductHit Hit { get; set; }
	[Parameter] public EventCallback OnOpen { get; set; }
	[Parameter] public EventCallback OnAvailability { get; set; }
	[Parameter] public EventCallback OnPrintLabels { get; set; }
	[Parameter] public EventCallback OnClose { get; set; }

	/// <summary>
	/// Sequence numbers are fixed per source position so that Blazor's diffing can match elements
	/// across renders; keep them unique and unchanged when editing.
	/// </summary>
	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		var loggedIn = Access.IsLoggedIn;
		var variant = Hit.VariantName;

		builder.OpenElement(0, "div");
		builder.AddAttribute(1, "class", "pos-overlay");
		// Clicking the backdrop outside the dialog closes the menu.
		builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClose));

		builder.OpenElement(3, "div");
		builder.AddAttribute(4, "class", "pos-dialog pos-context-menu");
		// Stops clicks inside the dialog from bubbling to the backdrop; without it every button
		// press would also fire OnClose after its own callback.
		builder.AddEventStopPropagationAttribute(5, "onclick", true);

		builder.OpenElement(6, "h2");
		builder.AddContent(7, Hit.Name);
		// With name Shirt and variant Red the heading reads "Shirt · Red"; with no variant only
		// the name shows.
		builder.AddContent(8, variant != null ? " · " + variant : "");
		builder.CloseElement();
		builder.AddMarkupContent(9, "\n\t\t");

		builder.OpenElement(10, "button");
		builder.AddAttribute(11, "class", "pos-secondary");
		builder.AddAttribute(12, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnOpen));
		builder.AddContent(13, T["Åben produkt"]);
		builder.CloseElement();
		builder.AddMarkupContent(14, "\n\t\t");

		builder.OpenElement(15, "button");
		builder.AddAttribute(16, "class", "pos-secondary");
		builder.AddAttribute(17, "disabled", !loggedIn);
		builder.AddAttribute(18, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnAvailability));
		// A null title drops the attribute, so the hint appears only while the button is disabled.
		builder.AddAttribute(19, "title", loggedIn ? null : T["Log kassen på Sapera først"]);
		builder.AddContent(20, T["Tilgængelig"]);
		builder.CloseElement();
		builder.AddMarkupContent(21, "\n\t\t");

		builder.OpenElement(22, "button");
		builder.AddAttribute(23, "class", "pos-secondary");
		builder.AddAttribute(24, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnPrintLabels));
		builder.AddContent(25, T["Udskriv labels"]);
		builder.CloseElement();
		builder.AddMarkupContent(26, "\n\t\t");

		builder.OpenElement(27, "button");
		builder.AddAttribute(28, "class", "pos-primary");
		builder.AddAttribute(29, "data-hotkey", "Escape");
		builder.AddAttribute(30, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClose));
		builder.AddContent(31, T["Luk"]);
		builder.CloseElement();

		builder.CloseElement();
		builder.CloseElement();
	}
}
