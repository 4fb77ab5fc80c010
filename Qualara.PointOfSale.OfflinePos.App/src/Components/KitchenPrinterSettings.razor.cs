/*
 * Renders the kitchen printer settings by hand through a Blazor render tree. When no printer is
 * chosen and the user has not opened setup, it shows only a collapsed row with a setup button;
 * otherwise it shows the current printer, discovery lists per connector, a network address form, a
 * remove link and a feedback line. Discovered printers from every connector are held together in
 * one list, and each connector's section shows only the entries whose Kind matches it. The
 * injected KitchenPrinter holds the current choice, and the handlers here change it through
 * Choose.
 */
using Qualara.PointOfSale.OfflinePos.App.Printing;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Shared.Printing;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>Valg og test af køkkenprinteren.</summary>
public class KitchenPrinterSettings : ComponentBase
{
	[Inject] private KitchenPrinter Kitchen { get; set; } = default!;
	[Inject] private UiErrors Errors { get; set; } = default!;
	[Inject] private Texts T { get; set; } = default!;

	/// <summary>
	/// _open keeps the full form visible while no printer is chosen, _busy disables the test button
	/// during a print, and _ok picks the hint or error style for _message.
	/// </summary>
	private bool _open, _busy, _ok;
	private string? _message;
	private string _networkAddress = "";
	/// <summary>
	/// Filled by FindAsync, which replaces only the entries of the searched connector's Kind and
	/// keeps the rest.
	/// </summary>
	private IReadOnlyList<PrinterChoice> _found = Array.Empty<PrinterChoice>();

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "h3");
		builder.AddContent(1, T["Køkkenprinter"]);
		builder.CloseElement();

		// The collapsed view ends rendering early. Its sequence numbers do not overlap with those
		// used below, so the renderer can tell the two layouts apart when diffing.
		if (Kitchen.Current is null && !_open)
		{
			builder.OpenElement(2, "div");
			builder.AddAttribute(3, "class", "pos-settings-row");
			builder.OpenElement(4, "span");
			builder.AddContent(5, T["Køkkenbon"]);
			builder.CloseElement();
			builder.AddMarkupContent(6, "\r\n\t\t");
			builder.OpenElement(7, "strong");
			builder.AddContent(8, T["Ingen køkkenprinter"]);
			builder.CloseElement();
			builder.AddMarkupContent(9, "\r\n\t\t");
			builder.OpenElement(10, "button");
			builder.AddAttribute(11, "class", "pos-secondary");
			builder.AddAttribute(12, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Open));
			builder.AddContent(13, T["Opsæt"]);
			builder.CloseElement();
			builder.CloseElement();
			return;
		}

		builder.OpenElement(14, "div");
		builder.AddAttribute(15, "class", "pos-settings-row");
		builder.OpenElement(16, "span");
		builder.AddContent(17, T["Printer"]);
		builder.CloseElement();
		builder.AddMarkupContent(18, "\r\n\t\t");
		builder.OpenElement(19, "strong");
		builder.AddContent(20, Kitchen.Current?.Name ?? T["Ingen valgt"]);
		builder.CloseElement();
		if (Kitchen.Current is not null)
		{
			builder.OpenElement(21, "button");
			builder.AddAttribute(22, "class", "pos-secondary");
			builder.AddAttribute(23, "disabled", _busy);
			builder.AddAttribute(24, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, TestAsync));
			builder.AddContent(25, T["Testudskrift"]);
			builder.CloseElement();
		}
		builder.CloseElement();

		// Connectors without a Source get no row, which is why Source is read below without a null
		// check.
		foreach (var connector in Kitchen.Connectors.Where(it => it.Source is not null))
		{
			builder.OpenElement(26, "div");
			builder.AddAttribute(27, "class", "pos-settings-row");
			builder.OpenElement(28, "span");
			builder.AddContent(29, connector.Source.Title);
			builder.CloseElement();
			builder.AddMarkupContent(30, "\r\n\t\t\t");
			builder.OpenElement(31, "div");
			builder.AddAttribute(32, "class", "pos-printer-list");
			foreach (var found in _found.Where(it => it.Kind == connector.Kind))
			{
				builder.OpenElement(33, "button");
				// The chosen entry is matched by Address, not by reference, so a printer found
				// again in a later search still shows as chosen.
				builder.AddAttribute(34, "class", found.Address == Kitchen.Current?.Address ? "pos-chosen" : "");
				// Each iteration's found is captured separately, so every button chooses its own
				// printer.
				builder.AddAttribute(35, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Kitchen.Choose(found)));
				builder.AddContent(36, found.Name);
				builder.CloseElement();
			}
			builder.CloseElement();
			builder.AddMarkupContent(37, "\r\n\t\t\t");
			builder.OpenElement(38, "button");
			builder.AddAttribute(39, "class", "pos-secondary");
			builder.AddAttribute(40, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => FindAsync(connector)));
			builder.AddContent(41, T["Find"]);
			builder.CloseElement();
			builder.CloseElement();
		}

		builder.OpenElement(42, "form");
		builder.AddAttribute(43, "class", "pos-settings-row");
		builder.AddAttribute(44, "onsubmit", EventCallback.Factory.Create<EventArgs>(this, ChooseNetwork));
		builder.OpenElement(45, "span");
		builder.AddContent(46, T["Netværksprinter"]);
		builder.CloseElement();
		builder.AddMarkupContent(47, "\r\n\t\t");
		builder.OpenElement(48, "input");
		builder.AddAttribute(49, "class", "pos-field");
		builder.AddAttribute(50, "placeholder", T["192.168.1.70 (port 9100)"]);
		builder.AddAttribute(51, "autocomplete", "off");
		builder.AddAttribute(52, "data-scan", "field");
		builder.AddAttribute(53, "value", BindConverter.FormatValue(_networkAddress));
		// Together with the value attribute, this binder gives two-way binding.
		// SetUpdatesAttributeName tells the renderer that onchange updates value, so what is typed
		// stays in step with _networkAddress.
		builder.AddAttribute(54, "onchange", EventCallback.Factory.CreateBinder(this, SetNetworkAddress, _networkAddress));
		builder.SetUpdatesAttributeName("value");
		builder.CloseElement();
		builder.AddMarkupContent(55, "\r\n\t\t");
		builder.OpenElement(56, "button");
		builder.AddAttribute(57, "type", "submit");
		builder.AddAttribute(58, "class", "pos-secondary");
		builder.AddContent(59, T["Brug"]);
		builder.CloseElement();
		builder.CloseElement();
		builder.AddMarkupContent(60, "\r\n\t");

		builder.OpenElement(61, "p");
		builder.AddAttribute(62, "class", "pos-hint");
		builder.AddContent(63, T["Salg med produkter, der skal i produktion (indstillingen \"Print til produktion ved salgsafslutning\" på produktet eller dets kategori i Sapera), udskriver en køkkenbon her uden priser."]);
		builder.CloseElement();

		if (Kitchen.Current is not null)
		{
			builder.OpenElement(64, "button");
			builder.AddAttribute(65, "class", "pos-link");
			builder.AddAttribute(66, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Remove));
			builder.AddContent(67, T["Fjern køkkenprinteren"]);
			builder.CloseElement();
		}

		if (_message is not null)
		{
			builder.OpenElement(68, "p");
			builder.AddAttribute(69, "class", _ok ? "pos-hint" : "pos-error");
			builder.AddContent(70, _message);
			builder.CloseElement();
		}
	}

	/// <summary>
	/// Only sets the flag. The re-render after the click then takes the full branch even though
	/// Current is still null.
	/// </summary>
	private void Open() => _open = true;

	private void SetNetworkAddress(string? value) => _networkAddress = value!;

	/// <summary>
	/// With Current cleared and _open reset, the next render falls back to the collapsed row.
	/// </summary>
	private void Remove()
	{
		Kitchen.Choose(null);
		_open = false;
	}

	/// <summary>
	/// Example: if _found holds two entries of kind A and one of kind B, and the kind A connector
	/// now returns one printer, the result is the B entry followed by that one new A entry. An
	/// empty result sets the source's no-printers text as the message. Any other success clears the
	/// message.
	/// </summary>
	private async Task FindAsync(IPrinterConnector connector)
	{
		try
		{
			var printers = await connector.FindAsync();
			_found = _found.Where(it => it.Kind != connector.Kind).Concat(printers).ToList();
			_message = printers.Count == 0 ? connector.Source?.NoneFound : null;
			_ok = true;
		}
		catch (Exception ex) when (ex is not OutOfMemoryException)
		{
			// Report turns the exception into the text shown. OutOfMemoryException is left to
			// propagate.
			_message = Errors.Report(ex);
			_ok = false;
		}
	}

	/// <summary>
	/// A blank or whitespace-only address is ignored without a message. Otherwise the trimmed
	/// address becomes the choice's address and also appears in its display name.
	/// </summary>
	private void ChooseNetwork()
	{
		var address = (_networkAddress ?? "").Trim();
		if (address.Length > 0)
			Kitchen.Choose(new PrinterChoice("network", address, T.Format("Netværk {0}", address)));
	}

	/// <summary>
	/// The lines, including the markup tokens, are passed as they are to PrintAsync. A null result
	/// means success, and any other result is shown as the error.
	/// </summary>
	private async Task TestAsync()
	{
		_busy = true;
		var error = await Kitchen.PrintAsync(
		[
			"<c>", "<b>KØKKEN<\\b>", "Testudskrift", "Æ Ø Å æ ø å", "<\\c>", "{line}",
			"<b>1 × Pizza Margherita<\\b>", "   + Pepperoni", "   - Løg",
			"{line}", "{cut}",
		]);
		_message = error ?? T["Testudskriften er sendt til køkkenprinteren."];
		_ok = error is null;
		_busy = false;
	}
}
