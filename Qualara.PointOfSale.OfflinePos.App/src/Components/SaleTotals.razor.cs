/*
 * Renders the sale panel's foot from the injected SaleSession: optional product and discount rows,
 * the VAT, the total with charges, one row per payment, and the amount still missing. The whole
 * block is one click target that raises OnDiscount, while each payment row stops the click from
 * bubbling so that tapping or removing a payment does not also open the discount. Approved
 * payments are only labelled. Unapproved ones get a remove button that hands the payment to
 * OnRemovePayment.
 */
using Qualara.PointOfSale.OfflinePos.App.Sales;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>
/// The sale panel's foot: the running totals, the global discount, the payments on the bon and what is
/// still owed.
/// </summary>
public class SaleTotals : ComponentBase
{
	/// <summary>Called when the totals are tapped, to set a discount on the whole sale.</summary>
	[Parameter] public EventCallback OnDiscount { get; set; }

	/// <summary>Called when a payment is removed.</summary>
	[Parameter] public EventCallback<SalePayment> OnRemovePayment { get; set; }

	/// <summary>
	/// All amounts are read from the session at render time; nothing here computes or stores them.
	/// </summary>
	[Inject] private SaleSession Sale { get; set; } = default!;

	[Inject] private UiErrors Errors { get; set; } = default!;

	[Inject] private Texts T { get; set; } = default!;

	protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
	{
		__builder.OpenElement(0, "div");
		__builder.AddAttribute(1, "class", "pos-summary");
		// Any click inside the summary that is not stopped bubbles up to this handler and raises
		// OnDiscount.
		__builder.AddAttribute<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(2, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, OnDiscount));
		__builder.AddAttribute(3, "title", T["Rabat på hele salget"]);
		// The products row and the discount row appear only when the global discount is exactly
		// non-zero. Without a discount the foot starts at the VAT row.
		if (Sale.Totals.GlobalDiscountAmount != decimal.Zero)
		{
			__builder.OpenElement(4, "div");
			__builder.AddAttribute(5, "class", "pos-sum-row");
			__builder.OpenElement(6, "span");
			__builder.AddContent(7, T["Produkter"]);
			__builder.CloseElement();
			__builder.OpenElement(8, "span");
			__builder.AddContent(9, DisplayTextExtensions.ToMoney(Sale.Totals.Total));
			__builder.CloseElement();
			__builder.CloseElement();
			__builder.AddMarkupContent(10, "\n\t\t");
			__builder.OpenElement(11, "div");
			__builder.AddAttribute(12, "class", "pos-sum-row");
			__builder.OpenElement(13, "span");
			__builder.AddContent(14, T["Rabat på bon"]);
			__builder.CloseElement();
			__builder.OpenElement(15, "span");
			// The minus sign is written as its own markup piece in front of the formatted discount
			// amount.
			__builder.AddMarkupContent(16, "−");
			__builder.AddContent(17, DisplayTextExtensions.ToMoney(Sale.Totals.GlobalDiscountAmount));
			__builder.CloseElement();
			__builder.CloseElement();
		}
		__builder.OpenElement(18, "div");
		__builder.AddAttribute(19, "class", "pos-sum-row pos-sum-vat");
		__builder.OpenElement(20, "span");
		__builder.AddContent(21, T["Heraf moms"]);
		__builder.CloseElement();
		__builder.OpenElement(22, "span");
		__builder.AddContent(23, DisplayTextExtensions.ToMoney(Sale.VatAmount));
		__builder.CloseElement();
		__builder.CloseElement();
		__builder.AddMarkupContent(24, "\n\t");
		__builder.OpenElement(25, "div");
		__builder.AddAttribute(26, "class", "pos-sum-row pos-total");
		__builder.OpenElement(27, "span");
		__builder.AddContent(28, T["I alt"]);
		__builder.CloseElement();
		__builder.OpenElement(29, "span");
		// The grand total uses TotalWithCharges, not Totals.Total shown in the products row.
		__builder.AddContent(30, DisplayTextExtensions.ToMoney(Sale.TotalWithCharges));
		__builder.CloseElement();
		__builder.CloseElement();
		foreach (var payment in Sale.Payments)
		{
			__builder.OpenElement(31, "div");
			__builder.AddAttribute(32, "class", "pos-sum-row pos-sum-payment");
			// Stopping propagation here keeps clicks on a payment row, including its remove
			// button, from reaching the summary's discount handler.
			Microsoft.AspNetCore.Components.Web.WebRenderTreeBuilderExtensions.AddEventStopPropagationAttribute(__builder, 33, "onclick", true);
			__builder.OpenElement(34, "span");
			__builder.AddContent(35, payment.DisplayName);
			__builder.CloseElement();
			__builder.AddMarkupContent(36, "\n\t\t\t");
			__builder.OpenElement(37, "span");
			__builder.AddContent(38, DisplayTextExtensions.ToMoney(payment.Amount));
			// Approved payments get no remove button, so they cannot be taken off the bon from
			// here.
			if (payment.IsApproved)
			{
				__builder.OpenElement(39, "span");
				__builder.AddAttribute(40, "class", "pos-muted");
				__builder.AddContent(41, T["godkendt"]);
				__builder.CloseElement();
			}
			else
			{
				__builder.OpenElement(42, "button");
				__builder.AddAttribute(43, "class", "pos-link");
				// Each loop pass captures its own payment, so each remove button hands on the
				// payment in its own row.
				__builder.AddAttribute<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(44, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => OnRemovePayment.InvokeAsync(payment)));
				__builder.AddContent(45, T["fjern"]);
				__builder.CloseElement();
			}
			__builder.CloseElement();
			__builder.CloseElement();
		}
		// "Mangler" shows only after a payment exists and money is still owed. With no payments
		// the total already says it, and a zero or overpaid balance shows nothing.
		if (Sale.Payments.Count > 0 && Sale.AmountDue > decimal.Zero)
		{
			__builder.OpenElement(46, "div");
			__builder.AddAttribute(47, "class", "pos-sum-row pos-sum-vat");
			__builder.OpenElement(48, "span");
			__builder.AddContent(49, T["Mangler"]);
			__builder.CloseElement();
			__builder.OpenElement(50, "span");
			__builder.AddContent(51, DisplayTextExtensions.ToMoney(Sale.AmountDue));
			__builder.CloseElement();
			__builder.CloseElement();
		}
		__builder.CloseElement();
	}
}
