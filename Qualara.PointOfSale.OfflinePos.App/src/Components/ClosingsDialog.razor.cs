/*
 * Shows a modal history of register closings, loaded once from RegisterClosings when the component
 * initializes, with one row per closing. Each row shows its number (or the draft label), local
 * time, operator, counted amount, difference and a status chip. Draft rows get a two-step discard:
 * the first click stores the row in _confirmDiscard, and that swaps in a cancel button and a
 * confirm button. Other rows can be reprinted, which hands the lines to OnReceipt and closes, or
 * resent by mail. Resend and discard go through RunAsync, which shares _busy, _error and _message
 * with the render so buttons disable and outcomes show above the list.
 */
using System.Globalization;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.App.Receipts;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>
/// Kasseopgørelser (kassehistorik): de seneste, med reprint og send-mail igen.
/// </summary>
/// <remarks>
/// Kladder kan kasseres; bogførte kan genudskrives og gensendes.
/// </remarks>
public class ClosingsDialog : ComponentBase
{
	/// <summary>
	/// Fixed culture, so dates and amounts do not follow the machine's settings.
	/// </summary>
	private static readonly CultureInfo Danish = CultureInfo.GetCultureInfo("da-DK");

	[Inject] private RegisterReports Reports { get; set; } = null!;

	[Inject] private RegisterClosings Closings { get; set; } = null!;

	[Inject] private UiErrors Errors { get; set; } = null!;

	[Inject] private Store.Localization.Texts T { get; set; } = null!;

	[Parameter] public EventCallback OnClose { get; set; }

	[Parameter] public EventCallback<IReadOnlyList<string>> OnReceipt { get; set; }

	// Hentes fra backenden når dialogen åbnes.
	private IReadOnlyList<ClosingRow>? _rows;
	/// <summary>
	/// _error and _message can both be set at once, and both are rendered; RunAsync clears them
	/// before each action.
	/// </summary>
	private string? _error;
	private string? _message;
	private bool _busy;

	/// <summary>
	/// Only the draft row held here renders the cancel and confirm pair; setting it back to null
	/// restores the single discard button.
	/// </summary>
	private ClosingRow? _confirmDiscard;

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "div");
		builder.AddAttribute(1, "class", "pos-overlay");
		// A click on the backdrop closes the dialog; the stop-propagation on the inner div keeps
		// clicks inside the dialog from reaching this handler.
		builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClose));

		builder.OpenElement(3, "div");
		builder.AddAttribute(4, "class", "pos-dialog closings-dialog");
		builder.AddEventStopPropagationAttribute(5, "onclick", true);

		builder.OpenElement(6, "h2");
		builder.AddContent(7, T["Kasseopgørelser"]);
		builder.OpenComponent<HelpLink>(8);
		builder.AddComponentParameter(9, "Tag", "ScreenSettlementList");
		builder.CloseComponent();
		builder.CloseElement();

		if (_error is not null)
		{
			builder.OpenElement(10, "p");
			builder.AddAttribute(11, "class", "pos-error");
			builder.AddContent(12, _error);
			builder.CloseElement();
		}

		if (_message is not null)
		{
			builder.OpenElement(13, "p");
			builder.AddAttribute(14, "class", "pos-hint");
			builder.AddContent(15, _message);
			builder.CloseElement();
		}

		// Null means the load has not finished; a failed load sets an empty list instead, so the
		// empty-state text shows with the error rather than a loading text that never ends.
		if (_rows is null)
		{
			builder.OpenElement(16, "p");
			builder.AddAttribute(17, "class", "pos-muted");
			builder.AddContent(18, T["Henter …"]);
			builder.CloseElement();
		}
		else if (_rows.Count == 0)
		{
			builder.OpenElement(19, "p");
			builder.AddAttribute(20, "class", "pos-muted");
			builder.AddContent(21, T["Kassen har ingen kasseopgørelser endnu."]);
			builder.CloseElement();
		}

		// The empty fallback lets the loop run during loading without a separate null check.
		foreach (var closing in _rows ?? Array.Empty<ClosingRow>())
		{
			builder.OpenElement(22, "div");
			builder.AddAttribute(23, "class", "pos-notification-order closing-row");

			builder.OpenElement(24, "span");
			builder.OpenElement(25, "strong");
			builder.AddContent(26, closing.Number ?? T["Kladde"]);
			builder.CloseElement();
			builder.AddContent(27, " ");
			// Stored time is converted to local time before formatting as day-month-year
			// hours:minutes.
			builder.AddContent(28, closing.Date.ToLocalTime().ToString("dd-MM-yyyy HH:mm", Danish));
			builder.AddContent(29, " ");
			builder.OpenElement(30, "span");
			builder.AddAttribute(31, "class", "pos-muted");
			builder.AddContent(32, closing.Operator);
			builder.CloseElement();
			builder.CloseElement();
			builder.AddMarkupContent(33, "\n\t\t\t\t");

			builder.OpenElement(34, "span");
			builder.AddContent(35, T.Format("Optalt {0}", Money(closing.Counted)));
			builder.AddContent(36, " ");
			builder.OpenElement(37, "span");
			// Any non-zero difference, positive or negative, gets the danger style; only exactly
			// zero stays muted.
			builder.AddAttribute(38, "class", closing.Difference != 0m ? "pos-danger" : "pos-muted");
			builder.AddContent(39, T.Format("Difference {0}", Money(closing.Difference)));
			builder.CloseElement();
			builder.CloseElement();
			builder.AddMarkupContent(40, "\n\t\t\t\t");

			builder.OpenComponent<StatusChip>(41);
			builder.AddComponentParameter(42, "Text", StateName(closing));
			// IsDone is tested before IsDraft, as in StateName, and any row that is neither gets
			// the warning tone.
			builder.AddComponentParameter(43, "Tone", closing.IsDone ? "ok" : closing.IsDraft ? "neutral" : "warn");
			builder.CloseComponent();
			builder.AddMarkupContent(44, "\n\t\t\t\t");

			builder.OpenElement(45, "span");
			builder.AddAttribute(46, "class", "closing-row-actions");

			if (closing.IsDraft)
			{
				if (_confirmDiscard == closing)
				{
					builder.OpenElement(47, "button");
					builder.AddAttribute(48, "class", "pos-secondary");
					builder.AddAttribute(49, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _confirmDiscard = null; }));
					builder.AddContent(50, T["Annullér"]);
					builder.CloseElement();
					builder.AddMarkupContent(51, "\n\t\t\t\t\t\t\t");
					builder.OpenElement(52, "button");
					builder.AddAttribute(53, "class", "pos-primary pos-danger closing-discard-yes");
					builder.AddAttribute(54, "disabled", _busy);
					// Disabled while busy, so a second discard cannot start while one is running.
					builder.AddAttribute(55, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => DiscardAsync(closing)));
					builder.AddContent(56, T["Kassér"]);
					builder.CloseElement();
				}
				else
				{
					builder.OpenElement(57, "button");
					builder.AddAttribute(58, "class", "pos-secondary closing-discard");
					builder.AddAttribute(59, "disabled", _busy);
					builder.AddAttribute(60, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _confirmDiscard = closing; }));
					builder.AddContent(61, T["Kassér kladde"]);
					builder.CloseElement();
				}
			}
			else
			{
				builder.OpenElement(62, "button");
				builder.AddAttribute(63, "class", "pos-secondary closing-reprint");
				builder.AddAttribute(64, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ReprintAsync(closing)));
				builder.AddContent(65, T["Udskriv"]);
				builder.CloseElement();
				builder.AddMarkupContent(66, "\n\t\t\t\t\t\t");
				builder.OpenElement(67, "button");
				builder.AddAttribute(68, "class", "pos-secondary closing-resend");
				builder.AddAttribute(69, "disabled", _busy);
				builder.AddAttribute(70, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ResendAsync(closing)));
				builder.AddContent(71, T["Send mail igen"]);
				builder.CloseElement();
			}

			builder.CloseElement();
			builder.CloseElement();
		}

		builder.OpenElement(72, "div");
		builder.AddAttribute(73, "class", "pos-actions");
		builder.OpenElement(74, "button");
		builder.AddAttribute(75, "class", "pos-secondary");
		builder.AddAttribute(76, "data-hotkey", "Escape");
		builder.AddAttribute(77, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClose));
		builder.AddContent(78, T["Luk"]);
		builder.CloseElement();
		builder.CloseElement();

		builder.CloseElement();
		builder.CloseElement();
	}

	/// <summary>
	/// Loading happens only on initialization, not on parameter changes; DiscardAsync reloads
	/// explicitly.
	/// </summary>
	protected override Task OnInitializedAsync() => LoadAsync();

	private async Task LoadAsync()
	{
		try
		{
			// Passes 50 to ListAsync.
			_rows = await Closings.ListAsync(50);
		}
		catch (Exception e) when (e is not OutOfMemoryException)
		{
			// Ingen stille tomhed, men en synlig årsag.
			_rows = [];
			// An OfflineException gets a fixed text saying the backend cannot be reached; any
			// other exception is passed to Errors.Report and its returned text is shown.
			// OutOfMemoryException is not caught.
			_error = e is OfflineException
				? T["Sapera kan ikke nås lige nu. Kasseopgørelserne kræver forbindelse."]
				: Errors.Report(e);
		}
	}

	/// <summary>Udskriver en bogført opgørelse igen.</summary>
	private async Task ReprintAsync(ClosingRow closing)
	{
		// The close waits until the parent has handled the reprint lines.
		await OnReceipt.InvokeAsync(Reports.ZReprint(closing));
		await OnClose.InvokeAsync();
	}

	/// <summary>
	/// Sender en opgørelse til mail igen.
	/// </summary>
	private Task ResendAsync(ClosingRow closing)
	{
		return RunAsync(
			async () =>
			{
				// A null result means success and sets the confirmation; otherwise the returned
				// text becomes the error and the message is cleared. A closing without a number
				// yields an empty number in the text.
				var error = await Closings.ResendEmailAsync(closing.Id);
				_error = error;
				_message = error is null ? T.Format("Kasseopgørelse {0} er sendt igen.", closing.Number ?? "") : null;
			});
	}

	/// <summary>Kasserer en kladde – den når aldrig at blive bogført.</summary>
	private Task DiscardAsync(ClosingRow closing)
	{
		return RunAsync(
			async () =>
			{
				// The message is set before the reload; if the reload fails, LoadAsync handles it
				// itself by emptying the list and setting _error, so the message and the error
				// show together.
				await Closings.DiscardAsync(closing.Id);
				_message = T["Kladden er kasseret."];
				await LoadAsync();
			});
	}

	private async Task RunAsync(Func<Task> work)
	{
		// Both outcome texts are cleared up front so an earlier result does not linger beside a
		// new one; the finally block resets busy even when the work throws.
		_busy = true;
		_error = null;
		_message = null;

		try
		{
			await work();
		}
		catch (Exception e) when (e is not OutOfMemoryException)
		{
			// Same mapping as in LoadAsync: offline gives the fixed text, anything else goes
			// through Errors.Report.
			_error = e is OfflineException
				? T["Sapera kan ikke nås lige nu. Kasseopgørelserne kræver forbindelse."]
				: Errors.Report(e);
		}
		finally
		{
			_busy = false;
		}
	}

	/// <summary>
	/// States other than done or draft show the raw ToString of State, untranslated.
	/// </summary>
	private string StateName(ClosingRow closing) =>
		closing.IsDone ? T["Bogført"] : closing.IsDraft ? T["Kladde"] : closing.State.ToString();

	/// <summary>
	/// N2 in da-DK uses a dot for thousands and a comma for decimals, e.g. 1234.5m gives "1.234,50"
	/// and -12.5m gives "-12,50".
	/// </summary>
	private static string Money(decimal value) => value.ToString("N2", Danish);
}
