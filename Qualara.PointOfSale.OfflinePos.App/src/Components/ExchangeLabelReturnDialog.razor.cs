/*
 * Renders a modal where the operator scans or types an exchange label number and turns it into a
 * return line on the current sale. TakeAsync looks the number up through Returns and refuses it if
 * a line of the sale already returns that label. Otherwise it adds a return, priced at what was
 * paid and linked back to the original sale item, then passes the label number to OnReturned.
 * Failures are shown inside the dialog, which stays open.
 */
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.App.Sales;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>Modal to reuse a returned exchange label as return input</summary>
public class ExchangeLabelReturnDialog : ComponentBase
{
	/// <summary>Close callback</summary>
	[Parameter] public EventCallback OnClose { get; set; }

	/// <summary>Return callback</summary>
	[Parameter] public EventCallback<string> OnReturned { get; set; }

	[Inject] private SnapshotCatalog Catalog { get; set; } = null!;

	[Inject] private SaleSession Sale { get; set; } = null!;

	[Inject] private ExchangeLabelReturns Returns { get; set; } = null!;

	[Inject] private UiErrors Errors { get; set; } = null!;

	[Inject] private Texts T { get; set; } = null!;

	/// <summary>
	/// Two-way bound through the oninput binder below, so the take button's disabled state is
	/// re-evaluated on every keystroke rather than only on blur.
	/// </summary>
	private string _number = "";
	private string? _error;
	private bool _busy;

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "div");
		builder.AddAttribute(1, "class", "pos-overlay");
		builder.OpenElement(2, "div");
		builder.AddAttribute(3, "class", "pos-dialog exchange-label-return-dialog");
		// Stops clicks inside the dialog from bubbling to the overlay or any ancestor click
		// handler.
		builder.AddEventStopPropagationAttribute(4, "onclick", true);

		builder.OpenElement(5, "h2");
		builder.AddContent(6, T["Benyt byttemærke"]);
		builder.CloseElement();
		builder.AddMarkupContent(7, "\r\n\t\t");

		builder.OpenElement(8, "label");
		builder.AddAttribute(9, "class", "pos-label");
		builder.AddContent(10, T["Byttemærkets nummer"]);
		builder.AddMarkupContent(11, "\r\n\t\t\t");
		builder.OpenElement(12, "input");
		builder.AddAttribute(13, "class", "pos-field exchange-label-return-number");
		builder.AddAttribute(14, "placeholder", T["Scan eller skriv nummeret"]);
		builder.AddAttribute(15, "data-scan", "field");
		builder.AddAttribute(16, "value", BindConverter.FormatValue(_number));
		builder.AddAttribute(17, "oninput",
			EventCallback.Factory.CreateBinder(this, value => _number = value, _number));
		// Tells the renderer that the browser itself changes the input's value attribute, so
		// diffing does not overwrite what the user is typing.
		builder.SetUpdatesAttributeName("value");
		builder.CloseElement();
		builder.CloseElement();

		if (_error != null)
		{
			builder.OpenElement(18, "div");
			builder.AddAttribute(19, "class", "pos-error");
			builder.AddContent(20, _error);
			builder.CloseElement();
		}

		builder.OpenElement(21, "div");
		builder.AddAttribute(22, "class", "pos-actions");

		builder.OpenElement(23, "button");
		builder.AddAttribute(24, "class", "pos-secondary");
		builder.AddAttribute(25, "data-hotkey", "Escape");
		builder.AddAttribute(26, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClose));
		builder.AddContent(27, T["Annullér"]);
		builder.CloseElement();
		builder.AddMarkupContent(28, "\r\n\t\t\t");

		builder.OpenElement(29, "button");
		builder.AddAttribute(30, "class", "pos-primary exchange-label-return-take");
		// Blocks a second click while a lookup is running as well as an empty or whitespace-only
		// number.
		builder.AddAttribute(31, "disabled", string.IsNullOrWhiteSpace(_number) || _busy);
		builder.AddAttribute(32, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, TakeAsync));
		builder.AddContent(33, T["Tag retur"]);
		builder.CloseElement();

		builder.CloseElement();
		builder.CloseElement();
		builder.CloseElement();
	}

	private async Task TakeAsync()
	{
		_busy = true;
		_error = null;
		try
		{
			var found = await Returns.FindAsync(_number);
			// Ordinary sale lines have a null ReturnOf and so never match; only a line already
			// returning the same label id blocks the new return.
			if (Sale.Lines.Any(it => it.ReturnOf?.ExchangeLabelId == found.LabelId))
			{
				_error = T.Format("Byttemærket {0} er allerede på salget", found.LabelNumber);
				return;
			}
			// Quantity and unit price come from the label record rather than the catalog, so the
			// refund equals what was originally paid; the label id stored in ReturnSource is what
			// the duplicate check above compares against.
			Sale.AddReturn(Catalog.GetProduct(found.ProductId, found.VariantId), found.Quantity, found.UnitPricePaid,
				new ReturnSource(found.SaleNumber, found.SaleItemId, found.LabelId));
			await OnReturned.InvokeAsync(found.LabelNumber);
		}
		catch (OfflineException)
		{
			_error = T["Byttemærker kræver forbindelse til Sapera"];
		}
		catch (Exception ex) when (ex is MisaviaCallException or InvalidOperationException)
		{
			// Keeps only the first line of a multi-line message, trimmed, so the error box shows a
			// single line; other exception types are not caught here.
			_error = ex.Message.Split('\n')[0].Trim();
		}
		finally
		{
			// Runs on the early duplicate return too, so the button is re-enabled in every path.
			_busy = false;
		}
	}
}
