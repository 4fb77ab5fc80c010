/*
 * Renders the credit-note settings: an optional choice between a new appendix and the invoice's
 * appendix, the credit note's date, and shortcuts for setting that date. The component keeps no
 * state of its own. Every choice is raised through UseOriginalAppendixChanged or DateChanged, and
 * the parent must pass the new value back as a parameter for the fields to change. Nothing is
 * rendered while Options is null.
 */
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

public class CreditNoteOptionsFields : ComponentBase
{
	[Parameter] public CreditNoteOptions? Options { get; set; }

	[Parameter] public DateTimeOffset? InvoiceDate { get; set; }

	/// <summary>
	/// True selects the invoice's appendix and false a new one; the radio pair is only shown when
	/// Options.AskAppendix is set.
	/// </summary>
	[Parameter] public bool UseOriginalAppendix { get; set; }

	[Parameter] public EventCallback<bool> UseOriginalAppendixChanged { get; set; }

	/// <summary>
	/// Null leaves the date field empty.
	/// </summary>
	[Parameter] public DateTimeOffset? Date { get; set; }

	[Parameter] public EventCallback<DateTimeOffset?> DateChanged { get; set; }

	[Inject] Shared.Components.UiErrors Errors { get; set; } = null!;

	[Inject] Texts T { get; set; } = null!;

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		// Without options the component renders no markup at all.
		if (Options is not { } options)
			return;

		builder.OpenElement(0, "div");
		builder.AddAttribute(1, "class", "credit-note-options");
		if (options.AskAppendix)
		{
			builder.OpenElement(2, "div");
			builder.AddAttribute(3, "class", "pos-line-edit credit-note-appendix");
			builder.OpenElement(4, "label");
			builder.AddAttribute(5, "class", "pos-check");
			builder.OpenElement(6, "input");
			builder.AddAttribute(7, "type", "radio");
			builder.AddAttribute(8, "name", "credit-appendix");
			// Both radios share the name "credit-appendix", so the browser keeps only one of them
			// checked.
			builder.AddAttribute(9, "checked", !UseOriginalAppendix);
			// Each radio reports a fixed value and ignores the event data, so this radio always
			// sends false.
			builder.AddAttribute(10, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, () => UseOriginalAppendixChanged.InvokeAsync(false)));
			builder.CloseElement();
			builder.AddContent(11, " ");
			builder.AddContent(12, T["Nyt bilag"]);
			builder.CloseElement();
			builder.AddMarkupContent(13, "\r\n\t\t\t\t");
			builder.OpenElement(14, "label");
			builder.AddAttribute(15, "class", "pos-check");
			builder.OpenElement(16, "input");
			builder.AddAttribute(17, "type", "radio");
			builder.AddAttribute(18, "name", "credit-appendix");
			builder.AddAttribute(19, "checked", UseOriginalAppendix);
			builder.AddAttribute(20, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, () => UseOriginalAppendixChanged.InvokeAsync(true)));
			builder.CloseElement();
			builder.AddContent(21, " ");
			builder.AddContent(22, T["Fakturaens bilag"]);
			builder.CloseElement();
			builder.CloseElement();
		}
		builder.OpenElement(23, "label");
		builder.AddAttribute(24, "class", "pos-label");
		builder.AddContent(25, T["Kreditnotaens dato"]);
		builder.AddMarkupContent(26, "\r\n\t\t\t");
		builder.OpenElement(27, "input");
		builder.AddAttribute(28, "class", "pos-field credit-note-date");
		builder.AddAttribute(29, "type", "date");
		// Converted to local time before formatting, because the date input expects "yyyy-MM-dd"
		// in the user's own day.
		builder.AddAttribute(30, "value", Date?.ToLocalTime().ToString("yyyy-MM-dd"));
		// A value that fails to parse, such as the empty string from a cleared field, falls back
		// to InvoiceDate, which itself may be null. A parsed date has an unspecified kind, so the
		// DateTimeOffset constructor gives it the local offset.
		builder.AddAttribute(31, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, (ChangeEventArgs e) =>
			DateChanged.InvokeAsync(DateTime.TryParse(e.Value?.ToString(), out var parsed) ? new DateTimeOffset(parsed) : InvoiceDate)));
		builder.CloseElement();
		builder.CloseElement();
		// The shortcut buttons only appear when the invoice date is known.
		if (InvoiceDate is { } invoiceDate)
		{
			builder.OpenElement(32, "div");
			builder.AddAttribute(33, "class", "pos-line-edit");
			builder.OpenElement(34, "button");
			builder.AddAttribute(35, "class", "pos-link credit-note-date-invoice");
			builder.AddAttribute(36, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => DateChanged.InvokeAsync(invoiceDate)));
			builder.AddContent(37, T["Fakturaens dato"]);
			builder.CloseElement();
			builder.AddMarkupContent(38, "\r\n\t\t\t\t");
			builder.OpenElement(39, "button");
			builder.AddAttribute(40, "class", "pos-link credit-note-date-today");
			// DateTimeOffset.Now.Date is today's midnight with an unspecified kind, so the new
			// value carries the local offset.
			builder.AddAttribute(41, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => DateChanged.InvokeAsync(new DateTimeOffset(DateTimeOffset.Now.Date))));
			builder.AddContent(42, T["I dag"]);
			builder.CloseElement();
			builder.CloseElement();
		}
		builder.CloseElement();
	}
}
