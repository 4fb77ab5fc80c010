/*
 * Shows a context menu for one basket line as a modal overlay, built directly with
 * RenderTreeBuilder. Each button only raises one of the parent's EventCallback parameters, so the
 * component performs no sale action and keeps no state of its own. On every render, the enabled
 * state of each button is worked out again from the line's IsFixed and IsReturn flags, from
 * SaleSession.CanSplit and from whether the register is logged in. Clicking the backdrop or the
 * close button raises OnClose.
 */
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.App.Sales;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

public class LineMenu : ComponentBase
{
	/// <summary>
	/// Required because the render reads DisplayName, IsFixed and IsReturn from it without a null
	/// check.
	/// </summary>
	[Parameter, EditorRequired] public required BasketLine Line { get; set; }
	[Parameter] public EventCallback OnOpen { get; set; }
	[Parameter] public EventCallback OnToggleReturn { get; set; }
	[Parameter] public EventCallback OnClaim { get; set; }
	[Parameter] public EventCallback OnPrintLabels { get; set; }
	[Parameter] public EventCallback OnMakeExchangeLabel { get; set; }
	[Parameter] public EventCallback OnPreprinted { get; set; }
	[Parameter] public EventCallback OnUseCostPrice { get; set; }
	[Parameter] public EventCallback OnSplit { get; set; }
	[Parameter] public EventCallback OnClose { get; set; }
	/// <summary>
	/// The login state read from Access controls the two exchange-label buttons.
	/// </summary>
	[Inject] private RegisterAccess Access { get; set; } = null!;
	[Inject] private UiErrors Errors { get; set; } = null!;
	[Inject] private Texts T { get; set; } = null!;

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		// Read once per render so both exchange-label buttons use the same login state for their
		// disabled flag and their tooltip.
		var loggedIn = Access.IsLoggedIn;

		// The sequence numbers are fixed literals that rise through the method. Blazor's diffing
		// depends on them staying stable between renders, so a new element needs new numbers.
		builder.OpenElement(0, "div");
		builder.AddAttribute(1, "class", "pos-overlay");
		// A click on the dimmed backdrop outside the dialog closes the menu.
		builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClose));

		builder.OpenElement(3, "div");
		builder.AddAttribute(4, "class", "pos-dialog pos-context-menu");
		// Without this, every click inside the dialog, including button clicks, would bubble up to
		// the overlay and raise OnClose as well.
		builder.AddEventStopPropagationAttribute(5, "onclick", true);

		builder.OpenElement(6, "h2");
		builder.AddContent(7, Line.DisplayName);
		builder.CloseElement();
		builder.AddMarkupContent(8, "\n\t\t");

		builder.OpenElement(9, "button");
		builder.AddAttribute(10, "class", "pos-secondary");
		builder.AddAttribute(11, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnOpen));
		builder.AddContent(12, T["Åben produkt"]);
		builder.CloseElement();
		builder.AddMarkupContent(13, "\n\t\t");

		builder.OpenElement(14, "button");
		builder.AddAttribute(15, "class", "pos-secondary");
		builder.AddAttribute(16, "disabled", Line.IsFixed);
		builder.AddAttribute(17, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnToggleReturn));
		// The caption shows the opposite of the line's current state, because the same callback
		// toggles it.
		builder.AddContent(18, Line.IsReturn ? T["Sælg i stedet"] : T["Retur"]);
		builder.CloseElement();
		builder.AddMarkupContent(19, "\n\t\t");

		builder.OpenElement(20, "button");
		builder.AddAttribute(21, "class", "pos-secondary");
		builder.AddAttribute(22, "disabled", Line.IsFixed);
		builder.AddAttribute(23, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClaim));
		builder.AddContent(24, T["Reklamation"]);
		builder.CloseElement();
		builder.AddMarkupContent(25, "\n\t\t");

		builder.OpenElement(26, "button");
		builder.AddAttribute(27, "class", "pos-secondary line-split");
		// Splitting is allowed only when SaleSession.CanSplit allows it for this line. Being fixed
		// or a return does not affect this button.
		builder.AddAttribute(28, "disabled", !SaleSession.CanSplit(Line));
		builder.AddAttribute(29, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnSplit));
		builder.AddContent(30, T["Del linje"]);
		builder.CloseElement();
		builder.AddMarkupContent(31, "\n\t\t");

		builder.OpenElement(32, "button");
		builder.AddAttribute(33, "class", "pos-secondary");
		builder.AddAttribute(34, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnPrintLabels));
		builder.AddContent(35, T["Udskriv labels"]);
		builder.CloseElement();
		builder.AddMarkupContent(36, "\n\t\t");

		builder.OpenElement(37, "button");
		builder.AddAttribute(38, "class", "pos-secondary");
		builder.AddAttribute(39, "disabled", Line.IsFixed || !loggedIn);
		builder.AddAttribute(40, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnMakeExchangeLabel));
		// When the register is logged in the title is null, so Blazor leaves the attribute out and
		// no tooltip appears.
		builder.AddAttribute(41, "title", loggedIn ? null : T["Log kassen på Sapera først"]);
		builder.AddContent(42, T["Dan byttemærke"]);
		builder.CloseElement();
		builder.AddMarkupContent(43, "\n\t\t");

		builder.OpenElement(44, "button");
		builder.AddAttribute(45, "class", "pos-secondary");
		// This is stricter than the button above because return lines are also blocked. For
		// example, on a logged-in, non-fixed return line "Dan byttemærke" is enabled but this
		// button is disabled.
		builder.AddAttribute(46, "disabled", Line.IsFixed || Line.IsReturn || !loggedIn);
		builder.AddAttribute(47, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnPreprinted));
		builder.AddAttribute(48, "title", loggedIn ? null : T["Log kassen på Sapera først"]);
		builder.AddContent(49, T["Vælg fortrykt byttemærke"]);
		builder.CloseElement();
		builder.AddMarkupContent(50, "\n\t\t");

		builder.OpenElement(51, "button");
		builder.AddAttribute(52, "class", "pos-secondary");
		// The login state does not matter here; only fixed and return lines are blocked.
		builder.AddAttribute(53, "disabled", Line.IsFixed || Line.IsReturn);
		builder.AddAttribute(54, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnUseCostPrice));
		builder.AddContent(55, T["Benyt kostpris som salgspris"]);
		builder.CloseElement();
		builder.AddMarkupContent(56, "\n\t\t");

		builder.OpenElement(57, "button");
		// The only primary button, and a second way to raise OnClose besides the backdrop.
		builder.AddAttribute(58, "class", "pos-primary");
		builder.AddAttribute(59, "data-hotkey", "Escape");
		builder.AddAttribute(60, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClose));
		builder.AddContent(61, T["Luk"]);
		builder.CloseElement();

		// Closes the dialog div and then the overlay div, matching the two outer OpenElement
		// calls.
		builder.CloseElement();
		builder.CloseElement();
	}
}
