/*
 * Renders the sale's basket lines and, after a render, scrolls the active line into view through a
 * browser module that is imported on first use and reused. A scroll happens only when the active
 * line object or the line count has changed since the last scroll. The module is released when the
 * component is disposed, and a lost browser connection is ignored there and while scrolling.
 */
using Qualara.PointOfSale.OfflinePos.App.Sales;
using Qualara.PointOfSale.OfflinePos.Shared;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using ExhaustiveMatching;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

public partial class BasketLines : IAsyncDisposable
{
	[Inject]
	private IJSRuntime Js { get; set; } = null!;

	[Inject]
	private SaleSession Sale { get; set; } = null!;

	[Parameter]
	public EventCallback<BasketLine> OnSelect { get; set; }

	[Parameter]
	public EventCallback<BasketLine> OnLineMenu { get; set; }

	[Parameter]
	public EventCallback<BasketLine> OnRemoveGiftCard { get; set; }

	[Parameter]
	public EventCallback<InvoiceCharge> OnOpenCharge { get; set; }

	[Inject]
	private UiErrors Errors { get; set; } = null!;

	[Inject]
	private Texts T { get; set; } = null!;

	private ElementReference _lines;
	/// <summary>
	/// Stays null until the first scroll is needed, then is kept for later scrolls and disposed in
	/// DisposeAsync.
	/// </summary>
	private IJSObjectReference? _module;

	// Den aktive linje gennem referencen og antallet, så der kun scrolles ved et skift.
	private BasketLine? _shown;
	/// <summary>
	/// Adding or removing a line can move the same active line, so a change in count alone also
	/// triggers a scroll.
	/// </summary>
	private int _shownCount;

	protected override async Task OnAfterRenderAsync(bool firstRender)
	{
		// Et skift scrolles ind, ellers følger visningen ikke med, når linjerne ikke alle er synlige.
		var active = Sale.ActiveLine;
		// For example, if the active line stays the same but the count goes from 3 to 4, the
		// scroll runs again.
		if (active is null || (ReferenceEquals(active, _shown) && Sale.Lines.Count == _shownCount)) {
			return;
		}

		(_shown, _shownCount) = (active, Sale.Lines.Count);
		try {
			_module ??= await Js.InvokeAsync<IJSObjectReference>("import", "./_content/Qualara.PointOfSale.OfflinePos.Shared/basket.js");
			await _module.InvokeVoidAsync("scrollToActive", _lines);
		}
		catch (Exception exception) when (exception is JSDisconnectedException or TaskCanceledException) {
			// Forbindelsen til browseren er væk; der er intet at scrolle.
		}
	}

	public async ValueTask DisposeAsync()
	{
		try {
			if (_module is not null)
				await _module.DisposeAsync();
		}
		catch (Exception exception) when (exception is JSDisconnectedException or TaskCanceledException) {
		}
	}

	/// <summary>
	/// The percent pattern keeps at most two decimals, while the amount and net price patterns
	/// always show two. Any other kind throws.
	/// </summary>
	private string ManualText(LineDiscount discount) =>
		discount.Kind switch {
			LineDiscountKind.Percent => T.Format("Rabat {0:0.##} %", discount.Value),
			LineDiscountKind.Amount => T.Format("Rabat {0:N2}", discount.Value),
			LineDiscountKind.NetPrice => T.Format("Nettopris {0:N2}", discount.Value),
			_ => throw ExhaustiveMatch.Failed(discount.Kind)
		};
}
