/*
 * Edits a single discount on the whole sale, either a whole percentage or a fixed amount. The
 * discount is stored on SaleSession as soon as it is applied, and the totals shown below are read
 * back from Sale.Totals on each render. OnInitialized loads an existing discount into the input.
 * Quick percent buttons and the form submit both go through Apply, which validates the value and
 * builds the SaleGlobalDiscount. Closing the dialog does not undo anything already applied.
 */
using System;
using Qualara.PointOfSale.OfflinePos.App.Sales;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Qualara.PointOfSale.Kernel.Totals;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>Global discount on the whole sale.</summary>
public class GlobalDiscountDialog : ComponentBase
{
	private static readonly int[] QuickPercents = { 5, 10, 15, 20, 25 };

	/// <summary>
	/// True means the input and quick buttons are in percent mode, false means a fixed amount.
	/// </summary>
	private bool _percent = true;
	private decimal? _value;

	[Parameter, EditorRequired] public EventCallback OnClose { get; set; }

	[Inject] private SaleSession Sale { get; set; } = null!;
	[Inject] private UiErrors Errors { get; set; } = null!;
	[Inject] private Texts T { get; set; } = null!;

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "div");
		builder.AddAttribute(1, "class", "pos-overlay");
		builder.OpenElement(2, "div");
		builder.AddAttribute(3, "class", "pos-dialog");
		builder.AddEventStopPropagationAttribute(4, "onclick", true);
		builder.OpenElement(5, "h2");
		builder.AddContent(6, T["Rabat på hele salget"]);
		builder.CloseElement();
		builder.AddMarkupContent(7, "\n\n\t\t");

		builder.OpenElement(8, "div");
		builder.AddAttribute(9, "class", "pos-cash pos-choice");
		builder.OpenElement(10, "button");
		builder.AddAttribute(11, "class", _percent ? "pos-chosen" : "");
		// Switching mode clears the input, so a percentage is never reused as an amount or the
		// reverse.
		builder.AddAttribute(12, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _percent = true; _value = null; }));
		builder.AddContent(13, T["Procent"]);
		builder.CloseElement();
		builder.AddMarkupContent(14, "\n\t\t\t");
		builder.OpenElement(15, "button");
		builder.AddAttribute(16, "class", _percent ? "" : "pos-chosen");
		builder.AddAttribute(17, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _percent = false; _value = null; }));
		builder.AddContent(18, T["Kr."]);
		builder.CloseElement();
		builder.CloseElement();

		if (_percent)
		{
			builder.OpenElement(19, "div");
			builder.AddAttribute(20, "class", "pos-cash");
			foreach (int percent in QuickPercents)
			{
				builder.OpenElement(21, "button");
				// Quick buttons apply at once without going through the form.
				builder.AddAttribute(22, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { Apply(percent); }));
				builder.AddContent(23, percent);
				builder.AddContent(24, " %");
				builder.CloseElement();
			}
			builder.CloseElement();
		}

		builder.OpenElement(25, "form");
		builder.AddAttribute(26, "class", "pos-line-edit");
		// The submit button is disabled unless _value is positive, and Apply checks this again.
		builder.AddAttribute(27, "onsubmit", EventCallback.Factory.Create<EventArgs>(this, () => { Apply(_value); }));
		builder.OpenComponent<AmountInput>(28);
		builder.AddComponentParameter(29, "Placeholder", _percent ? "1-99 %" : "Kr. i rabat");
		builder.AddComponentParameter(30, "Value", _value);
		builder.AddComponentParameter(31, "ValueChanged", EventCallback.Factory.Create<decimal?>(this, value => { _value = value; }));
		builder.CloseComponent();
		builder.AddMarkupContent(32, "\n\t\t\t");
		builder.OpenElement(33, "button");
		builder.AddAttribute(34, "type", "submit");
		builder.AddAttribute(35, "class", "pos-secondary");
		builder.AddAttribute(36, "disabled", !(_value > 0));
		builder.AddContent(37, T["Giv rabat"]);
		builder.CloseElement();
		builder.CloseElement();
		builder.AddMarkupContent(38, "\n\n\t\t");

		builder.OpenElement(39, "div");
		builder.AddAttribute(40, "class", "pos-sum-row");
		builder.OpenElement(41, "span");
		builder.AddContent(42, T["Produkter"]);
		builder.CloseElement();
		builder.OpenElement(43, "span");
		builder.AddContent(44, Money(Sale.Totals.Total));
		builder.CloseElement();
		builder.CloseElement();

		// The discount row is shown only when the computed discount is non-zero.
		if (Sale.Totals.GlobalDiscountAmount != 0)
		{
			builder.OpenElement(45, "div");
			builder.AddAttribute(46, "class", "pos-sum-row");
			builder.OpenElement(47, "span");
			builder.AddContent(48, T["Rabat"]);
			builder.CloseElement();
			builder.OpenElement(49, "span");
			builder.AddMarkupContent(50, "−");
			builder.AddContent(51, Money(Sale.Totals.GlobalDiscountAmount));
			builder.CloseElement();
			builder.CloseElement();
		}

		builder.OpenElement(52, "div");
		builder.AddAttribute(53, "class", "pos-sum-row pos-total");
		builder.OpenElement(54, "span");
		builder.AddContent(55, T["I alt"]);
		builder.CloseElement();
		builder.OpenElement(56, "span");
		builder.AddContent(57, Money(Sale.Totals.TotalWithDiscount));
		builder.CloseElement();
		builder.CloseElement();
		builder.AddMarkupContent(58, "\n\n\t\t");

		builder.OpenElement(59, "div");
		builder.AddAttribute(60, "class", "pos-actions");
		// Removing the discount leaves _value in the input, so it can be reapplied by submitting.
		if (Sale.GlobalDiscount != null)
		{
			builder.OpenElement(61, "button");
			builder.AddAttribute(62, "class", "pos-secondary");
			// Passing null removes the discount from the sale.
			builder.AddAttribute(63, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { Sale.SetGlobalDiscount(null); }));
			builder.AddContent(64, T["Fjern rabat"]);
			builder.CloseElement();
		}
		builder.OpenElement(65, "button");
		builder.AddAttribute(66, "class", "pos-primary");
		builder.AddAttribute(67, "data-hotkey", "Escape");
		// Discounts are already stored on the sale, so this button only closes the dialog.
		builder.AddAttribute(68, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClose));
		builder.AddContent(69, T["Færdig"]);
		builder.CloseElement();
		builder.CloseElement();

		builder.CloseElement();
		builder.CloseElement();
	}

	protected override void OnInitialized()
	{
		// Edit an existing discount.
		if (Sale.GlobalDiscount?.FixedValue is { } fixedValue)
		{
			_percent = false;
			_value = fixedValue;
		}
		else if (Sale.GlobalDiscount?.Percent is { } percent)
		{
			// Percent mode is already the default, so only the value needs loading.
			_value = percent;
		}
	}

	private void Apply(decimal? value)
	{
		// Null, zero and negative values are ignored.
		if (value is not > 0) return;
		// Stores what was applied, so a quick button also fills the input.
		_value = value;
		Sale.SetGlobalDiscount(_percent
			? new SaleGlobalDiscount { Percent = (int)Math.Min(99, Math.Round(value.Value)) }
			: new SaleGlobalDiscount { FixedValue = value.Value });
	}

	private static string Money(decimal amount) => amount.ToString("N2");
}
