/*
 * Runs one card payment or refund on the terminal as a blocking dialog and hands the final result
 * to the parent through OnDone. Initialization starts RunAsync. It awaits Terminal.PayAsync with
 * the amount, the operation id and a resume flag. Each progress text goes into _text through
 * InvokeAsync so the next render shows it. An approved result closes the dialog at once; any other
 * outcome stays on screen until the user clicks Luk or, for an unknown outcome, chooses between
 * asking the terminal again and declaring the payment not made. Abort cancels the token that
 * PayAsync received, and Dispose sets _disposed so late progress texts and the automatic close are
 * skipped.
 */
using System.Globalization;
using Qualara.PointOfSale.OfflinePos.App.Payments;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Shared.Payments;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

public class TerminalPaymentDialog : ComponentBase, IDisposable
{
	/// <summary>
	/// Amounts use Danish grouping and a decimal comma whatever the machine culture is, so 1234.5
	/// renders as "1.234,50".
	/// </summary>
	private static readonly CultureInfo Danish = CultureInfo.GetCultureInfo("da-DK");

	/// <summary>
	/// Shared by every PayAsync call this dialog makes; Abort cancels it and Dispose disposes it,
	/// and a cancelled source stays cancelled.
	/// </summary>
	private readonly CancellationTokenSource _abort = new();
	private string? _text;
	private bool _aborting;
	/// <summary>
	/// Null while a terminal call is in flight; the render picks the waiting, unknown or final
	/// layout from it.
	/// </summary>
	private TerminalResult? _result;
	private bool _disposed;

	protected override void BuildRenderTree(RenderTreeBuilder __builder)
	{
		// overlay, ikke backdrop: et backdrop lukker dialogen når man klikker ved siden af
		__builder.OpenElement(0, "div");
		__builder.AddAttribute(1, "class", "pos-overlay");
		__builder.OpenElement(2, "div");
		__builder.AddAttribute(3, "class", "pos-dialog pos-terminal-dialog");
		__builder.OpenElement(4, "h2");
		// A negative amount marks a refund; the sign only picks the heading, since the amount line
		// shows the absolute value.
		__builder.AddContent(5, (Amount < 0m) ? T["Refusion på kort"] : T["Kortbetaling"]);
		__builder.CloseElement();
		__builder.AddMarkupContent(6, "\n\t\t");
		__builder.OpenElement(7, "div");
		__builder.AddAttribute(8, "class", "pos-terminal-amount");
		__builder.AddContent(9, Math.Abs(Amount).ToString("N2", Danish));
		__builder.AddContent(10, " kr.");
		__builder.CloseElement();
		// The hint appears only on a resumed run and only until a result arrives.
		if (Resume && _result == null)
		{
			__builder.OpenElement(11, "p");
			__builder.AddAttribute(12, "class", "pos-hint");
			__builder.AddContent(13, T["Kassen stoppede under en kortbetaling. Den spørger terminalen, hvordan den endte."]);
			__builder.CloseElement();
		}
		if (_result == null)
		{
			__builder.AddMarkupContent(14, "<div class=\"pos-splash-bar\"><span></span></div>\n\t\t\t");
			__builder.OpenElement(15, "p");
			__builder.AddAttribute(16, "class", "pos-terminal-text");
			__builder.AddContent(17, _text ?? T["Venter på terminalen …"]);
			__builder.CloseElement();
			__builder.AddMarkupContent(18, "\n\t\t\t");
			__builder.OpenElement(19, "div");
			__builder.AddAttribute(20, "class", "pos-actions");
			__builder.OpenElement(21, "button");
			__builder.AddAttribute(22, "class", "pos-secondary");
			// Disabled after the first click so cancellation is requested once; _aborting is never
			// reset, so the button stays disabled.
			__builder.AddAttribute(23, "disabled", _aborting);
			__builder.AddAttribute(24, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, Abort));
			__builder.AddContent(25, _aborting ? T["Afbryder …"] : T["Afbryd"]);
			__builder.CloseElement();
			__builder.CloseElement();
		}
		else if (_result.Outcome == TerminalOutcome.Unknown)
		{
			__builder.OpenElement(26, "p");
			__builder.AddAttribute(27, "class", "pos-error pos-terminal-unknown");
			__builder.AddContent(28, Outcome(_result));
			__builder.CloseElement();
			__builder.AddMarkupContent(29, "\n\t\t\t");
			__builder.OpenElement(30, "div");
			__builder.AddAttribute(31, "class", "pos-actions");
			__builder.OpenElement(32, "button");
			__builder.AddAttribute(33, "class", "pos-secondary pos-terminal-not-paid");
			__builder.AddAttribute(34, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, NotPaidAsync));
			__builder.AddContent(35, T["Betalingen gik ikke igennem"]);
			__builder.CloseElement();
			__builder.AddMarkupContent(36, "\n\t\t\t\t");
			__builder.OpenElement(37, "button");
			__builder.AddAttribute(38, "class", "pos-primary pos-terminal-ask-again");
			__builder.AddAttribute(39, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, AskAgainAsync));
			__builder.AddContent(40, T["Spørg terminalen igen"]);
			__builder.CloseElement();
			__builder.CloseElement();
		}
		else
		{
			__builder.OpenElement(41, "p");
			__builder.AddAttribute(42, "class", "pos-error");
			__builder.AddContent(43, Outcome(_result));
			__builder.CloseElement();
			__builder.AddMarkupContent(44, "\n\t\t\t");
			__builder.OpenElement(45, "div");
			__builder.AddAttribute(46, "class", "pos-actions");
			__builder.OpenElement(47, "button");
			__builder.AddAttribute(48, "class", "pos-primary");
			__builder.AddAttribute(49, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, CloseAsync));
			__builder.AddContent(50, T["Luk"]);
			__builder.CloseElement();
			__builder.CloseElement();
		}
		__builder.CloseElement();
		__builder.CloseElement();
	}

	/// <summary>Den operation kassen har tænkt sig at bogføre dette beløb under.</summary>
	[Parameter, EditorRequired]
	public string OperationId { get; set; } = "";

	[Parameter, EditorRequired]
	public decimal Amount { get; set; }

	/// <summary>Kassen er bragt videre efter en afbrydelse, og terminalen spørges,
	/// hvordan den endte.</summary>
	[Parameter]
	public bool Resume { get; set; }

	[Parameter, EditorRequired]
	public EventCallback<TerminalResult> OnDone { get; set; }

	[Inject]
	private CardTerminal Terminal { get; set; } = null!;

	[Inject]
	private UiErrors Errors { get; set; } = null!;

	[Inject]
	private Texts T { get; set; } = null!;

	/// <summary>
	/// The terminal call starts straight from initialization, so the first render happens while it
	/// is awaited and shows the waiting layout.
	/// </summary>
	protected override Task OnInitializedAsync() => RunAsync(Resume);

	/// <summary>
	/// Called with Resume at start and with true from AskAgainAsync; clearing _result first makes a
	/// repeated query show the waiting layout again.
	/// </summary>
	private async Task RunAsync(bool resume)
	{
		_result = null;
		try
		{
			_result = await Terminal.PayAsync(Amount, OperationId, resume, text =>
			{
				// PayAsync invokes this callback, so InvokeAsync moves the update onto the
				// component's dispatcher; the _disposed check drops texts that arrive after the
				// dialog is gone.
				InvokeAsync(() =>
				{
					if (_disposed)
						return;
					_text = text;
					StateHasChanged();
				});
			}, _abort.Token);
		}
		catch (Exception exception) when (exception is not OutOfMemoryException)
		{
			// Any exception from PayAsync except OutOfMemoryException becomes a Failed result
			// carrying the reported message, so the dialog still reaches a result layout.
			_result = new TerminalResult(TerminalOutcome.Failed, null, null, Errors.Report(exception, "RunAsync"));
		}
		// Only approvals close on their own; declined, cancelled, failed and unknown results stay
		// shown and wait for the user.
		if (!_disposed && _result.Outcome == TerminalOutcome.Approved)
			await CloseAsync();
	}

	/// <summary>Spørger terminalen igen om dét vi ikke ved: om den sidste kortbetaling
	/// faktisk gik igennem.</summary>
	private Task AskAgainAsync() => RunAsync(resume: true);

	/// <summary>
	/// The user states that the payment did not go through, so a Cancelled result goes to the
	/// parent without asking the terminal.
	/// </summary>
	private Task NotPaidAsync() =>
		OnDone.InvokeAsync(new TerminalResult(TerminalOutcome.Cancelled));

	/// <summary>
	/// The flag is set before the token source is disposed, so Abort and the progress callback do
	/// nothing afterwards.
	/// </summary>
	public void Dispose()
	{
		_disposed = true;
		_abort.Dispose();
	}

	private void Abort()
	{
		if (_disposed)
			return;
		_aborting = true;
		_abort.Cancel();
	}

	/// <summary>
	/// The final layout wires this button and RunAsync calls it after PayAsync has set _result, so
	/// _result is non-null on both paths.
	/// </summary>
	private Task CloseAsync() => OnDone.InvokeAsync(_result!);

	/// <summary>
	/// Builds the text for a result; a Cancelled result with message m gives "Betalingen blev
	/// afbrudt: m", and Unknown and Failed fall into the last arm, which shows the message or a
	/// generic text.
	/// </summary>
	private string Outcome(TerminalResult result) => result.Outcome switch
	{
		TerminalOutcome.Approved => result.CardName is not null ? T.Format("Godkendt · {0}", result.CardName) : T["Godkendt"],
		TerminalOutcome.Declined => result.Message is not null ? T.Format("Afvist: {0}", result.Message) : T["Afvist"],
		TerminalOutcome.Cancelled => result.Message is not null ? T["Betalingen blev afbrudt"] + ": " + result.Message : T["Betalingen blev afbrudt"],
		_ => result.Message ?? T["Terminalen kunne ikke gennemføre betalingen"],
	};
}
