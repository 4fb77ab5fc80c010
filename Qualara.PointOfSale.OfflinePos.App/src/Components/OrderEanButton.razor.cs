using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// Sender en Sapera-ordres faktura som EAN-faktura.
///
/// Fakturaen hentes kun når der er forbindelse; findes den ikke, vises knappen ikke. Kræver fakturaen
/// rekvisitionsnummer, spørges der om det, før den sendes.
public class OrderEanButton : ComponentBase
{
	/// Fakturaen for ordren — loadet når ordren skifter.
	private OrderEanInvoice? _invoice;

	/// Fakturaen der spørges om rekvisitionsnummer til. Sættes til null når dialogen lukkes.
	private OrderEanInvoice? _asking;

	/// Rekvisitionsnummeret i spørgsmålet; kun nødvendigt når fakturaen kræver det.
	private string _requisitionNumber = "";

	/// <summary>
	/// Last send failure, shown only inside the requisition dialog; cleared when the dialog opens
	/// and at the start of each send, then set from the rejection text or the caught exception.
	/// </summary>
	private string? _error;

	/// Låser knapperne mens skrivningen løber, så der ikke sendes to gange.
	private bool _busy;

	/// Ordren fakturaen er loadet for, så den genlæses når en anden ordre kommer ind i samme instans.
	private int? _loadedFor;

	/// Ordren der sendes for.
	[Parameter, EditorRequired]
	public int SalesOrderId { get; set; }

	/// Låser knappen udefra.
	[Parameter]
	public bool Disabled { get; set; }

	/// Statusbesked til fanen — sendt eller fejl.
	[Parameter]
	public EventCallback<string> OnMessage { get; set; }

	[Inject]
	private RegisterAccess Access { get; set; } = null!;

	[Inject]
	private Invoices InvoiceList { get; set; } = null!;

	[Inject]
	private OrderEan Ean { get; set; } = null!;

	[Inject]
	private UiErrors Errors { get; set; } = null!;

	[Inject]
	private Texts T { get; set; } = null!;

	/// <summary>
	/// Renders two independent blocks: the EAN button only while an invoice is loaded, and the
	/// requisition dialog only while _asking is set. Each element keeps a fixed sequence number so
	/// that Blazor's diffing matches elements across renders.
	/// </summary>
	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		// Copied to a local so the click handler sends the invoice this render showed, even if
		// _invoice is cleared or replaced before the click.
		var invoice = _invoice;
		if (invoice != null)
		{
			builder.OpenElement(0, "button");
			builder.AddAttribute(1, "class", "pos-secondary order-ean");
			builder.AddAttribute(2, "data-test", "order-ean");
			// The button stays visible when the connection drops, but it is locked, and the title
			// explains why.
			builder.AddAttribute(3, "disabled", Disabled || _busy || !Access.IsOnline);
			builder.AddAttribute(4, "title", Access.IsOnline
				? T["Sender EAN-fakturaen for ordrens faktura (Saperas EAN)"]
				: T["Kræver forbindelse"]);
			builder.AddAttribute(5, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => StartAsync(invoice)));
			builder.OpenComponent<Icon>(6);
			builder.AddComponentParameter(7, "Name", "file");
			builder.CloseComponent();
			builder.AddContent(8, T["EAN"]);
			builder.CloseElement();
		}

		// Captured in a local for the same reason as the button's invoice: the send handler below
		// gets the dialog's invoice even if _asking changes afterwards.
		var asked = _asking;
		if (asked == null)
			return;

		builder.OpenElement(9, "div");
		builder.AddAttribute(10, "class", "pos-overlay");
		// A click on the overlay closes the dialog without sending and leaves the typed number in
		// place until the next Open.
		builder.AddAttribute(11, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _asking = null; }));

		builder.OpenElement(12, "div");
		builder.AddAttribute(13, "class", "pos-dialog order-ean-dialog");
		// Stops clicks inside the dialog from bubbling to the overlay, which would otherwise close
		// it.
		builder.AddEventStopPropagationAttribute(14, "onclick", true);

		builder.OpenElement(15, "h2");
		builder.AddContent(16, T["EAN"]);
		builder.CloseElement();
		builder.AddMarkupContent(17, "\n\t\t\t");

		builder.OpenElement(18, "p");
		builder.AddContent(19, T["Rekvisitionsnummer er påkrævet for EAN-faktura"]);
		builder.CloseElement();
		builder.AddMarkupContent(20, "\n\t\t\t");

		builder.OpenElement(21, "label");
		builder.AddAttribute(22, "class", "pos-label");
		builder.AddContent(23, T["Rekvisitionsnummer"]);
		builder.AddMarkupContent(24, "\n\t\t\t\t");
		builder.OpenElement(25, "input");
		builder.AddAttribute(26, "class", "pos-field");
		builder.AddAttribute(27, "data-test", "order-ean-requisition");
		builder.AddAttribute(28, "autocomplete", "off");
		// Two-way binding: the field is formatted into value, and oninput writes every keystroke
		// back. SetUpdatesAttributeName tells the renderer that the browser changes value itself.
		builder.AddAttribute(29, "value", BindConverter.FormatValue(_requisitionNumber, culture: null));
		builder.AddAttribute(30, "oninput", EventCallback.Factory.CreateBinder(
			this, value => _requisitionNumber = value ?? "", _requisitionNumber, culture: null));
		builder.SetUpdatesAttributeName("value");
		builder.CloseElement();
		builder.CloseElement();

		if (_error != null)
		{
			builder.OpenElement(31, "p");
			builder.AddAttribute(32, "class", "pos-error");
			builder.AddContent(33, _error);
			builder.CloseElement();
		}

		builder.OpenElement(34, "div");
		builder.AddAttribute(35, "class", "pos-actions");

		builder.OpenElement(36, "button");
		builder.AddAttribute(37, "class", "pos-secondary");
		builder.AddAttribute(38, "data-hotkey", "Escape");
		builder.AddAttribute(39, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _asking = null; }));
		builder.AddContent(40, T["Annullér"]);
		builder.CloseElement();
		builder.AddMarkupContent(41, "\n\t\t\t\t");

		builder.OpenElement(42, "button");
		builder.AddAttribute(43, "class", "pos-primary");
		builder.AddAttribute(44, "data-test", "order-ean-send");
		// Whitespace-only input such as "  " keeps Send disabled. Any other text is sent exactly
		// as typed, without trimming.
		builder.AddAttribute(45, "disabled", _busy || string.IsNullOrWhiteSpace(_requisitionNumber));
		// The lambda reads _requisitionNumber when the click happens, so it sends the latest typed
		// value rather than the value from when the dialog rendered.
		builder.AddAttribute(46, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SendAsync(asked, _requisitionNumber)));
		builder.AddContent(47, T["Send EAN-faktura"]);
		builder.CloseElement();

		builder.CloseElement();
		builder.CloseElement();
		builder.CloseElement();
	}

	protected override async Task OnParametersSetAsync()
	{
		// Reloads only when the order id changes. Because _loadedFor is set before the online
		// check and the fetch, an order first seen offline, or whose fetch failed, is not retried
		// until a different id arrives.
		if (_loadedFor == SalesOrderId)
			return;
		_loadedFor = SalesOrderId;
		// Cleared first so the previous order's button disappears while the new invoice loads or
		// when the load is skipped.
		_invoice = null;
		if (!Access.IsOnline)
			return;
		try
		{
			_invoice = await Ean.InvoiceAsync(SalesOrderId);
		}
		catch (Exception exception) when (exception is not OutOfMemoryException)
		{
			// Ingen knap er det synlige nej; årsagen hører hjemme i loggen.
			Errors.Log(exception);
		}
	}

	/// <summary>
	/// Opens the dialog when a requisition number is required; otherwise it sends at once with a
	/// null number.
	/// </summary>
	private Task StartAsync(OrderEanInvoice invoice) =>
		invoice.NeedsRequisitionNumber ? Open(invoice) : SendAsync(invoice, null);

	private Task Open(OrderEanInvoice invoice)
	{
		_asking = invoice;
		_requisitionNumber = "";
		_error = null;
		return Task.CompletedTask;
	}

	/// <summary>
	/// _busy locks both buttons for the whole call. A non-null result from SendEanAsync is a
	/// rejection: the dialog stays open and shows it. On success the dialog and the button both go
	/// away. The button does not come back for this order, because _loadedFor still matches.
	/// </summary>
	private async Task SendAsync(OrderEanInvoice invoice, string? requisitionNumber)
	{
		_busy = true;
		_error = null;
		try
		{
			var problem = await InvoiceList.SendEanAsync(invoice.InvoiceId, requisitionNumber, null, null);
			if (problem != null)
			{
				_error = problem;
				await OnMessage.InvokeAsync(problem);
				return;
			}
			_asking = null;
			_invoice = null;
			await OnMessage.InvokeAsync(T["EAN-fakturaen er lavet. Sapera sender den."]);
		}
		catch (Exception exception) when (exception is not OutOfMemoryException)
		{
			// Manglende forbindelse får sin egen besked; alt andet rapporteres.
			_error = exception is OfflineException
				? T["Sapera kan ikke nås lige nu."]
				: Errors.Report(exception);
			// The same text reaches the parent, whether the dialog is open or the send came
			// straight from the button.
			await OnMessage.InvokeAsync(_error);
		}
		finally
		{
			// Runs after success, rejection and exception alike, so the buttons never stay locked.
			_busy = false;
		}
	}
}
