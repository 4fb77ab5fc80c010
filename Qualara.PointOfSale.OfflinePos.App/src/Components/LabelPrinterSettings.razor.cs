/*
 * Renders a settings panel for choosing and testing a label printer, built by hand as a render
 * tree instead of Razor markup. Each connector that has a Source gets its own row with a Find
 * button; found printers are kept in one shared list, and clicking one passes it to the injected
 * LabelPrinter service. A network address can also be typed in and used directly. Handlers store
 * results in _message and _ok, which the last block of the render shows as a hint or an error
 * line.
 */
namespace Qualara.PointOfSale.OfflinePos.App.Components;

using System.Linq;
using Qualara.PointOfSale.OfflinePos.App.Printing;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Shared.Printing;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

public class LabelPrinterSettings : ComponentBase
{
    /// <summary>
    /// Layout text compared against Labels.Format.Template to tell whether the store has its own
    /// label template or is using this default.
    /// </summary>
    private const string StandardTemplate =
        "<c>\n<b>\n{DisplayName}\n<\\b>\n{barcode height=10 width=44}\n<font size=14>\n<b>\nkr. {SalesPrice}\n<\\b>\n<\\font>\n<\\c>";

    [Inject] private LabelPrinter Labels { get; set; } = default!;
    [Inject] private UiErrors Errors { get; set; } = default!;
    [Inject] private Texts T { get; set; } = default!;

    /// <summary>
    /// Printers found by every connector, mixed together and filtered by Kind when each connector's
    /// row is drawn.
    /// </summary>
    private readonly List<PrinterChoice> _found = new();
    private string? _networkAddress;
    private string? _message;
    /// <summary>
    /// Decides whether _message is styled as a hint (true) or an error (false).
    /// </summary>
    private bool _ok;
    /// <summary>
    /// True while a test label is being sent, which disables the test button so it can't be clicked
    /// twice.
    /// </summary>
    private bool _printing;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Sequence numbers are fixed per source position for Blazor's diffing, so lines inside
        // loops reuse the same numbers on every pass and must not be renumbered by iteration.
        builder.OpenElement(0, "h3");
        builder.AddContent(1, T["Labelprinter"]);
        builder.CloseElement();
        builder.AddMarkupContent(2, "\r\n");
        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "pos-settings-row");
        builder.OpenElement(5, "span");
        builder.AddContent(6, T["Printer"]);
        builder.CloseElement();
        builder.AddMarkupContent(7, "\r\n\t");
        builder.OpenElement(8, "strong");
        builder.AddContent(9, Labels.Current?.Name ?? T["Ingen"]);
        builder.CloseElement();
        // The test button only appears once a printer has been chosen, because there is nothing to
        // print to before then.
        if (Labels.Current != null)
        {
            builder.OpenElement(10, "button");
            builder.AddAttribute(11, "class", "pos-secondary");
            builder.AddAttribute(12, "disabled", _printing);
            builder.AddAttribute(13, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, TestPrintAsync));
            builder.AddContent(14, T["Testlabel"]);
            builder.CloseElement();
        }
        builder.CloseElement();

        // Connectors without a Source are skipped because the row needs its Title and Hint.
        foreach (var connector in Labels.Connectors.Where(it => it.Source != null))
        {
            builder.OpenElement(15, "div");
            builder.AddAttribute(16, "class", "pos-settings-row");
            builder.OpenElement(17, "span");
            builder.AddContent(18, connector.Source.Title);
            builder.CloseElement();
            builder.AddMarkupContent(19, "\r\n\t\t");
            builder.OpenElement(20, "div");
            builder.AddAttribute(21, "class", "pos-printer-list");
            foreach (var found in _found.Where(it => it.Kind == connector.Kind))
            {
                builder.OpenElement(22, "button");
                // Marks the button of the chosen printer by comparing addresses, so a printer
                // re-found by a later search is still shown as chosen.
                builder.AddAttribute(23, "class", found.Address == Labels.Current?.Address ? "pos-chosen" : "");
                builder.AddAttribute(24, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Choose(found)));
                builder.AddContent(25, found.Name);
                builder.CloseElement();
            }
            // The connector's hint stands in for the list only when none of its kind has been
            // found yet.
            if (!_found.Any(it => it.Kind == connector.Kind))
            {
                builder.OpenElement(26, "span");
                builder.AddAttribute(27, "class", "pos-hint");
                builder.AddContent(28, connector.Source.Hint);
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.AddMarkupContent(29, "\r\n\t\t");
            builder.OpenElement(30, "button");
            builder.AddAttribute(31, "class", "pos-secondary");
            builder.AddAttribute(32, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => FindAsync(connector)));
            builder.AddContent(33, T["Find"]);
            builder.CloseElement();
            builder.CloseElement();
        }

        builder.OpenElement(34, "form");
        builder.AddAttribute(35, "class", "pos-settings-row");
        builder.AddAttribute(36, "onsubmit", EventCallback.Factory.Create<EventArgs>(this, ChooseNetwork));
        builder.OpenElement(37, "span");
        builder.AddContent(38, T["Netværk"]);
        builder.CloseElement();
        builder.AddMarkupContent(39, "\r\n\t");
        builder.OpenElement(40, "input");
        builder.AddAttribute(41, "class", "pos-field");
        builder.AddAttribute(42, "placeholder", T["192.168.1.60 (port 9100)"]);
        builder.AddAttribute(43, "autocomplete", "off");
        builder.AddAttribute(44, "data-scan", "field");
        builder.AddAttribute(45, "value", BindConverter.FormatValue(_networkAddress));
        // The binder writes the field only on change, and ChooseNetwork reads that stored value
        // when the form is submitted.
        builder.AddAttribute(46, "onchange", EventCallback.Factory.CreateBinder(this, SetNetworkAddress, _networkAddress));
        builder.SetUpdatesAttributeName("value");
        builder.CloseElement();
        builder.AddMarkupContent(47, "\r\n\t");
        builder.OpenElement(48, "button");
        builder.AddAttribute(49, "type", "submit");
        builder.AddAttribute(50, "class", "pos-secondary");
        builder.AddContent(51, T["Brug"]);
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(52, "\r\n");

        builder.OpenElement(53, "div");
        builder.AddAttribute(54, "class", "pos-settings-row");
        builder.OpenElement(55, "span");
        builder.AddContent(56, T["Opløsning"]);
        builder.CloseElement();
        builder.AddMarkupContent(57, "\r\n\t");
        builder.OpenElement(58, "strong");
        // Only 12 dots per mm is shown as the higher resolution; any other value shows the lower
        // label.
        builder.AddContent(59, Labels.DotsPerMm == 12 ? T["300 dpi"] : T["203 dpi"]);
        builder.CloseElement();
        builder.AddMarkupContent(60, "\r\n\t");
        builder.OpenElement(61, "button");
        builder.AddAttribute(62, "class", "pos-secondary");
        builder.AddAttribute(63, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ToggleResolution));
        builder.AddContent(64, T["Skift"]);
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(65, "\r\n");

        builder.OpenElement(66, "div");
        builder.AddAttribute(67, "class", "pos-settings-row");
        builder.OpenElement(68, "span");
        builder.AddContent(69, T["Layout"]);
        builder.CloseElement();
        builder.AddMarkupContent(70, "\r\n\t");
        builder.OpenElement(71, "span");
        builder.AddAttribute(72, "class", "pos-hint");
        builder.AddContent(73, Labels.Format.WidthMm);
        builder.AddMarkupContent(74, " × ");
        builder.AddContent(75, Labels.Format.HeightMm);
        builder.AddMarkupContent(76, " mm · ");
        // Plain string equality: a store template that differs from the default by even one
        // character is reported as the store's own.
        builder.AddContent(77, Labels.Format.Template == StandardTemplate
            ? T["standardlayout (butikken har ingen labelskabelon i Sapera)"]
            : T["butikkens labelskabelon fra Sapera (Indstillinger → Labels → direkte print)"]);
        builder.AddContent(78, Labels.Format.IsDirectPrintUsedInSapera
            ? ""
            : T[". Direkte print er slået fra i Sapera, så butikkens andre labels kommer fra en rapport; kassen bruger skabelonen, fordi den skal kunne printe offline."]);
        builder.CloseElement();
        builder.AddMarkupContent(79, "\r\n\t<span></span>");
        builder.CloseElement();

        if (Labels.Current != null)
        {
            builder.OpenElement(80, "button");
            builder.AddAttribute(81, "class", "pos-link");
            builder.AddAttribute(82, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, RemovePrinter));
            builder.AddContent(83, T["Fjern labelprinteren"]);
            builder.CloseElement();
        }
        if (_message != null)
        {
            builder.OpenElement(84, "p");
            builder.AddAttribute(85, "class", _ok ? "pos-hint" : "pos-error");
            builder.AddContent(86, _message);
            builder.CloseElement();
        }
    }

    /// <summary>
    /// Runs one connector's search and merges its results into the shared list.
    /// </summary>
    private async Task FindAsync(IPrinterConnector connector)
    {
        _message = null;
        try
        {
            var found = await connector.FindAsync();
            // Only this connector's earlier results are replaced, so results from the other
            // connectors stay listed.
            _found.RemoveAll(it => it.Kind == connector.Kind);
            _found.AddRange(found);
            if (found.Count == 0)
            {
                // An empty search shows the connector's own "none found" text; if there is no
                // Source, the message stays null and nothing is shown.
                _message = connector.Source?.NoneFound;
            }
        }
        catch (Exception ex) when (ex is not OutOfMemoryException)
        {
            _ok = false;
            _message = Errors.Report(ex, "FindAsync");
        }
    }

    private void Choose(PrinterChoice printer)
    {
        // The service call comes before the confirmation text is set, so an exception from Choose
        // leaves the earlier message in place.
        Labels.Choose(printer);
        _ok = true;
        _message = T.Format("{0} er valgt som labelprinter.", printer.Name);
    }

    private void ChooseNetwork()
    {
        var address = (_networkAddress ?? "").Trim();
        if (address.Length > 0)
        {
            // A typed address becomes a PrinterChoice of kind "network", using the address itself
            // as its identity.
            Choose(new PrinterChoice("network", address, T.Format("Netværk {0}", address)));
        }
    }

    private void SetNetworkAddress(string? value)
    {
        _networkAddress = value;
    }

    private void ToggleResolution()
    {
        // Switches between 12 and 8 dots per mm: 12 becomes 8, 8 becomes 12, and any other value,
        // such as 10, becomes 12.
        Labels.DotsPerMm = Labels.DotsPerMm == 12 ? 8 : 12;
    }

    private void RemovePrinter()
    {
        // Passing null to Choose clears the current printer, which hides the test and remove
        // buttons on the next render.
        Labels.Choose(null);
    }

    private async Task TestPrintAsync()
    {
        _printing = true;
        // A null result means the test label was sent; any other string is the error text to show.
        var message = await Labels.PrintTestAsync();
        _printing = false;
        // _ok is derived from that same result, so the message is styled as an error exactly when
        // the service returned one.
        _ok = message == null;
        _message = message ?? T["Testlabel sendt til printeren."];
    }
}
