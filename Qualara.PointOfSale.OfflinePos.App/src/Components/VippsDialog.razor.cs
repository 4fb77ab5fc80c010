/*
 * Takes the rest of the sale through Vipps by way of the sync server. StartAsync sends the sale
 * document and the phone number, records the started payment on SaleSession with VippsStarted and
 * hands over to PollAsync, which asks for status every two seconds while Sale.Vipps is set and the
 * component is not disposed. The pending payment is kept on SaleSession rather than in the dialog,
 * so OnInitialized resumes polling when the dialog opens again. CancelAsync only asks the server
 * to cancel, and the poller ends the payment once the server reports it unpaid. Dispose cancels
 * the token source that every wait in the poller uses.
 */
using Qualara.PointOfSale.OfflinePos.App.Sales;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>
/// Vipps-betaling af resten af salget via syncserveren. Kassen starter betalingen med
/// kundens mobilnummer, poller status, mens kunden godkender i Vipps-appen, og melder salget
/// betalt, når betalingen er gennemført. Mens der ventes, kan betalingen annulleres.
/// </summary>
public class VippsDialog : ComponentBase, IDisposable
{
	/// <summary>
	/// Interval mellem statusforespørgsler til syncserveren.
	/// </summary>
	private static readonly TimeSpan PollInterval = TimeSpan.FromSeconds(2);

	/// <summary>
	/// Stopper polleren, når komponenten bortskaffes.
	/// </summary>
	private readonly CancellationTokenSource _stop = new();

	/// <summary>Kundens mobilnummer til Vipps.</summary>
	private string _phone = "";

	/// <summary>
	/// Error strip text; cleared when a start begins and whenever a status poll reports that the
	/// customer is still deciding.
	/// </summary>
	private string? _error;
	/// <summary>
	/// True while StartAsync awaits the server; it disables Close and Send and shows the progress
	/// note.
	/// </summary>
	private bool _busy;
	/// <summary>
	/// Set by CancelAsync to disable the cancel button; reset when the cancel request fails or when
	/// the poller ends an unpaid payment.
	/// </summary>
	private bool _cancelling;
	/// <summary>
	/// Lets only one polling loop run, so a second PollAsync call returns at once.
	/// </summary>
	private bool _polling;

	/// <summary>
	/// Supplies the display and system name for StartAsync, which does nothing while this is null.
	/// </summary>
	[Parameter]
	public PaymentOption? Option { get; set; }

	[Parameter, EditorRequired]
	public EventCallback OnClose { get; set; }

	/// <summary>
	/// Invoked before OnClose once the server reports the payment as paid.
	/// </summary>
	[Parameter]
	public EventCallback OnPaid { get; set; }

	[Inject]
	private VippsClient Vipps { get; set; } = null!;

	[Inject]
	private SaleSession Sale { get; set; } = null!;

	[Inject]
	private Shared.Components.UiErrors Errors { get; set; } = null!;

	[Inject]
	private Texts T { get; set; } = null!;

	/// <inheritdoc />
	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "div");
		builder.AddAttribute(1, "class", "pos-overlay");
		builder.OpenElement(2, "div");
		builder.AddAttribute(3, "class", "pos-dialog vipps-dialog");
		builder.AddEventStopPropagationAttribute(4, "onclick", true);

		builder.OpenElement(5, "h2");
		// Prefers the name stored with the pending payment, so a resumed dialog shows the method
		// that was actually started.
		builder.AddContent(6, Sale.Vipps?.DisplayName ?? Option?.DisplayName);
		builder.CloseElement();

		// With a pending payment only the waiting state is shown; without one, the amount due and
		// the phone field.
		PendingVipps? pending = Sale.Vipps;
		if (pending is not null)
		{
			builder.OpenElement(7, "p");
			builder.AddAttribute(8, "class", "vipps-waiting");
			// Shows the amount recorded at start, not the current AmountDue.
			builder.AddContent(9, T.Format("Venter på, at kunden godkender {0:N2} kr. i Vipps …", pending.Amount));
			builder.CloseElement();
			if (_cancelling)
			{
				builder.OpenElement(10, "p");
				builder.AddAttribute(11, "class", "pos-muted");
				builder.AddContent(12, T["Annullering sendt til Vipps …"]);
				builder.CloseElement();
			}
		}
		else
		{
			builder.OpenElement(13, "p");
			builder.AddContent(14, T.Format("Vipps betaler resten: {0:N2} kr.", Sale.AmountDue));
			builder.CloseElement();

			builder.OpenElement(16, "label");
			builder.AddAttribute(17, "class", "pos-label");
			builder.AddContent(18, T["Kundens mobilnummer"]);
			builder.OpenElement(20, "input");
			builder.AddAttribute(21, "class", "pos-field vipps-phone");
			builder.AddAttribute(22, "type", "tel");
			builder.AddAttribute(23, "inputmode", "tel");
			builder.AddAttribute(24, "autocomplete", "off");
			builder.AddAttribute(25, "value", _phone);
			// Updated on every keystroke so the disabled state of the Send button follows the
			// field.
			builder.AddAttribute(26, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, e => { _phone = e.Value?.ToString() ?? string.Empty; }));
			builder.AddAttribute(27, "data-scan", "field");
			builder.CloseElement();
			builder.CloseElement();

			if (_busy)
			{
				builder.OpenElement(28, "p");
				builder.AddAttribute(29, "class", "pos-muted");
				builder.AddContent(30, T["Sender salget til Sapera og starter betalingen …"]);
				builder.CloseElement();
			}
		}

		if (_error != null)
		{
			builder.OpenElement(31, "p");
			builder.AddAttribute(32, "class", "pos-error vipps-error");
			builder.AddContent(33, _error);
			builder.CloseElement();
		}

		builder.OpenElement(34, "div");
		builder.AddAttribute(35, "class", "pos-actions");
		// While a payment is pending only the cancel button is offered, so Close is not available
		// until the payment is paid or ended.
		if (Sale.Vipps is not null)
		{
			builder.OpenElement(36, "button");
			builder.AddAttribute(37, "class", "pos-secondary vipps-cancel");
			builder.AddAttribute(38, "disabled", _cancelling);
			builder.AddAttribute(39, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CancelAsync));
			builder.AddContent(40, T["Annullér betalingen"]);
			builder.CloseElement();
		}
		else
		{
			builder.OpenElement(41, "button");
			builder.AddAttribute(42, "class", "pos-secondary");
			builder.AddAttribute(43, "data-hotkey", "Escape");
			builder.AddAttribute(44, "disabled", _busy);
			builder.AddAttribute(45, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClose));
			builder.AddContent(46, T["Luk"]);
			builder.CloseElement();

			builder.OpenElement(48, "button");
			builder.AddAttribute(49, "class", "pos-primary vipps-start");
			// A phone of only spaces counts as blank and keeps Send disabled.
			builder.AddAttribute(50, "disabled", _busy || string.IsNullOrWhiteSpace(_phone));
			builder.AddAttribute(51, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, StartAsync));
			builder.AddContent(52, T["Send til Vipps"]);
			builder.CloseElement();
		}
		builder.CloseElement();

		builder.CloseElement();
		builder.CloseElement();
	}

	protected override void OnInitialized()
	{
		// Prefills the phone from the sale's customer, or leaves it empty.
		_phone = Sale.Customer?.Phone ?? "";

		// Venter en betaling allerede, genoptages pollingen.
		if (Sale.Vipps is not null)
			_ = PollAsync();
	}

	/// <inheritdoc />
	public void Dispose()
	{
		// Cancelling before disposal makes a running Task.Delay in the poller end with an
		// OperationCanceledException.
		_stop.Cancel();     // stopper polleren
		_stop.Dispose();
	}

	/// <summary>
	/// Starter Vipps-salget og poller derefter status. Manglende forbindelse til syncserveren
	/// vises som fejltekst.
	/// </summary>
	private async Task StartAsync()
	{
		PaymentOption? option = Option;
		if (option is null || !Sale.CanPayWithVipps)
			return;

		_error = null;
		_busy = true;
		try
		{
			// Read before the server call and recorded with VippsStarted, so the waiting text
			// shows the amount that was sent.
			decimal amount = Sale.AmountDue;
			string document = Sale.VippsDocument(option.DisplayName, option.SystemName);
			VippsStart start = await Vipps.StartAsync(document, _phone);
			// No sale id means the server did not start the payment; its error text is shown and
			// nothing is recorded on the sale.
			if (start.SaperaSaleId is not int saperaSaleId)
			{
				_error = start.Error;
				return;
			}

			Sale.VippsStarted(saperaSaleId, amount, option.DisplayName, option.SystemName);
			PollAsync();
		}
		catch (Exception ex) when (ex is HttpRequestException or TaskCanceledException)
		{
			_error = T["Ingen forbindelse til syncserveren — Vipps kræver forbindelse."];
		}
		finally
		{
			_busy = false;
		}
	}

	/// <summary>
	/// Poller syncserveren, til betalingen er gennemført eller afsluttet uden betaling.
	/// Er den betalt, meldes det til forælderen, og dialogen lukkes.
	/// </summary>
	private async Task PollAsync()
	{
		if (_polling)
			return;
		_polling = true;
		try
		{
		while (!_stop.IsCancellationRequested)
		{
			// Betalingen kan være afsluttet undervejs — så stopper polleren.
			PendingVipps? pending = Sale.Vipps;
			// Re-read every round because a payment or an ended payment can change the pending
			// state between polls.
			if (pending is null)
				break;

			try
			{
				// The first status query comes two seconds after start; the token lets disposal
				// interrupt the wait.
				await Task.Delay(PollInterval, _stop.Token);
				VippsState status = await Vipps.StatusAsync(pending.SaperaSaleId);

				if (status.IsWaiting)
				{
					_error = null;
					// Continue skips the re-render at the end of the loop, so a cleared error
					// disappears only at the next render.
					continue;
				}

				if (status.IsPaid)
				{
					// The sale is marked paid before the parent is told and the dialog is closed.
					Sale.VippsPaid();
					await OnPaid.InvokeAsync();
					await OnClose.InvokeAsync();
					break;
				}

				// Ubetalt — betalingen annulleres og afsluttes her.
				await Vipps.CancelAsync(pending.SaperaSaleId);
				Sale.VippsEnded();
				_cancelling = false;
				// The server's own message is preferred; the loop then stops at its next check if
				// the pending payment is gone.
				_error = status.Message ?? T["Betalingen blev ikke gennemført."];
			}
			catch (OperationCanceledException) when (_stop.IsCancellationRequested)
			{
				break;      // komponenten er lukket imens
			}
			catch (Exception ex) when (ex is HttpRequestException or TaskCanceledException)
			{
				_error = T["Ingen forbindelse til syncserveren — venter stadig på svar fra Vipps."];
			}
			// The loop runs after awaits outside the render context, so the re-render goes through
			// InvokeAsync.
			await InvokeAsync(StateHasChanged);
		}
		}
		finally
		{
			// Reset so a later StartAsync or reopening can poll again.
			_polling = false;
			// Er komponenten bortskaffet, renderes der ikke.
			if (!_stop.IsCancellationRequested)
				await InvokeAsync(StateHasChanged);
		}
	}

	/// <summary>
	/// Annullerer betalingen, mens der ventes på kunden. Polleren afslutter derefter
	/// betalingen, når syncserveren melder den ubetalt.
	/// </summary>
	private async Task CancelAsync()
	{
		PendingVipps? pending = Sale.Vipps;
		if (pending is null)
			return;

		_cancelling = true;
		try
		{
			// Only requests the cancel; the pending payment stays until the poller sees it unpaid
			// and ends it.
			await Vipps.CancelAsync(pending.SaperaSaleId);
		}
		catch (Exception ex) when (ex is HttpRequestException or TaskCanceledException)
		{
			// Syncserveren nede — knappen kan prøves igen.
			_cancelling = false;
			// The cancel button is enabled again so the request can be retried.
			_error = T["Ingen forbindelse til syncserveren — betalingen kan ikke annulleres nu."];
		}
	}
}
