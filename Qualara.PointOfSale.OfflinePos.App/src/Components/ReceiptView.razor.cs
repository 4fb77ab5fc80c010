/*
 * Converts the receipt template lines into logo, rule, cut, barcode and styled text entries, and
 * shows them in an overlay with print and close buttons. The entry list is rebuilt from Lines
 * whenever parameters are set, while printing sends the raw Lines, so the screen and the printer
 * work from the same input. Centring and bold carry over from one template line to the next until
 * they are closed, so Render walks the lines in order and keeps that state between them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Qualara.PointOfSale.OfflinePos.App.Printing;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>
/// The receipt as the kiosk printer spells it out: logo, rule, cut, a barcode as a barcode,
/// `<c>text</c>` centred. The same lines go to the printer.
/// </summary>
public partial class ReceiptView : ComponentBase
{
	[Inject] private ReceiptPrinter Printer { get; set; } = null!;
	[Inject] private IJSRuntime Js { get; set; } = null!;
	[Inject] private UiErrors Errors { get; set; } = null!;
	[Inject] private Texts T { get; set; } = null!;

	[Parameter][EditorRequired] public IReadOnlyList<string> Lines { get; set; } = Array.Empty<string>();
	[Parameter][EditorRequired] public EventCallback OnClose { get; set; }
	[Parameter] public string CloseText { get; set; } = "Ny ekspedition";

	/// <summary>Buttons shown in the row with print and close — for one last reprint of a sale.</summary>
	[Parameter] public RenderFragment? Actions { get; set; }

	/// <summary>`<c>`, `<l>` and `<b>` style their part of the line; these are the markers the receipt templates use.</summary>
	private static readonly System.Text.RegularExpressions.Regex Markup = new(
		@"<c>|<\\c>|</c>|<b>|<\\b>|</b>|<l>|</l>|<\\l>|\{cut\}|<font[^>]*>|<\\font>|<space[^>]*>|<right>|<\\right>|\{logo\}|\{line\}|\{barcode(?<plain>-plain)?(?::(?<code>[^}]*))?\}",
		System.Text.RegularExpressions.RegexOptions.IgnoreCase);

	/// <summary>
	/// This is null after a successful kiosk print and otherwise holds the printer's error text,
	/// which is shown in the action row.
	/// </summary>
	private string? _printError;
	private IReadOnlyList<RenderedLine> _rendered = Array.Empty<RenderedLine>();

	protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
	{
		__builder.OpenElement(0, "div");
		__builder.AddAttribute(1, "class", (string?)("pos-overlay"));
		// A click on the backdrop closes the receipt, and the inner dialog stops propagation so
		// that clicks on the receipt itself don't close it.
		__builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>((object?)this, OnClose));
		__builder.OpenElement(3, "div");
		__builder.AddAttribute(4, "class", (string?)("pos-receipt-dialog"));
		__builder.AddEventStopPropagationAttribute(5, "onclick", true);
		__builder.OpenElement(6, "div");
		__builder.AddAttribute(7, "class", (string?)("pos-receipt"));
		__builder.AddAttribute(8, "id", (string?)("pos-receipt"));

		foreach (var line in _rendered)
		{
			switch (line.Kind)
			{
				case LineKind.Logo:
					__builder.AddMarkupContent(9, "<div class=\"pos-receipt-logo\">LOGO</div>");
					break;
				case LineKind.Rule:
					__builder.AddMarkupContent(10, "<hr>");
					break;
				case LineKind.Cut:
					__builder.AddMarkupContent(11, "<div class=\"pos-receipt-cut\">✂</div>");
					break;
				case LineKind.Barcode:
					__builder.OpenElement(12, "div");
					__builder.AddAttribute(13, "class", (string?)("pos-receipt-barcode"));
					__builder.OpenElement(14, "span");
					__builder.AddAttribute(15, "class", (string?)("pos-receipt-bars"));
					// The hash of the barcode text is reduced to 0–8 and passed to CSS as a
					// variable. Because string hashes are randomized per process in .NET, the same
					// code can get a different pattern after a restart.
					__builder.AddAttribute(16, "style", (string?)("--seed: " + (Math.Abs(line.Text.GetHashCode()) % 9)));
					__builder.CloseElement();

					// A plain barcode shows its bars only; otherwise its text follows in a second
					// span.
					if (!line.IsPlain)
					{
						__builder.OpenElement(17, "span");
						__builder.AddContent(18, (object?)line.Text);
						__builder.CloseElement();
					}

					__builder.CloseElement();
					break;
				default:
					__builder.OpenElement(19, "div");
					// Both style classes are optional, so an unstyled line gets only a space as
					// its class.
					__builder.AddAttribute(20, "class", (string?)((line.Center ? "pos-receipt-center" : "") + " " + (line.Bold ? "pos-receipt-bold" : "")));
					__builder.AddContent(21, (object?)(line.Text.Length == 0 ? " " : line.Text));
					__builder.CloseElement();
					break;
			}
		}

		__builder.CloseElement();
		__builder.AddMarkupContent(22, "\r\n\t\t");
		__builder.OpenElement(23, "div");
		__builder.AddAttribute(24, "class", (string?)("pos-actions"));

		if (_printError != null)
		{
			__builder.OpenElement(25, "span");
			__builder.AddAttribute(26, "class", (string?)("pos-error"));
			__builder.AddContent(27, (object?)_printError);
			__builder.CloseElement();
		}

		__builder.AddContent(28, Actions);
		__builder.AddMarkupContent(29, "\r\n\t\t\t");
		__builder.OpenElement(30, "button");
		__builder.AddAttribute(31, "class", (string?)("pos-secondary"));
		__builder.AddAttribute(32, "onclick", EventCallback.Factory.Create<MouseEventArgs>((object?)this, PrintAsync));
		__builder.AddContent(33, (object?)T["Udskriv"]);
		__builder.CloseElement();
		__builder.AddMarkupContent(34, "\r\n\t\t\t");
		__builder.OpenElement(35, "button");
		__builder.AddAttribute(36, "class", (string?)("pos-primary"));
		__builder.AddAttribute(37, "data-hotkey", (string?)("Escape"));
		__builder.AddAttribute(38, "onclick", EventCallback.Factory.Create<MouseEventArgs>((object?)this, OnClose));
		__builder.AddContent(39, (object?)CloseText);
		__builder.CloseElement();
		__builder.CloseElement();
		__builder.CloseElement();
		__builder.CloseElement();
	}

	/// <summary>
	/// This runs on every parameter update, including the first, so _rendered always matches the
	/// current Lines.
	/// </summary>
	protected override void OnParametersSet() => _rendered = Render(Lines);

	private async Task PrintAsync()
	{
		// Without a kiosk printer the browser's print dialog prints the receipt view.
		if (Printer.Current == null)
		{
			await Js.InvokeVoidAsync("print");
			return;
		}

		// The printer gets the raw template lines with their markers. Its result replaces any
		// earlier error, so a successful retry clears the message.
		_printError = await Printer.PrintAsync(Lines);
	}

	/// <summary>One template line, marked up: a logo, a rule, a cut, a barcode or some text.</summary>
	private sealed record RenderedLine(LineKind Kind, string Text, bool Center, bool Bold)
	{
		/// <summary>A barcode shown as bars only, without its digits.</summary>
		public bool IsPlain { get; init; }
	}

	private enum LineKind { Text = 1, Logo, Rule, Barcode, Cut }

	/// <summary>Lines as the kiosk prints them: <c>&lt;c&gt;</c> centres what follows till it's closed; a line of nothing but markers adds no text line.</summary>
	private static List<RenderedLine> Render(IReadOnlyList<string> lines)
	{
		var rendered = new List<RenderedLine>();
		// center and bold carry over from line to line, while lineCentered and lineBold hold the
		// style of the current line.
		bool center = false;
		bool bold = false;

		foreach (var line in lines)
		{
			var text = new System.Text.StringBuilder();
			// A line is styled if the style was on when the line began or if an opener appears
			// anywhere in it; a closer affects only later lines. For example, "<c>Total</c>"
			// renders "Total" centred and leaves the next line uncentred.
			bool lineCentered = center;
			bool lineBold = bold;
			bool marked = false;
			int done = 0;

			// done marks where the last marker ended, so the text between markers is copied and
			// the markers themselves are cut out.
			foreach (System.Text.RegularExpressions.Match marker in Markup.Matches(line))
			{
				text.Append(line, done, marker.Index - done);
				done = marker.Index + marker.Length;
				marked = true;

				// The regex ignores case and the switch compares lower-cased values, so "<C>" acts
				// like "<c>", and both backslash and slash closers are accepted.
				switch (marker.Value.ToLowerInvariant())
				{
					case "<c>":
						center = lineCentered = true;
						break;
					case @"<\c>":
					case "</c>":
						center = false;
						break;
					case "<b>":
					case "<l>":
						bold = lineBold = true;
						break;
					case @"<\l>":
					case "</l>":
						bold = false;
						break;
					// Logo, rule, cut and barcode entries are added as soon as their marker is
					// seen, so they come before the line's own text entry. For example, "Bye
					// {cut}" yields a Cut entry followed by the text "Bye ".
					case "{logo}":
						rendered.Add(new RenderedLine(LineKind.Logo, "", true, false));
						break;
					case "{line}":
						rendered.Add(new RenderedLine(LineKind.Rule, "", false, false));
						break;
					case "{cut}":
						rendered.Add(new RenderedLine(LineKind.Cut, "", false, false));
						break;
					case @"<\b>":
					case "</b>":
						bold = false;
						break;
					default:
						// "{barcode-plain:123}" gives code "123" with IsPlain true, while
						// "{barcode}" gives an empty code because the group didn't match. Font,
						// space and right markers also land here and are dropped without any
						// styling.
						if (marker.Value.ToLowerInvariant().StartsWith("{barcode"))
							rendered.Add(new RenderedLine(LineKind.Barcode, marker.Groups["code"].Value, true, false)
							{
								IsPlain = marker.Groups["plain"].Success,
							});
						break;
				}
			}

			// Copies whatever follows the last marker, or the whole line when it had no markers.
			text.Append(line, done, line.Length - done);

			// Only lines that had a marker are skipped when blank. An unmarked empty or whitespace
			// line still becomes a text entry, so blank lines stay on the receipt.
			if (marked && text.ToString().Trim().Length == 0)
				continue;

			rendered.Add(new RenderedLine(LineKind.Text, text.ToString(), lineCentered, lineBold));
		}

		return rendered;
	}
}
