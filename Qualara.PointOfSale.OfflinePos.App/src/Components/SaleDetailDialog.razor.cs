/*
 * Renders a modal overlay for one completed sale. It shows a header (number, time, names, total),
 * the sale lines with per-line return steppers, the payments and a row of actions. Chosen return
 * quantities live in a reference-keyed map and leave the component only through OnReturn. Closing
 * and showing the receipt are also handed to the parent through callbacks. When the summary has a
 * SaperaId, the receipt can be mailed through SalesHistory and the sale printed as an invoice
 * through ReportPrints. The invoice is sent to LogicalPrinters or, if it cannot print, shown as an
 * inline PDF, with busy flags and message fields carrying each outcome into the next render.
 */
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.App.Printing;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

public class SaleDetailDialog : ComponentBase
{
	/// <summary>
	/// Return quantity chosen per sale line, compared by reference so two lines with equal contents
	/// still count separately; a missing key means zero, and Choose and SelectAll keep every value
	/// within 0..Returnable.
	/// </summary>
	private readonly Dictionary<SaleDetailLine, decimal> _chosen = new(ReferenceEqualityComparer.Instance);
	private string _email = "";
	/// <summary>
	/// _mailing toggles the email form; _sending and _printing disable their buttons while a call
	/// is awaited; _mailSent and _invoiceFailed pick hint or error styling for the matching
	/// message.
	/// </summary>
	private bool _mailing, _sending, _mailSent, _printing, _invoiceFailed;
	private string? _mailMessage, _invoiceMessage, _invoicePreview;
	/// <summary>
	/// Reports fetched for the invoice picker; the picker renders only when more than one is
	/// present, and the list is cleared after a document is obtained.
	/// </summary>
	private IReadOnlyList<(int ReportId, string Name)>? _saleReports;
	/// <summary>
	/// Report chosen in the picker, preset to the first report when the list is loaded.
	/// </summary>
	private int _saleReportId;

	/// <summary>
	/// Fixes number formatting regardless of machine culture, e.g. 1234.5 with "N2" renders as
	/// "1.234,50".
	/// </summary>
	private static readonly System.Globalization.CultureInfo Danish = System.Globalization.CultureInfo.GetCultureInfo("da-DK");

	[Parameter, EditorRequired] public SaleDetail Detail { get; set; } = default!;
	[Parameter, EditorRequired] public EventCallback OnClose { get; set; }
	[Parameter, EditorRequired] public EventCallback<IReadOnlyList<(SaleDetailLine Line, decimal Quantity)>> OnReturn { get; set; }
	[Parameter, EditorRequired] public EventCallback<IReadOnlyList<string>> OnReceipt { get; set; }

	[Inject] private LogicalPrinters PrintRouter { get; set; } = default!;
	[Inject] private ReportPrints Reports { get; set; } = default!;
	[Inject] private SalesHistory History { get; set; } = default!;
	[Inject] private Shared.Components.UiErrors Errors { get; set; } = default!;
	[Inject] private Store.Localization.Texts T { get; set; } = default!;

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "div");
		builder.AddAttribute(1, "class", "pos-overlay");
		builder.OpenElement(2, "div");
		builder.AddAttribute(3, "class", "pos-dialog pos-sale-detail");
		// Stops clicks inside the dialog from bubbling to handlers on the surrounding overlay.
		builder.AddEventStopPropagationAttribute(4, "onclick", true);

		builder.OpenElement(5, "div");
		builder.AddAttribute(6, "class", "pos-page-head");
		builder.OpenElement(7, "div");
		builder.OpenElement(8, "h2");
		builder.AddContent(9, T.Format("Salg {0}", Detail.Summary.Number));
		builder.CloseElement();
		builder.AddMarkupContent(10, "\n\t\t\t\t");
		builder.OpenElement(11, "div");
		builder.AddAttribute(12, "class", "pos-muted");
		// Converts to the machine's local time zone, and uses the invariant culture so the
		// pattern's separators are emitted exactly as written.
		builder.AddContent(13, Detail.Summary.CompletedAt.LocalDateTime.ToString("dd-MM-yyyy HH:mm", System.Globalization.CultureInfo.InvariantCulture));
		// Keeps only the non-blank names, each prefixed with a middle dot, so missing names leave
		// no empty separators; e.g. operator "A", no customer and register "K1" give " · A · K1".
		builder.AddContent(14, string.Concat(
			new[] { Detail.Summary.OperatorName, Detail.Summary.CustomerName, Detail.Summary.CashRegisterName }
				.Where(it => !string.IsNullOrWhiteSpace(it))
				.Select(it => " · " + it)));
		builder.CloseElement();
		builder.CloseElement();
		builder.AddMarkupContent(15, "\n\t\t\t");
		builder.OpenElement(16, "strong");
		builder.AddAttribute(17, "class", "pos-history-total");
		builder.AddContent(18, Detail.Summary.Total.ToString("N2", Danish));
		builder.CloseElement();
		builder.CloseElement();
		builder.AddMarkupContent(19, "\n\n\t\t");

		builder.OpenElement(20, "div");
		builder.AddAttribute(21, "class", "pos-card-section");
		builder.OpenElement(22, "div");
		builder.AddAttribute(23, "class", "pos-page-head");
		builder.OpenElement(24, "h4");
		builder.AddContent(25, T["Linjer"]);
		builder.CloseElement();
		// Same predicate as the per-line stepper and SelectAll, so the bulk button appears only
		// when at least one line can actually be chosen.
		if (Detail.Lines.Any(it => it.Returnable > 0 && it.IsKnownHere))
		{
			builder.OpenElement(26, "button");
			builder.AddAttribute(27, "class", "pos-link");
			builder.AddAttribute(28, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, SelectAll));
			builder.AddContent(29, T["Vælg alle til retur"]);
			builder.CloseElement();
		}
		builder.CloseElement();

		foreach (var line in Detail.Lines)
		{
			builder.OpenElement(30, "div");
			builder.AddAttribute(31, "class", "pos-draft-line");
			builder.OpenElement(32, "div");
			builder.OpenElement(33, "div");
			builder.AddAttribute(34, "class", "pos-history-number");
			builder.AddContent(35, line.Name);
			builder.CloseElement();
			builder.AddMarkupContent(36, "\n\t\t\t\t\t\t");
			builder.OpenElement(37, "div");
			builder.AddAttribute(38, "class", "pos-muted");
			builder.AddContent(39, line.Quantity.ToString("0.##", Danish));
			builder.AddMarkupContent(40, " stk. à ");
			builder.AddContent(41, line.UnitPricePaid.ToString("N2", Danish));
			if (line.Returned > 0)
			{
				builder.AddMarkupContent(42, " · ");
				builder.AddContent(43, line.Returned.ToString("0.##", Danish));
				builder.AddContent(44, " returneret");
			}
			// Lines not known on this register are shown but cannot be returned from here.
			if (!line.IsKnownHere)
				builder.AddContent(45, T["· findes ikke længere på kassen"]);
			builder.CloseElement();
			builder.CloseElement();

			// Lines without a stepper get an empty span instead, so each row still has an element
			// in the stepper's position.
			if (line.Returnable > 0 && line.IsKnownHere)
			{
				builder.OpenElement(46, "div");
				builder.AddAttribute(47, "class", "pos-qty");
				builder.OpenElement(48, "button");
				// These disabled bounds mirror the clamp in Choose, e.g. with Returnable 2 and 2
				// chosen the plus button is disabled.
				builder.AddAttribute(49, "disabled", Chosen(line) <= 0);
				builder.AddAttribute(50, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Choose(line, Chosen(line) - 1)));
				builder.AddMarkupContent(51, "−");
				builder.CloseElement();
				builder.AddMarkupContent(52, "\n\t\t\t\t\t\t\t");
				builder.OpenElement(53, "strong");
				builder.AddContent(54, Chosen(line).ToString("0.##", Danish));
				builder.CloseElement();
				builder.AddMarkupContent(55, "\n\t\t\t\t\t\t\t");
				builder.OpenElement(56, "button");
				builder.AddAttribute(57, "disabled", Chosen(line) >= line.Returnable);
				builder.AddAttribute(58, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Choose(line, Chosen(line) + 1)));
				builder.AddContent(59, "+");
				builder.CloseElement();
				builder.CloseElement();
			}
			else
			{
				builder.AddMarkupContent(60, "<span></span>");
			}

			builder.OpenElement(61, "span");
			builder.AddAttribute(62, "class", "pos-history-total");
			// Shows the full sold amount, quantity times unit price paid, not reduced by anything
			// already returned.
			builder.AddContent(63, (line.Quantity * line.UnitPricePaid).ToString("N2", Danish));
			builder.CloseElement();
			builder.CloseElement();
		}
		builder.CloseElement();

		if (Detail.Payments.Count > 0)
		{
			builder.OpenElement(64, "div");
			builder.AddAttribute(65, "class", "pos-card-section");
			builder.OpenElement(66, "h4");
			builder.AddContent(67, T["Betalinger"]);
			builder.CloseElement();
			builder.AddMarkupContent(68, "\n\t\t\t\t");
			builder.OpenElement(69, "div");
			builder.AddAttribute(70, "class", "pos-card-grid");
			foreach (var (method, amount) in Detail.Payments)
			{
				builder.OpenElement(71, "span");
				builder.AddContent(72, method);
				builder.CloseElement();
				builder.OpenElement(73, "strong");
				builder.AddContent(74, amount.ToString("N2", Danish));
				builder.CloseElement();
			}
			builder.CloseElement();
			builder.CloseElement();
		}

		if (_mailing)
		{
			builder.OpenElement(75, "div");
			builder.AddAttribute(76, "class", "pos-card-section sale-receipt-mail");
			builder.OpenElement(77, "label");
			builder.AddAttribute(78, "class", "pos-label");
			builder.AddContent(79, T["Mailadresse (tom: kundens)"]);
			builder.OpenElement(80, "input");
			builder.AddAttribute(81, "class", "pos-field sale-receipt-email");
			builder.AddAttribute(82, "type", "email");
			builder.AddAttribute(83, "value", BindConverter.FormatValue(_email));
			// The binder writes the typed address into _email on change; SetUpdatesAttributeName
			// tells the renderer this handler updates the value attribute.
			builder.AddAttribute(84, "onchange", EventCallback.Factory.CreateBinder(this, value => _email = value, _email));
			builder.SetUpdatesAttributeName("value");
			builder.CloseElement();
			builder.CloseElement();
			builder.AddMarkupContent(85, "\n\t\t\t\t");
			builder.OpenElement(86, "div");
			builder.AddAttribute(87, "class", "pos-card-actions");
			builder.OpenElement(88, "button");
			builder.AddAttribute(89, "class", "pos-primary sale-receipt-send");
			builder.AddAttribute(90, "disabled", _sending);
			builder.AddAttribute(91, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, SendReceiptAsync));
			builder.AddContent(92, T["Send"]);
			builder.CloseElement();
			builder.CloseElement();
			builder.CloseElement();
		}

		if (_mailMessage is not null)
		{
			builder.OpenElement(93, "p");
			// A successful send is shown as a hint, a returned problem or exception as an error.
			builder.AddAttribute(94, "class", (_mailSent ? "pos-hint" : "pos-error") + " sale-receipt-message");
			builder.AddContent(95, _mailMessage);
			builder.CloseElement();
		}

		if (_invoiceMessage is not null)
		{
			builder.OpenElement(96, "p");
			builder.AddAttribute(97, "class", (_invoiceFailed ? "pos-error" : "pos-hint") + " sale-invoice-message");
			builder.AddContent(98, _invoiceMessage);
			builder.CloseElement();
		}

		// With one or no report, ChooseInvoiceReportAsync prints directly and this picker never
		// shows.
		if (_saleReports is { Count: > 1 } reports)
		{
			builder.OpenElement(99, "div");
			builder.AddAttribute(100, "class", "pos-card-section sale-invoice-reports");
			builder.OpenElement(101, "label");
			builder.AddAttribute(102, "class", "pos-label");
			builder.AddContent(103, T["Rapport"]);
			builder.AddMarkupContent(104, "\n\t\t\t\t\t");
			builder.OpenElement(105, "select");
			builder.AddAttribute(106, "class", "pos-field sale-invoice-report");
			builder.AddAttribute(107, "value", BindConverter.FormatValue(_saleReportId));
			// The binder converts the selected option's value back to an int.
			builder.AddAttribute(108, "onchange", EventCallback.Factory.CreateBinder(this, value => _saleReportId = value, _saleReportId));
			builder.SetUpdatesAttributeName("value");
			foreach (var report in reports)
			{
				builder.OpenElement(109, "option");
				builder.AddAttribute(110, "value", report.ReportId);
				builder.AddContent(111, report.Name);
				builder.CloseElement();
			}
			builder.CloseElement();
			builder.CloseElement();
			builder.AddMarkupContent(112, "\n\t\t\t\t");
			builder.OpenElement(113, "div");
			builder.AddAttribute(114, "class", "pos-card-actions");
			builder.OpenElement(115, "button");
			builder.AddAttribute(116, "class", "pos-primary sale-invoice-report-print");
			builder.AddAttribute(117, "disabled", _printing);
			// The lambda reads _saleReportId when clicked, so the latest selection is printed.
			builder.AddAttribute(118, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => PrintAsInvoiceAsync(_saleReportId)));
			builder.AddContent(119, T["Udskriv"]);
			builder.CloseElement();
			builder.CloseElement();
			builder.CloseElement();
		}

		if (_invoicePreview is not null)
		{
			builder.OpenElement(120, "iframe");
			builder.AddAttribute(121, "class", "pos-pdf-preview sale-invoice-preview");
			// Data URI holding the PDF, built in PrintAsInvoiceAsync when no printer is available.
			builder.AddAttribute(122, "src", _invoicePreview);
			builder.AddAttribute(123, "title", T.Format("Salg {0}", Detail.Summary.Number));
			builder.CloseElement();
		}

		builder.OpenElement(124, "div");
		builder.AddAttribute(125, "class", "pos-actions");
		builder.OpenElement(126, "button");
		builder.AddAttribute(127, "class", "pos-secondary");
		builder.AddAttribute(128, "data-hotkey", "Escape");
		builder.AddAttribute(129, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClose));
		builder.AddContent(130, T["Luk"]);
		builder.CloseElement();
		builder.AddMarkupContent(131, "\n\t\t\t");
		builder.OpenElement(132, "button");
		builder.AddAttribute(133, "class", "pos-secondary");
		builder.AddAttribute(134, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ShowReceiptAsync));
		builder.AddContent(135, T["Vis kvittering"]);
		builder.CloseElement();
		// Mailing and invoice printing need the SaperaId; their handlers also return early without
		// it.
		if (Detail.Summary.SaperaId.HasValue)
		{
			builder.OpenElement(136, "button");
			builder.AddAttribute(137, "class", "pos-secondary sale-receipt-mail-open");
			builder.AddAttribute(138, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () =>
			{
				// Each toggle clears the previous mail result so a stale message does not linger.
				_mailing = !_mailing;
				_mailMessage = null;
			}));
			builder.AddContent(139, T["Send kvittering"]);
			builder.CloseElement();
			builder.OpenElement(140, "button");
			builder.AddAttribute(141, "class", "pos-secondary sale-invoice-print");
			builder.AddAttribute(142, "disabled", _printing);
			builder.AddAttribute(143, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ChooseInvoiceReportAsync));
			builder.AddContent(144, T["Udskriv som faktura"]);
			builder.CloseElement();
		}
		builder.OpenElement(145, "button");
		builder.AddAttribute(146, "class", "pos-primary");
		// Disabled while nothing is chosen; the label's count uses the current culture, e.g. 2
		// plus 1.5 chosen reads "3.5 stk." under an invariant culture.
		builder.AddAttribute(147, "disabled", _chosen.Values.Sum() == 0);
		builder.AddAttribute(148, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ReturnAsync));
		builder.AddMarkupContent(149, "Returnér ");
		builder.AddContent(150, _chosen.Values.Sum() == 0 ? "valgte" : $"{_chosen.Values.Sum():0.##} stk.");
		builder.CloseElement();
		builder.CloseElement();

		builder.CloseElement();
		builder.CloseElement();
	}

	/// <summary>
	/// Lines never chosen yield 0.
	/// </summary>
	private decimal Chosen(SaleDetailLine line) => _chosen.GetValueOrDefault(line);

	/// <summary>
	/// Clamps into 0..Returnable, so a click past either end is absorbed, e.g. Returnable 2 with 2
	/// chosen and +1 stays at 2; callers only pass lines with positive Returnable.
	/// </summary>
	private void Choose(SaleDetailLine line, decimal quantity) =>
		_chosen[line] = Math.Clamp(quantity, 0, line.Returnable);

	private void SelectAll()
	{
		// Sets each eligible line to its full returnable quantity and leaves other entries
		// untouched.
		foreach (var line in Detail.Lines.Where(it => it.Returnable > 0 && it.IsKnownHere))
			_chosen[line] = line.Returnable;
	}

	/// <summary>
	/// Entries stepped back to zero remain in the map but are filtered out; the selection itself is
	/// not cleared after the callback.
	/// </summary>
	private Task ReturnAsync() => OnReturn.InvokeAsync([
		.. _chosen.Where(it => it.Value > 0).Select(it => (Line: it.Key, Quantity: it.Value))
	]);

	/// <summary>
	/// A null result from SendReceiptAsync means success, a string is a problem to show; the form
	/// stays open on failure so the address can be corrected. The address is passed as typed, empty
	/// included.
	/// </summary>
	private async Task SendReceiptAsync()
	{
		if (Detail.Summary.SaperaId is not { } id) return;
		_sending = true;
		try
		{
			var problem = await History.SendReceiptAsync(id, _email);
			if (problem is not null)
				(_mailSent, _mailMessage) = (false, problem);
			else
				(_mailSent, _mailMessage) = (true, T["Kvitteringen er sendt."]);
			if (problem is null) _mailing = false;
		}
		catch (Exception exception)
		{
			_mailSent = false;
			// Offline failures get a fixed message; any other exception is passed to Errors.Report
			// and its returned text is displayed.
			_mailMessage = exception is OfflineException ? T["Sapera kan ikke nås lige nu."] : Errors.Report(exception);
		}
		finally { _sending = false; }
	}

	/// <summary>
	/// Clears the previous invoice state and loads the reports for this sale type. With several it
	/// preselects the first and waits for the picker; with one it prints that one; with none it
	/// prints with a null report id.
	/// </summary>
	private async Task ChooseInvoiceReportAsync()
	{
		_printing = true;
		_invoiceMessage = null;
		_invoiceFailed = false;
		_invoicePreview = null;
		try { _saleReports = await Reports.ReportsForAsync("PointOfSale.NewSale"); }
		catch (Exception exception)
		{
			_invoiceFailed = true;
			_invoiceMessage = exception is OfflineException ? T["Sapera kan ikke nås lige nu."] : Errors.Report(exception);
			// Reset here because this method has no finally block.
			_printing = false;
			return;
		}
		// Cleared before PrintAsInvoiceAsync, which sets the flag again for its own call.
		_printing = false;
		if (_saleReports.Count > 1) _saleReportId = _saleReports[0].ReportId;
		else await PrintAsInvoiceAsync(_saleReports.Count == 1 ? _saleReports[0].ReportId : null);
	}

	private async Task PrintAsInvoiceAsync(int? reportId)
	{
		if (Detail.Summary.SaperaId is not { } id) return;
		_printing = true;
		_invoiceMessage = null;
		_invoiceFailed = false;
		_invoicePreview = null;
		try
		{
			// The document is requested first; only after it arrives is the picker dismissed, so a
			// failure leaves the picker available for another try.
			var document = await Reports.SaleAsync(id, T.Format("Salg {0}", Detail.Summary.Number), reportId);
			_saleReports = null;
			if (PrintRouter.CanPrint)
			{
				// A non-null result from PrintAsync replaces the success text and is shown with
				// hint styling, since _invoiceFailed stays false.
				_invoiceMessage = await PrintRouter.PrintAsync(document) ?? T.Format("Salg {0} er sendt til printeren.", Detail.Summary.Number);
				return;
			}
			// Without a printer, the PDF bytes are base64-encoded into a data URI for the preview
			// iframe.
			_invoicePreview = "data:application/pdf;base64," + Convert.ToBase64String(document.Pdf);
		}
		catch (Exception exception)
		{
			_invoiceFailed = true;
			_invoiceMessage = exception is OfflineException ? T["Sapera kan ikke nås lige nu."] : Errors.Report(exception);
		}
		finally { _printing = false; }
	}

	/// <summary>
	/// Loads the receipt text for this sale and hands it to the parent; exceptions are not caught
	/// here and propagate to the click handler.
	/// </summary>
	private async Task ShowReceiptAsync() =>
		await OnReceipt.InvokeAsync(await History.ReceiptAsync(Detail.Summary));
}
