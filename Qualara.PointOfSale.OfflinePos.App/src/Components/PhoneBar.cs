/*
 * Renders a phone navigation bar with two buttons that switch between the product list and the
 * basket. Clicks go out through OnSwitch, false for products and true for basket. The parent owns
 * ShowBasket and passes it back in, which decides the highlighted button. The basket button also
 * shows a summed item count and the sale total, read from the injected SaleSession on each render.
 */
using System.Globalization;
using System.Linq;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Qualara.PointOfSale.OfflinePos.App.Sales;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store.Localization;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

public class PhoneBar : ComponentBase
{
	[Inject]
	private SaleSession Sale { get; set; }

	[Inject]
	private UiErrors Errors { get; set; }

	[Inject]
	private Texts T { get; set; }

	[Parameter]
	public bool ShowBasket { get; set; }

	[Parameter]
	public EventCallback<bool> OnSwitch { get; set; }

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "nav");
		builder.AddAttribute(1, "class", "pos-phone-bar");

		builder.OpenElement(2, "button");
		// Exactly one of the two buttons gets pos-phone-on, chosen by ShowBasket.
		builder.AddAttribute(3, "class", "pos-phone-products " + (ShowBasket ? "" : "pos-phone-on"));
		// This component keeps no state, so the highlight only moves once the parent updates
		// ShowBasket.
		builder.AddAttribute(4, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnSwitch.InvokeAsync(false)));
		builder.OpenComponent<Icon>(5);
		builder.AddComponentParameter(6, "Name", "box");
		builder.AddComponentParameter(7, "Size", 20);
		builder.CloseComponent();
		builder.AddContent(8, T["Produkter"]);
		builder.CloseElement();

		builder.AddMarkupContent(9, "\n\t");

		builder.OpenElement(10, "button");
		builder.AddAttribute(11, "class", "pos-phone-cart " + (ShowBasket ? "pos-phone-on" : ""));
		builder.AddAttribute(12, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnSwitch.InvokeAsync(true)));
		builder.OpenComponent<Icon>(13);
		builder.AddComponentParameter(14, "Name", "cart");
		builder.AddComponentParameter(15, "Size", 20);
		builder.CloseComponent();
		builder.AddContent(16, T["Kurv"]);
		// Quantities are summed rather than lines counted, so lines of 1.5 and 2 show 3.5, with at
		// most two decimals in the current culture.
		if (Sale.Lines.Count > 0)
		{
			var count = Sale.Lines.Sum(it => it.Quantity);
			builder.OpenElement(17, "span");
			builder.AddAttribute(18, "class", "pos-phone-count");
			builder.AddContent(19, count.ToString("0.##", CultureInfo.CurrentCulture));
			builder.CloseElement();
		}
		builder.OpenElement(20, "strong");
		builder.AddContent(21, Sale.TotalWithCharges.ToMoney());
		builder.CloseElement();
		builder.CloseElement();

		builder.CloseElement();
	}
}
