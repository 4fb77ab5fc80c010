/*
 * Renders the edit for one order header field, runs the customer search and applies the picked
 * product or currency to the order being edited. Each field edit reads its current value from
 * Order.Values by the field's SystemName and writes changes back under the same key, and every
 * edit is disabled while the order is not editable. The customer search keeps the latest typed
 * text in _customerQuery and checks it again after each await, so a slower, older search never
 * overwrites the hits of a newer one. Adding a product uses _replacing to decide between appending
 * a line and swapping one out, while _currencyProblem holds the message shown when no rate is
 * found.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Qualara.PointOfSale.OfflinePos.Shared;
using Qualara.PointOfSale.OfflinePos.Store;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Qualara.PointOfSale.OfflinePos.Orders.Components;

public partial class OrderEditor
{
	/// <summary>One header field as an edit: drop-down, flag, date, amount, whole number or a line of text.</summary>
	private void RenderTemplateField(OrderFieldInfo field, string label, RenderTreeBuilder __builder2)
	{
		// A field with no stored value gives null, so each edit below starts empty or unchecked.
		object? value = Order.Values.TryGetValue(field.SystemName, out object? found) ? found : null;
		switch (field.Kind)
		{
			case OrderFieldKind.Boolean:
				__builder2.OpenElement(1135, "label");
				__builder2.AddAttribute(1136, "class", "ord-field ord-check");
				__builder2.OpenElement(1137, "input");
				__builder2.AddAttribute(1138, "type", "checkbox");
				// Only a stored boolean true checks the box; null or a value of another type
				// leaves it unchecked.
				__builder2.AddAttribute(1139, "checked", value is true);
				__builder2.AddAttribute(1140, "disabled", !Order.IsEditable);
				__builder2.AddAttribute<ChangeEventArgs>(1141, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, e => ToggleAsync(field, e.Value is true)));
				__builder2.CloseElement();
				__builder2.AddContent(1142, " ");
				__builder2.OpenElement(1143, "span");
				__builder2.AddContent(1144, label);
				__builder2.CloseElement();
				__builder2.CloseElement();
				break;
			case OrderFieldKind.Number:
				__builder2.OpenElement(1145, "label");
				__builder2.AddAttribute(1146, "class", "ord-field");
				__builder2.OpenElement(1147, "span");
				__builder2.AddContent(1148, label);
				__builder2.CloseElement();
				__builder2.OpenElement(1149, "input");
				__builder2.AddAttribute(1150, "class", "pos-field");
				__builder2.AddAttribute(1151, "type", "text");
				__builder2.AddAttribute(1152, "inputmode", "decimal");
				__builder2.AddAttribute(1153, "autocomplete", "off");
				// A stored value that is not a decimal reaches Number as null.
				__builder2.AddAttribute(1154, "value", Number(value as decimal?));
				__builder2.AddAttribute(1155, "disabled", !Order.IsEditable);
				__builder2.AddAttribute<ChangeEventArgs>(1156, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, e => Order.Values[field.SystemName] = Decimal(e.Value)));
				__builder2.CloseElement();
				__builder2.CloseElement();
				break;
			case OrderFieldKind.Integer:
				__builder2.OpenElement(1157, "label");
				__builder2.AddAttribute(1158, "class", "ord-field");
				__builder2.OpenElement(1159, "span");
				__builder2.AddContent(1160, label);
				__builder2.CloseElement();
				__builder2.OpenElement(1161, "input");
				__builder2.AddAttribute(1162, "class", "pos-field");
				__builder2.AddAttribute(1163, "type", "text");
				__builder2.AddAttribute(1164, "inputmode", "numeric");
				__builder2.AddAttribute(1165, "autocomplete", "off");
				__builder2.AddAttribute(1166, "value", value as int?);
				__builder2.AddAttribute(1167, "disabled", !Order.IsEditable);
				// The typed text goes through NumberExpression.EvaluateWhole, and its result is
				// stored unchanged, replacing the earlier value.
				__builder2.AddAttribute<ChangeEventArgs>(1168, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, e => Order.Values[field.SystemName] = NumberExpression.EvaluateWhole(e.Value?.ToString())));
				__builder2.CloseElement();
				__builder2.CloseElement();
				break;
			case OrderFieldKind.Date:
				__builder2.OpenComponent<OrderDateInput>(1185);
				__builder2.AddAttribute(1186, "class", "ord-field");
				__builder2.AddAttribute(1187, "label", label);
				__builder2.AddAttribute(1188, "disabled", !Order.IsEditable);
				__builder2.AddAttribute(1189, "value", value as DateTimeOffset?);
				__builder2.AddAttribute(1190, "ValueChanged", EventCallback.Factory.Create<DateTimeOffset?>(this, it => Order.Values[field.SystemName] = it));
				__builder2.CloseComponent();
				break;
			case OrderFieldKind.Memo:
				__builder2.OpenComponent<OrderMemoInput>(1191);
				__builder2.AddAttribute(1192, "class", "ord-field");
				__builder2.AddAttribute(1193, "label", label);
				__builder2.AddAttribute(1194, "disabled", !Order.IsEditable);
				__builder2.AddAttribute(1195, "value", value?.ToString() ?? "");
				// Memo text is stored wrapped in an OrderMemo, with null becoming empty text.
				__builder2.AddAttribute(1196, "ValueChanged", EventCallback.Factory.Create<string?>(this, it => Order.Values[field.SystemName] = new OrderMemo(it ?? "")));
				__builder2.CloseComponent();
				break;
			case OrderFieldKind.Options:
				__builder2.OpenElement(1169, "label");
				__builder2.AddAttribute(1170, "class", "ord-field");
				__builder2.OpenElement(1171, "span");
				__builder2.AddContent(1172, label);
				__builder2.CloseElement();
				__builder2.AddMarkupContent(1173, "\n\t\t\t\t");
				__builder2.OpenElement(1174, "select");
				__builder2.AddAttribute(1175, "class", "pos-field");
				// Both stored shapes select the right option, either an OrderOption by its Id or a
				// bare int; any other value selects nothing, which shows the empty first option.
				__builder2.AddAttribute(1176, "value", value switch { OrderOption option => option.Id, int number => number, _ => (int?)null });
				__builder2.AddAttribute(1177, "disabled", !Order.IsEditable);
				// Picking "3" stores new OrderOption(3), while the empty first option fails to
				// parse and stores null, which clears the choice.
				__builder2.AddAttribute<ChangeEventArgs>(1178, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, e => Order.Values[field.SystemName] = int.TryParse(e.Value?.ToString(), out int chosen) ? new OrderOption(chosen) : null));
				__builder2.OpenElement(1179, "option");
				__builder2.AddAttribute(1180, "value");
				__builder2.AddMarkupContent(1181, "–");
				__builder2.CloseElement();
				foreach ((int id, string name) in field.Options)
				{
					__builder2.OpenElement(1182, "option");
					__builder2.AddAttribute(1183, "value", id);
					__builder2.AddContent(1184, name);
					__builder2.CloseElement();
				}
				__builder2.CloseElement();
				__builder2.CloseElement();
				break;
			default:
				// Every other kind is edited as one line of text with suggestions.
				__builder2.OpenComponent<WithSuggestionsInput>(1197);
				__builder2.AddAttribute(1198, "Class", "pos-field ord-field");
				__builder2.AddAttribute(1199, "Value", value?.ToString() ?? "");
				__builder2.AddAttribute(1200, "ValueChanged", EventCallback.Factory.Create<string>(this, it => Order.Values[field.SystemName] = it));
				__builder2.AddAttribute(1201, "Label", label);
				__builder2.AddAttribute(1202, "Disabled", !Order.IsEditable);
				__builder2.CloseComponent();
				break;
		}
	}

	/// <summary>Searches the customers for the typed query: first those held locally, then — after a short pause and only while the query is
	/// unchanged — Sapera's answer is added to them. An answer for an older query is dropped instead of replacing a newer list.</summary>
	private async Task FindCustomersAsync(ChangeEventArgs e)
	{
		string? query = e.Value?.ToString();
		// Storing the raw query first lets each check after an await see whether a newer keystroke
		// has replaced it.
		_customerQuery = query;
		string text = query?.Trim() ?? "";
		// This stays null until a search for the current text has fully finished.
		_customerSearchedFor = null;
		// Text shorter than two characters after trimming, such as " a ", clears the hits and does
		// not search.
		if (text.Length < 2)
		{
			_customerHits = Array.Empty<CustomerInfo>();
			return;
		}

		// The local search runs on the thread pool and keeps at most 8 hits that have an Id.
		List<CustomerInfo> local = await Task.Run(() => CustomerSearch(text).Where(it => it.Id.HasValue).Take(8).ToList());
		// If the query changed during the search, this result is dropped and the newer call takes
		// over.
		if (text != _customerQuery?.Trim())
			return;

		_customerHits = local;
		// Local hits are shown at once, without waiting for the remote answer.
		StateHasChanged();
		// The pause acts as a debounce, because further typing changes _customerQuery and the
		// check below then ends this call.
		await Task.Delay(400);
		if (text != _customerQuery?.Trim())
			return;

		// If the remote lookup fails, its error is swallowed and the local hits stay as they are.
		try
		{
			IReadOnlyList<CustomerInfo> remote = await Editing.CustomersAsync(text);
			// Remote hits whose Id is not already among the local hits are appended, with 12 in
			// total at most; for example, 8 local hits and 6 new remote ones show 12.
			if (text == _customerQuery?.Trim())
				_customerHits = local.Concat(remote.Where(it => local.All(known => known.Id != it.Id))).Take(12).ToList();
		}
		catch (Exception error) when (error is not OutOfMemoryException)
		{
		}

		// This is reached after the remote lookup succeeds or fails, and it marks the text as
		// searched only while it is still current.
		if (text == _customerQuery?.Trim())
			_customerSearchedFor = text;
	}

	/// <summary>Adds a picked product as a new order line, or puts it in place of the line being replaced, keeping that line's quantity and
	/// action code. Related products are offered only for a line that was added, not for a replacement.</summary>
	private async Task AddProductAsync(ProductHit hit)
	{
		string? variant = hit.VariantName;
		// A variant is added to the name, so "Shirt" with variant "Red" becomes "Shirt · Red". The
		// VAT rate falls back to the default when there is no delegate or the delegate returns
		// null, and the cost price stays null without a delegate.
		OrderLineEdit line = new OrderLineEdit
		{
			ProductId = hit.ProductId,
			VariantId = hit.VariantId,
			Name = variant != null ? hit.Name + " · " + variant : hit.Name,
			ActionCodeId = Type.DefaultActionCodeId,
			ExpectedPrice = hit.Price,
			VatRate = ProductVatRate?.Invoke(hit.ProductId, hit.VariantId) ?? OrderLineEdit.DefaultVatRate,
			CostPrice = ProductCostPrice?.Invoke(hit.ProductId, hit.VariantId),
		};
		Order.FitNewLine(line);

		OrderLineEdit? replaced = _replacing;
		// A line is swapped out only while it is still in Order.Lines; if it has gone, IndexOf
		// gives -1 and the product is appended instead.
		if (replaced != null && Order.Lines.IndexOf(replaced) is int index and >= 0)
		{
			line.Quantity = replaced.Quantity;
			line.ActionCodeId = replaced.ActionCodeId;
			BreakFixedPrice(replaced);
			Order.Lines[index] = line;
		}
		else
			Order.Lines.Add(line);

		// This is read before _replacing is reset and depends on _replacing alone, so a product
		// appended because the replaced line had gone also gets no related offers.
		bool replacing = _replacing != null;
		_replacing = null;
		_newLine = line;
		ClearProductSearch();
		// The parent is told about the change only after the lines are updated and the search is
		// cleared.
		await OnLinesAdded.InvokeAsync();
		if (!replacing)
			await OfferRelatedAsync(line);
	}

	/// <summary>Switches the order to the chosen currency at today's rate from Sapera; without a rate the order keeps its currency and the
	/// problem is shown.</summary>
	private async Task ChangeCurrencyAsync(ChangeEventArgs e)
	{
		// Any earlier problem is cleared on each attempt.
		_currencyProblem = null;
		// Without a rate delegate, or when the chosen value is not a number, the order stays as it
		// was.
		if (ExchangeRate == null || !int.TryParse(e.Value?.ToString(), out int id))
			return;

		QuoteCurrency? currency = Currencies.FirstOrDefault(it => it.Id == id);
		if (currency is null)
			return;

		try
		{
			decimal? rate = await ExchangeRate(currency);
			// The currency and the rate are set together only when a rate exists, so the order
			// never gets a new currency with an old rate.
			if (rate is { } found)
			{
				Order.CurrencyId = currency.Id;
				Order.ExchangeRate = found;
			}
			else
				_currencyProblem = T.Format("Sapera har ingen kurs for {0} i dag.", currency.IsoCode);
		}
		catch (Exception error) when (error is not OutOfMemoryException)
		{
			// Only the first line of the error message is shown.
			_currencyProblem = error.Message.Split('\n')[0];
		}
	}
}
