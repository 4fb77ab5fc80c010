/*
 * Renders the sale panel's tool row as three parts: filtered tool buttons, a Betal button and a
 * "Mere…" button. Below the row it renders the pay menu, whose open state this component keeps in
 * _payOpen, and the "Mere…" menu, whose open state the parent owns through MoreOpen and
 * OnToggleMore. Opening one menu asks to close the other: the pay toggle asks the parent to close
 * "Mere…", and the "Mere…" toggle clears _payOpen. Entries are hidden through OnButtons and
 * disabled through IsUsable, which combines readiness with Sync.IsOnline. Chosen entries and
 * payment methods leave through OnRun and OnPay.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Qualara.PointOfSale.OfflinePos.App.Sales;
using Qualara.PointOfSale.OfflinePos.App.Sync;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Qualara.PointOfSale.Web.ServiceClients;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>
/// The panel's secondary tools: the tool buttons, the Betal menu and the "Mere…" menu.
/// </summary>
public class SaleTools : ComponentBase
{
	/// <summary>
	/// Open state of the pay menu, which only this component knows about. It is cleared by the
	/// "Mere…" toggle, by paying and by a click on the pay backdrop.
	/// </summary>
	private bool _payOpen;

	/// <summary>The tool buttons shown next to Pay.</summary>
	[Parameter, EditorRequired] public required IReadOnlyList<SaleMenuEntry> Tools { get; set; }

	/// <summary>The grouped entries behind "Mere…".</summary>
	[Parameter, EditorRequired] public required IReadOnlyList<SaleMenuGroup> Groups { get; set; }

	/// <summary>Whether the "Mere…" menu is open - the parent owns it.</summary>
	[Parameter] public bool MoreOpen { get; set; }

	/// <summary>Asked to open or close the "Mere…" menu.</summary>
	[Parameter] public EventCallback<bool> OnToggleMore { get; set; }

	/// <summary>Called when an entry is picked.</summary>
	[Parameter] public EventCallback<SaleMenuEntry> OnRun { get; set; }

	/// <summary>The payment methods for the Betal menu.</summary>
	[Parameter, EditorRequired] public required IReadOnlyList<PaymentOption> PayOptions { get; set; }

	/// <summary>The phone entries, listed together with the payment methods in their order.</summary>
	[Parameter, EditorRequired] public required IReadOnlyList<PaymentOption> PhonePayOptions { get; set; }

	/// <summary>Called with the chosen payment method.</summary>
	[Parameter] public EventCallback<PaymentOption> OnPay { get; set; }

	/// <summary>Returns true when a command is already shown as a button elsewhere, so its entry is left out here.</summary>
	[Parameter] public Func<SaleScreenButtonCommandKind, bool> OnButtons { get; set; } = _ => false;

	/// <summary>
	/// Only IsOnline is read, and only while rendering, so a change in connection shows up on the
	/// next render.
	/// </summary>
	[Inject] private SyncService Sync { get; set; } = default!;

	/// <summary>
	/// ShowContextButtons switches all tool buttons off at once; the menus are not affected.
	/// </summary>
	[Inject] private PosSettings Settings { get; set; } = default!;

	[Inject] private UiErrors Errors { get; set; } = default!;

	/// <summary>
	/// Looks up display text by its Danish source string, for captions, titles and group headers.
	/// </summary>
	[Inject] private Texts T { get; set; } = default!;

	/// <summary>Whether an entry can be used right now - ready, and online if it needs to be.</summary>
	private bool IsUsable(SaleMenuEntry entry) => entry.IsReady && (!entry.NeedsOnline || Sync.IsOnline);

	/// <summary>The reason an entry is off, for its tooltip - null if nothing is the matter.</summary>
	private string? Hint(SaleMenuEntry entry)
	{
		// Not-ready is checked first, so an unfinished entry shown while offline gets the
		// later-version hint rather than the connection hint.
		if (!entry.IsReady) return T["Kommer i en senere version"];
		if (entry.NeedsOnline && !Sync.IsOnline) return T["Kræver forbindelse"];
		return null;
	}

	/// <summary>
	/// Entries without a command are always shown. An entry with a command is hidden when OnButtons
	/// claims it. The default OnButtons returns false, so by default nothing is hidden.
	/// </summary>
	private bool IsShown(SaleMenuEntry entry) => entry.Command is not { } command || !OnButtons(command);

	/// <summary>
	/// Sends false to the parent even when the pay menu is only closing, so "Mere…" never stays
	/// open under the pay menu that this handler opens.
	/// </summary>
	private async Task TogglePayAsync() { _payOpen = !_payOpen; await OnToggleMore.InvokeAsync(false); }

	/// <summary>
	/// MoreOpen is not changed here; the parent must store the requested value and pass it back
	/// before the menu changes.
	/// </summary>
	private async Task ToggleMoreAsync() { _payOpen = false; await OnToggleMore.InvokeAsync(!MoreOpen); }

	/// <summary>
	/// Closes the pay menu before handing the option on, so it does not stay open while the payment
	/// is handled.
	/// </summary>
	private async Task PayAsync(PaymentOption option) { _payOpen = false; await OnPay.InvokeAsync(option); }

	private async Task RunAsync(SaleMenuEntry entry)
	{
		// Closes "Mere…" before running the entry. A tool button outside the menu also sends this
		// close request.
		await OnToggleMore.InvokeAsync(false);
		await OnRun.InvokeAsync(entry);
	}

	protected override void BuildRenderTree(RenderTreeBuilder __builder)
	{
		__builder.OpenElement(0, "div");
		__builder.AddAttribute(1, "class", "pos-sale-tools");
		// ShowContextButtons is read once for each tool, so when it is false the row has no tool
		// buttons at all.
		foreach (var tool in Tools.Where(it => Settings.ShowContextButtons && IsShown(it)))
		{
			__builder.OpenElement(2, "button");
			__builder.AddAttribute(3, "class", "pos-secondary");
			// A false value leaves out the disabled attribute, and a null title leaves out the
			// tooltip.
			__builder.AddAttribute(4, "disabled", !IsUsable(tool));
			__builder.AddAttribute(5, "title", Hint(tool));
			__builder.AddAttribute<MouseEventArgs>(6, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => RunAsync(tool)));
			__builder.AddContent(7, T[tool.Caption]);
			__builder.CloseElement();
		}
		// The Betal button appears when either list has an option. When only phone options exist,
		// it gets the phone styling.
		if (PayOptions.Count > 0 || PhonePayOptions.Count > 0)
		{
			__builder.OpenElement(8, "button");
			__builder.AddAttribute(9, "class", "pos-pay " + (PayOptions.Count == 0 ? "pos-pay-phone" : ""));
			__builder.AddAttribute(10, "data-test", "pay-menu");
			__builder.AddAttribute(11, "title", T["Betal med"]);
			__builder.AddAttribute<MouseEventArgs>(12, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, TogglePayAsync));
			__builder.AddContent(13, T["Betal"]);
			__builder.CloseElement();
		}
		__builder.OpenElement(14, "button");
		__builder.AddAttribute(15, "class", "pos-more");
		__builder.AddAttribute(16, "title", T["Flere funktioner"]);
		__builder.AddAttribute<MouseEventArgs>(17, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ToggleMoreAsync));
		__builder.AddContent(18, T["Mere…"]);
		__builder.CloseElement();
		__builder.CloseElement();
		// Clicking the backdrop only clears local state; the event callback makes the component
		// re-render without the menu.
		if (_payOpen)
		{
			__builder.OpenElement(19, "div");
			__builder.AddAttribute(20, "class", "pos-menu-backdrop pos-more-backdrop");
			__builder.AddAttribute<MouseEventArgs>(21, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _payOpen = false; }));
			__builder.CloseElement();
			__builder.AddMarkupContent(22, "\n\t");
			__builder.OpenElement(23, "nav");
			__builder.AddAttribute(24, "class", "pos-more-menu pos-pay-menu");
			__builder.AddAttribute(25, "data-test", "pay-menu-options");
			// OrderBy is stable, so payment methods and phone entries with the same Order keep
			// Concat's order, with payment methods first. For example, a card with Order 2 and a
			// phone entry with Order 1 list the phone entry first.
			var options = PayOptions.Select(it => (Option: it, IsPhone: false))
				.Concat(PhonePayOptions.Select(it => (Option: it, IsPhone: true)))
				.OrderBy(it => it.Option.Order);
			foreach (var (option, isPhone) in options)
			{
				// NotYet always disables the button. OnlineOnly disables it only while offline,
				// and only that case gets the connection tooltip.
				var availability = PaymentOptionTypeExtensions.Availability(option.Type);
				var needsNet = availability == CommandAvailability.OnlineOnly && !Sync.IsOnline;
				__builder.OpenElement(26, "button");
				__builder.AddAttribute(27, "class", isPhone ? "pos-pay-phone" : "");
				__builder.AddAttribute(28, "disabled", availability == CommandAvailability.NotYet || needsNet);
				__builder.AddAttribute<MouseEventArgs>(29, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => PayAsync(option)));
				__builder.AddAttribute(30, "title", needsNet ? T["Kræver forbindelse"] : null);
				__builder.AddContent(31, option.DisplayName);
				// NotYet wins over the offline label, matching the precedence used for menu
				// entries.
				if (availability == CommandAvailability.NotYet)
				{
					__builder.OpenElement(32, "small");
					__builder.AddContent(33, T["kommer"]);
					__builder.CloseElement();
				}
				else if (needsNet)
				{
					__builder.OpenElement(34, "small");
					__builder.AddContent(35, T["kræver net"]);
					__builder.CloseElement();
				}
				__builder.CloseElement();
			}
			__builder.CloseElement();
		}
		if (MoreOpen)
		{
			__builder.OpenElement(36, "div");
			__builder.AddAttribute(37, "class", "pos-menu-backdrop pos-more-backdrop");
			// The parent is asked to close the menu, since it owns MoreOpen.
			__builder.AddAttribute<MouseEventArgs>(38, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnToggleMore.InvokeAsync(false)));
			__builder.CloseElement();
			__builder.AddMarkupContent(39, "\n\t");
			__builder.OpenElement(40, "nav");
			__builder.AddAttribute(41, "class", "pos-more-menu");
			// Each group deconstructs into a title and entries. A group whose entries are all
			// hidden is skipped together with its header.
			foreach (var (title, groupEntries) in Groups)
			{
				var entries = groupEntries.Where(IsShown).ToList();
				if (entries.Count == 0) continue;
				__builder.OpenElement(42, "h5");
				__builder.AddContent(43, T[title]);
				__builder.CloseElement();
				foreach (var entry in entries)
				{
					__builder.OpenElement(44, "button");
					__builder.AddAttribute(45, "disabled", !IsUsable(entry));
					__builder.AddAttribute(46, "title", Hint(entry));
					__builder.AddAttribute<MouseEventArgs>(47, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => RunAsync(entry)));
					__builder.AddContent(48, T[entry.Caption]);
					// Same precedence as Hint: the not-ready label wins over the offline label.
					if (!entry.IsReady)
					{
						__builder.OpenElement(49, "small");
						__builder.AddContent(50, T["kommer"]);
						__builder.CloseElement();
					}
					else if (entry.NeedsOnline && !Sync.IsOnline)
					{
						__builder.OpenElement(51, "small");
						__builder.AddContent(52, T["kræver net"]);
						__builder.CloseElement();
					}
					__builder.CloseElement();
				}
			}
			__builder.CloseElement();
		}
	}
}
