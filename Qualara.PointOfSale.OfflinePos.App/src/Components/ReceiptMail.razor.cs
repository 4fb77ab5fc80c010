/*
 * Shows a button that opens an address field and a send button. SendAsync polls the sales history
 * until the sale number has an upstream id, then asks the history to mail the receipt. The flags
 * and the message together decide what the markup shows, and SendAsync sets them around each await
 * so the form disables itself while waiting. Success folds the form back to its button but keeps
 * the message visible; any failure leaves the form open for another try.
 */
using System;
using System.Threading.Tasks;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>
/// Sends a sale's receipt to a mail address (left empty: the customer's own).
/// 
/// Sending needs the sale's id in Sapera, so this first waits for the sale to reach Sapera. A sale
/// that hasn't reached it in time gets its receipt later, straight from the sales history.
/// </summary>
public partial class ReceiptMail : ComponentBase
{
	/// <summary>
	/// Upper bound on polling: with Poll at 3 seconds, this allows about 30 lookups after the first
	/// one before giving up.
	/// </summary>
	private static readonly TimeSpan WaitForSapera = TimeSpan.FromSeconds(90);
	private static readonly TimeSpan Poll = TimeSpan.FromSeconds(3);

	[Inject] private TimeProvider Time { get; set; } = null!;
	[Inject] private SalesHistory History { get; set; } = null!;
	[Inject] private UiErrors Errors { get; set; } = null!;
	[Inject] private Texts T { get; set; } = null!;

	[Parameter][EditorRequired] public string SaleNumber { get; set; } = "";

	/// <summary>
	/// _open switches between the button and the form, and _sent picks the hint or error style for
	/// _message, which is shown in both states.
	/// </summary>
	private bool _open;
	private bool _busy;
	private bool _sent;
	private string _email = "";
	private string? _message;

	protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
	{
		if (!_open)
		{
			__builder.OpenElement(0, "button");
			__builder.AddAttribute(1, "class", (string?)("pos-secondary receipt-mail-open"));
			__builder.AddAttribute(2, "data-test", (string?)("receipt-mail-open"));
			__builder.AddAttribute(3, "onclick", EventCallback.Factory.Create<MouseEventArgs>((object?)this, () => _open = true));
			__builder.AddContent(4, (object?)T["Send pr. mail"]);
			__builder.CloseElement();
		}
		else
		{
			__builder.OpenElement(5, "span");
			__builder.AddAttribute(6, "class", (string?)("receipt-mail"));
			__builder.OpenElement(7, "input");
			__builder.AddAttribute(8, "class", (string?)("pos-field receipt-mail-email"));
			__builder.AddAttribute(9, "data-test", (string?)("receipt-mail-email"));
			__builder.AddAttribute(10, "type", (string?)("email"));
			__builder.AddAttribute(11, "placeholder", (object?)T["Mailadresse (tom: kundens)"]);
			__builder.AddAttribute(12, "disabled", (object?)_busy);
			__builder.AddAttribute(13, "value", Microsoft.AspNetCore.Components.BindConverter.FormatValue((string?)_email));
			// This is bound on change, so _email takes the typed address when the field commits
			// its value, not on every keystroke.
			__builder.AddAttribute(14, "onchange", EventCallback.Factory.CreateBinder(this, (System.Action<string?>)(__value => _email = __value), _email ?? ""));
			__builder.SetUpdatesAttributeName("value");
			__builder.CloseElement();
			__builder.AddMarkupContent(15, "\n\t\t");
			__builder.OpenElement(16, "button");
			__builder.AddAttribute(17, "class", (string?)("pos-secondary"));
			__builder.AddAttribute(18, "data-test", (string?)("receipt-mail-send"));
			__builder.AddAttribute(19, "disabled", (object?)_busy);
			__builder.AddAttribute(20, "onclick", EventCallback.Factory.Create<MouseEventArgs>((object?)this, SendAsync));
			__builder.AddContent(21, (object?)(_busy ? T["Sender …"] : T["Send"]));
			__builder.CloseElement();
			__builder.CloseElement();
		}

		if (_message != null)
		{
			__builder.OpenElement(22, "span");
			__builder.AddAttribute(23, "class", (string?)((_sent ? "pos-hint" : "pos-error") + " receipt-mail-message"));
			__builder.AddAttribute(24, "data-test", (string?)("receipt-mail-message"));
			__builder.AddContent(25, (object?)_message);
			__builder.CloseElement();
		}
	}

	private async Task SendAsync()
	{
		string progress = T["Venter på at salget når Sapera …"];
		_busy = true;
		_message = progress;

		try
		{
			// The deadline is fixed before the first lookup, so time spent in lookups also counts
			// against the 90 seconds.
			DateTimeOffset until = Time.GetUtcNow() + WaitForSapera;
			int? saleId = await History.SaperaIdAsync(SaleNumber);

			while (saleId is null && Time.GetUtcNow() < until)
			{
				// Delaying through the injected TimeProvider lets a fake clock drive the whole
				// wait.
				await Task.Delay(Poll, Time);
				saleId = await History.SaperaIdAsync(SaleNumber);
			}

			// On a timeout the form stays open and finally clears _busy, so the user can press
			// send again.
			if (saleId is null)
			{
				_sent = false;
				_message = progress = T["Salget er ikke nået Sapera endnu. Send kvitteringen fra salgshistorikken senere."];
				return;
			}

			// An empty _email is passed as it is. The call returns null on success, or else a text
			// that is shown as the error.
			string? answer = await History.SendReceiptAsync(saleId.Value, _email);

			if (answer is null)
			{
				_sent = true;
				_message = progress = T["Kvitteringen er sendt."];
			}
			else
			{
				_sent = false;
				_message = progress = answer;
			}

			// Closing only on success hides the input but keeps the confirmation, because the
			// message renders outside the open and closed branches.
			_open = answer is not null;
		}
		catch (Exception e) when (e is not OutOfMemoryException)
		{
			_sent = false;
			_message = progress = e is OfflineException
				? T["Sapera kan ikke nås lige nu."]
				: Errors.Report(e);
		}
		finally
		{
			_busy = false;
		}
	}
}
