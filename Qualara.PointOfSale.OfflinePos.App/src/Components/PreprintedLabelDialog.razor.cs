/*
 * Renders a modal where the cashier scans or types a preprinted exchange-label number for one
 * basket line. The Add button calls TakeAsync, which asks Preprinted for the label. If any line of
 * the sale already carries a label with the same Id, it rejects the label. Otherwise it attaches
 * the label to Line and reports its identifier through OnAdded. Offline, Misavia-call and
 * invalid-operation failures are shown inline as _error rather than propagating. Cancel only
 * invokes OnClose, so the parent decides when the dialog closes.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.App.Sales;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>
/// Dialog, der tilkobler et fortrykt byttemærke til en linje i kurven. Nummeret scannes eller skrives,
/// og mærket hentes via Sapera.
/// </summary>
public class PreprintedLabelDialog : ComponentBase
{
	private string? _error;
	private bool _busy;

	[Inject]
	private PreprintedExchangeLabels Preprinted { get; set; } = default!;

	[Inject]
	private SaleSession Sale { get; set; } = default!;

	[Parameter]
	[EditorRequired]
	public required BasketLine Line { get; set; }

	[Parameter]
	public EventCallback OnClose { get; set; }

	[Parameter]
	public EventCallback<string> OnAdded { get; set; }

	/// <summary>
	/// Setting _busy disables the Add button for the whole call, and clearing _error means a retry
	/// starts without the previous message.
	/// </summary>
	private async Task TakeAsync()
	{
		_busy = true;
		_error = null;
		try
		{
			var label = await Preprinted.TakeAsync(_number);
			// Checks every line of the sale, not just Line, so the same label cannot be attached
			// twice anywhere in the sale.
			if (Sale.Lines.SelectMany(it => it.ExchangeLabels).Any(it => it.Id == label.Id))
			{
				_error = T.Format("Byttemærket {0} sidder allerede på salget", label.Identifier);
				return;
			}
			Sale.AttachExchangeLabels([(Line, label)]);
			await OnAdded.InvokeAsync(label.Identifier);
		}
		catch (OfflineException)
		{
			// An OfflineException gets a fixed message instead of its own text.
			_error = T["Byttemærker kræver forbindelse til Sapera"];
		}
		catch (Exception e) when (e is MisaviaCallException or InvalidOperationException)
		{
			// Shows only the first line of the exception message, trimmed; for example "Not found
			// \ndetails" becomes "Not found".
			_error = e.Message.Split('\n')[0].Trim();
		}
		finally
		{
			_busy = false;
		}
	}

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "div");
		builder.AddAttribute(1, "class", "pos-overlay");
		builder.OpenElement(2, "div");
		builder.AddAttribute(3, "class", "pos-dialog pos-preprinted-dialog");
		// Stops clicks inside the dialog from propagating to the enclosing overlay element.
		builder.AddEventStopPropagationAttribute(4, "onclick", true);

		builder.OpenElement(5, "h2");
		builder.AddContent(6, T["Fortrykt byttemærke"]);
		builder.CloseElement();
		builder.AddMarkupContent(7, "\n\t\t");

		builder.OpenElement(8, "div");
		builder.AddAttribute(9, "class", "pos-muted");
		builder.AddContent(10, Line.DisplayName);
		builder.CloseElement();
		builder.AddMarkupContent(11, "\n\t\t");

		builder.OpenElement(12, "label");
		builder.AddAttribute(13, "class", "pos-label");
		builder.AddContent(14, T["Byttemærkets nummer"]);
		builder.AddMarkupContent(15, "\n\t\t\t");
		builder.OpenElement(16, "input");
		builder.AddAttribute(17, "class", "pos-field");
		builder.AddAttribute(18, "placeholder", T["Scan eller skriv nummeret"]);
		builder.AddAttribute(19, "data-scan", "field");
		builder.AddAttribute(20, "value", BindConverter.FormatValue(_number));
		// Binds on oninput, so each keystroke updates _number and the Add button's disabled state
		// follows the field as it is typed.
		builder.AddAttribute(21, "oninput", EventCallback.Factory.CreateBinder(this, value => _number = value, _number));
		builder.SetUpdatesAttributeName("value");
		builder.CloseElement();
		builder.CloseElement();

		if (_error != null)
		{
			builder.OpenElement(22, "div");
			builder.AddAttribute(23, "class", "pos-error");
			builder.AddContent(24, _error);
			builder.CloseElement();
		}

		builder.OpenElement(25, "div");
		builder.AddAttribute(26, "class", "pos-actions");
		builder.OpenElement(27, "button");
		builder.AddAttribute(28, "class", "pos-secondary");
		builder.AddAttribute(29, "data-hotkey", "Escape");
		builder.AddAttribute(30, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClose));
		builder.AddContent(31, T["Annullér"]);
		builder.CloseElement();
		builder.AddMarkupContent(32, "\n\t\t\t");
		builder.OpenElement(33, "button");
		builder.AddAttribute(34, "class", "pos-primary");
		// Add stays disabled for a blank or whitespace-only number and while a lookup is running,
		// which also prevents a second concurrent TakeAsync.
		builder.AddAttribute(35, "disabled", string.IsNullOrWhiteSpace(_number) || _busy);
		builder.AddAttribute(36, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, TakeAsync));
		builder.AddContent(37, T["Tilføj"]);
		builder.CloseElement();
		builder.CloseElement();

		builder.CloseElement();
		builder.CloseElement();
	}

	[Inject]
	private UiErrors Errors { get; set; } = default!;

	[Inject]
	private Texts T { get; set; } = default!;

	/// <summary>
	/// Starts empty, so the input is blank and Add is disabled when the dialog first renders.
	/// </summary>
	private string _number = "";
}
