/*
 * Builds the order editor's header fields by hand with RenderTreeBuilder. It covers plain text,
 * HTML memo, date and date-time inputs, and store selections, plus pickers for the other payer,
 * the delivery address and the parent order. Each field reads from Order and writes back through a
 * setter delegate or straight onto Order in its event callback, and most are disabled when
 * Order.IsEditable is false. The pickers keep state on the component: search hits in _payerHits
 * and _parentHits, an address draft in _addressDraft with the customer's addresses in
 * _customerAddresses, and the store list in _stores, filled by LoadStoresAsync. Choosing a hit or
 * an address writes it to the order and clears that state, so the field goes back to showing the
 * chosen value.
 */
using System.Globalization;
using Qualara.Financial.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;

namespace Qualara.PointOfSale.OfflinePos.Orders.Components;

public sealed partial class OrderEditor : ComponentBase
{
	/// <summary>Renders one of the editable text fields.</summary>
	private RenderFragment Text(string label, string? value, Action<string?> set) => builder =>
	{
		// Sequence numbers are fixed literals per source position, as the renderer's diffing
		// expects; the fragment is a label holding a caption span and an input.
		builder.OpenElement(0, "label");
		builder.AddAttribute(1, "class", "ord-field");
		builder.OpenElement(2, "span");
		builder.AddContent(3, label);
		builder.CloseElement();
		builder.OpenElement(4, "input");
		builder.AddAttribute(5, "class", "pos-field");
		builder.AddAttribute(6, "value", value);
		// A false boolean attribute is left out of the markup by Blazor, so the input is only
		// disabled when the order is not editable.
		builder.AddAttribute(7, "disabled", !Order.IsEditable);
		// The input's text goes to set on change, not on each keystroke, and is null when the
		// event carries no value.
		builder.AddAttribute(8, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, e => set(e.Value?.ToString())));
		builder.AddAttribute(9, "autocomplete", "off");
		builder.AddAttribute(10, "data-scan", "field");
		builder.CloseElement();
		builder.CloseElement();
	};

	/// <summary>Renders one of the multi line fields in the HTML editor.</summary>
	private RenderFragment Memo(string label, string value, Action<string> set) => builder =>
	{
		builder.OpenElement(0, "div");
		builder.AddAttribute(1, "class", "ord-field ord-memo");
		builder.OpenElement(2, "span");
		builder.AddContent(3, label);
		builder.CloseElement();
		// The memo is the HtmlEditor child component rather than an input: pasted images go to
		// PastedImageAsync, ImproveText is passed as the Improve parameter, and edited text comes
		// back through ValueChanged into set.
		builder.OpenComponent<HtmlEditor>(4);
		builder.AddComponentParameter(5, "Value", value);
		builder.AddComponentParameter(6, "Editable", Order.IsEditable);
		builder.AddComponentParameter(7, "OnImage", new Func<string, byte[], Task>(PastedImageAsync));
		builder.AddComponentParameter(8, "Improve", ImproveText);
		builder.AddComponentParameter(9, "ValueChanged", EventCallback.Factory.Create<string>(this, it => set(it)));
		builder.CloseComponent();
		builder.CloseElement();
	};

	/// <summary>Renders one of the date fields, with or without the time of day.</summary>
	private RenderFragment Date(string label, DateTimeOffset? value, Action<DateTimeOffset?> set, bool withTime) => builder =>
	{
		builder.OpenElement(0, "label");
		builder.AddAttribute(1, "class", "ord-field");
		builder.OpenElement(2, "span");
		builder.AddContent(3, label);
		builder.CloseElement();
		builder.OpenElement(4, "input");
		// An empty date gets the ord-empty class so it can be styled apart from a filled one.
		builder.AddAttribute(5, "class", "pos-field " + (value is null ? "ord-empty" : ""));
		builder.AddAttribute(6, "type", withTime ? "datetime-local" : "date");
		builder.AddAttribute(7, "disabled", !Order.IsEditable);
		// The stored offset is shifted to the machine's local time and written in the forms the
		// date and datetime-local inputs accept; seconds are not written, so the field shows the
		// time to the minute.
		builder.AddAttribute(8, "value", value?.ToLocalTime().ToString(withTime ? "yyyy-MM-ddTHH:mm" : "yyyy-MM-dd", CultureInfo.InvariantCulture));
		// AssumeLocal reads a browser value that has no offset as local time, matching the
		// ToLocalTime used for display; text that does not parse, including a cleared field, sets
		// null.
		builder.AddAttribute(9, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this,
				e => set(DateTimeOffset.TryParse(e.Value?.ToString(), CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out var at) ? at : (DateTimeOffset?)null)));
		builder.CloseElement();
		builder.CloseElement();
	};

	/// <summary>
	/// The other payer of the order: named where one is chosen, otherwise
	/// searched among the customers while it is being typed.
	/// </summary>
	private RenderFragment OtherPayerElement() => builder =>
	{
		builder.OpenElement(0, "div");
		builder.AddAttribute(1, "class", "ord-field ord-other-payer");
		builder.OpenElement(2, "span");
		builder.AddContent(3, T["Anden betaler"]);
		builder.CloseElement();
		// The name, not the id, decides the branch: with a name the payer is shown by ActorLines,
		// whose remove action clears both id and name so the search input comes back.
		if (Order.OtherPayerName is not null)
		{
			builder.AddContent(4, ActorLines(Order.OtherPayerName, Order.OtherPayerId, "ord-other-payer-name",
					T["fjern"], "ord-other-payer-remove",
					() => { Order.OtherPayerId = null; Order.OtherPayerName = null; }));
		}
		else
		{
			builder.OpenElement(5, "div");
			builder.AddAttribute(6, "data-hits-scope");
			builder.OpenElement(7, "input");
			builder.AddAttribute(8, "class", "pos-field pos-search-input ord-other-payer-search");
			builder.AddAttribute(9, "placeholder", T["Søg anden betaler"]);
			builder.AddAttribute(10, "disabled", !Order.IsEditable);
			// oninput fires on every keystroke, so OnPayerInput sees each change of the search
			// text; the hits it leaves in _payerHits are listed below the input.
			builder.AddAttribute(11, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, OnPayerInput));
			builder.AddAttribute(12, "autocomplete", "off");
			builder.CloseElement();
			foreach (var customer in _payerHits)
			{
				builder.OpenElement(13, "button");
				builder.AddAttribute(14, "class", "pos-customer ord-other-payer-hit");
				builder.AddAttribute(15, "data-hit");
				// Each button's lambda captures its own customer, since a foreach variable is a
				// fresh variable on every pass in C#.
				builder.AddAttribute(16, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ChooseOtherPayer(customer)));
				builder.OpenElement(17, "strong");
				builder.AddContent(18, customer.Name);
				builder.CloseElement();
				builder.OpenElement(19, "span");
				builder.AddAttribute(20, "class", "pos-customer-meta");
				builder.AddContent(21, customer.Phone);
				builder.AddContent(22, " ");
				builder.AddContent(23, customer.Email);
				builder.CloseElement();
				builder.CloseElement();
			}
			builder.CloseElement();
		}
		builder.CloseElement();
	};

	/// <summary>Puts the chosen payer against the order.</summary>
	/// <param name="customer">The customer the office returned.</param>
	private void ChooseOtherPayer(CustomerInfo customer)
	{
		Order.OtherPayerId = customer.Id;
		Order.OtherPayerName = customer.Name;
		// Clearing the hits and the query means that if the payer is removed later, the search
		// input starts with no stale hits.
		_payerHits = [];
		_payerQuery = null;
	}

	/// <summary>
	/// The delivery address of the order: shown as the order names it, or
	/// edited in its fields with the customer's own addresses to pick from.
	/// </summary>
	private RenderFragment AddressElement() => builder =>
	{
		builder.OpenElement(0, "div");
		builder.AddAttribute(1, "class", "ord-field ord-delivery-address");
		builder.OpenElement(2, "span");
		builder.AddContent(3, T["Leveringsadresse"]);
		builder.CloseElement();
		// A non-null draft means edit mode; the captured draft is the one object that the binders,
		// the OK button and the close button all act on.
		if (_addressDraft is { } draft)
		{
			builder.OpenElement(4, "div");
			builder.AddAttribute(5, "class", "ord-address-edit");

			builder.OpenElement(6, "input");
			builder.AddAttribute(7, "class", "pos-field ord-address-line1");
			builder.AddAttribute(8, "placeholder", T["Adresse"]);
			// FormatValue, CreateBinder and SetUpdatesAttributeName reproduce what @bind produces:
			// typed text goes into the draft on change and the renderer knows the browser updates
			// value. Only the draft changes here; the order is untouched until OK.
			builder.AddAttribute(9, "value", BindConverter.FormatValue(draft.Line1));
			builder.AddAttribute(10, "onchange", EventCallback.Factory.CreateBinder(this, (string? text) => draft.Line1 = text, draft.Line1));
			builder.SetUpdatesAttributeName("value");
			builder.CloseElement();

			builder.OpenElement(11, "input");
			builder.AddAttribute(12, "class", "pos-field ord-address-line2");
			builder.AddAttribute(13, "placeholder", T["Adresse 2"]);
			builder.AddAttribute(14, "value", BindConverter.FormatValue(draft.Line2));
			builder.AddAttribute(15, "onchange", EventCallback.Factory.CreateBinder(this, (string? text) => draft.Line2 = text, draft.Line2));
			builder.SetUpdatesAttributeName("value");
			builder.CloseElement();

			builder.OpenElement(16, "span");
			builder.AddAttribute(17, "class", "ord-address-city");
			builder.OpenElement(18, "input");
			builder.AddAttribute(19, "class", "pos-field ord-address-postal");
			builder.AddAttribute(20, "placeholder", T["Postnr."]);
			builder.AddAttribute(21, "value", BindConverter.FormatValue(draft.PostalCode));
			builder.AddAttribute(22, "onchange", EventCallback.Factory.CreateBinder(this, (string? text) => draft.PostalCode = text, draft.PostalCode));
			builder.SetUpdatesAttributeName("value");
			builder.CloseElement();
			builder.OpenElement(23, "input");
			builder.AddAttribute(24, "class", "pos-field ord-address-city-name");
			builder.AddAttribute(25, "placeholder", T["By"]);
			builder.AddAttribute(26, "value", BindConverter.FormatValue(draft.City));
			builder.AddAttribute(27, "onchange", EventCallback.Factory.CreateBinder(this, (string? text) => draft.City = text, draft.City));
			builder.SetUpdatesAttributeName("value");
			builder.CloseElement();
			builder.CloseElement();

			// The customer's addresses are listed only when there is at least one; the list is
			// null while loading or when the order has no customer, and empty after a failed
			// fetch.
			if (_customerAddresses is { Count: > 0 })
			{
				builder.OpenElement(28, "span");
				builder.AddAttribute(29, "class", "pos-muted");
				builder.AddContent(30, T["Kundens adresser"]);
				builder.CloseElement();
				foreach (var address in _customerAddresses)
				{
					builder.OpenElement(31, "button");
					builder.AddAttribute(32, "type", "button");
					builder.AddAttribute(33, "class", "pos-link ord-address-choice");
					// Picking one of the customer's addresses goes through TakeAddress, so it is
					// trimmed and checked like a typed one.
					builder.AddAttribute(34, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => TakeAddress(address)));
					builder.AddContent(35, address);
					builder.CloseElement();
				}
			}

			builder.OpenElement(36, "span");
			builder.AddAttribute(37, "class", "ord-address-buttons");
			builder.OpenElement(38, "button");
			builder.AddAttribute(39, "type", "button");
			builder.AddAttribute(40, "class", "pos-primary ord-address-ok");
			// OK turns the draft into an address with ToAddress and hands it to TakeAddress, so a
			// draft with a blank first line clears the delivery address instead of saving it.
			builder.AddAttribute(41, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => TakeAddress(draft.ToAddress())));
			builder.AddContent(42, T["OK"]);
			builder.CloseElement();
			builder.OpenElement(43, "button");
			builder.AddAttribute(44, "type", "button");
			builder.AddAttribute(45, "class", "pos-secondary ord-address-close");
			// Closing drops the draft without touching the order's address.
			builder.AddAttribute(46, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _addressDraft = null));
			builder.AddContent(47, T["Luk"]);
			builder.CloseElement();
			builder.CloseElement();

			builder.CloseElement();
		}
		else
		{
			builder.OpenElement(48, "span");
			builder.AddAttribute(49, "class", "ord-value ord-address-text");
			// An order without a delivery address shows a dash.
			builder.AddContent(50, Order.DeliveryAddress?.ToString() ?? "–");
			// The change link is the only way into edit mode, and it appears only when the order
			// is editable; the address inputs themselves carry no disabled attribute.
			if (Order.IsEditable)
			{
				builder.OpenElement(51, "button");
				builder.AddAttribute(52, "type", "button");
				builder.AddAttribute(53, "class", "pos-link ord-address-change");
				builder.AddAttribute(54, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OpenAddressAsync));
				builder.AddContent(55, T["ret"]);
				builder.CloseElement();
			}
			builder.CloseElement();
		}
		builder.CloseElement();
	};

	/// <summary>Opens the address fields against what the order already names.</summary>
	private async Task OpenAddressAsync()
	{
		// The draft is set and the list reset before the await, so the fields can show at once;
		// the customer's addresses show up once the fetch finishes and the component renders
		// again.
		_addressDraft = new AddressDraft(Order.DeliveryAddress);
		_customerAddresses = null;
		// Without a customer on the order nothing is fetched and the list stays null, so no
		// address choices are shown.
		if (Order.CustomerId is not { } id)
			return;
		// Any failure other than running out of memory becomes an empty list, so the editor stays
		// open and simply offers no customer addresses.
		try { _customerAddresses = await Editing.CustomerAddressesAsync(id); }
		catch (Exception ex) when (ex is not OutOfMemoryException) { _customerAddresses = []; }
	}

	/// <summary>Puts a chosen address against the order.</summary>
	/// <param name="address">The address to take; <c>null</c> or one without a first line clears it.</param>
	private void TakeAddress(OrderAddress? address)
	{
		// Line1 alone decides whether an address is kept: null, or a Line1 of only spaces, clears
		// the delivery address. Otherwise Line1 and PostalCode are trimmed, Line2 and City go
		// through Blank and are trimmed, and Country goes through Blank untrimmed.
		Order.DeliveryAddress = address is not null && !string.IsNullOrWhiteSpace(address.Line1)
				? new OrderAddress(address.Line1.Trim(), Blank(address.Line2)?.Trim(),
						address.PostalCode.Trim(), Blank(address.City)?.Trim(), Blank(address.Country))
				: null;
		// Edit mode ends whether the address was taken or cleared.
		_addressDraft = null;
	}

	/// <summary>
	/// A selection among the stores the order may be recorded on. A store on
	/// the order that is not among them is still offered by its number.
	/// </summary>
	/// <param name="label">The field name.</param>
	/// <param name="css">The class of the field.</param>
	/// <param name="value">The store on the order.</param>
	/// <param name="allowNone">Whether the field may be left empty.</param>
	/// <param name="set">Puts a chosen store against the order.</param>
	private RenderFragment StoreElement(string label, string css, int? value, bool allowNone, Action<int?> set) => builder =>
	{
		builder.OpenElement(0, "label");
		builder.AddAttribute(1, "class", "ord-field " + css);
		builder.OpenElement(2, "span");
		builder.AddContent(3, label);
		builder.CloseElement();
		builder.OpenElement(4, "select");
		builder.AddAttribute(5, "class", "pos-field");
		builder.AddAttribute(6, "disabled", !Order.IsEditable);
		// The value is the store number in invariant culture, or an empty string that matches the
		// dash option's empty value.
		builder.AddAttribute(7, "value", value?.ToString(CultureInfo.InvariantCulture) ?? "");
		builder.AddAttribute(8, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this,
				e => set(int.TryParse(e.Value?.ToString(), out var store) ? store : (int?)null)));
		// Keying the select on the _stores instance makes the renderer replace the element rather
		// than patch it whenever LoadStoresAsync assigns a new list.
		builder.SetKey(_stores);
		// The empty option appears when it is allowed or when the order has no store, so a null
		// value always has an option to show. For example, allowNone false with a null value still
		// offers the dash until a store is picked.
		if (allowNone || value is null)
		{
			builder.OpenElement(9, "option");
			builder.AddAttribute(10, "value");
			builder.AddContent(11, "–");
			builder.CloseElement();
		}
		// A store on the order that _stores does not hold is offered as its number under the Butik
		// label, so the select can still show and keep it.
		if (value is { } current && _stores.All(it => it.Id != current))
		{
			builder.OpenElement(12, "option");
			builder.AddAttribute(13, "value", current);
			builder.AddContent(14, T.Format("Butik {0}", current));
			builder.CloseElement();
		}
		foreach (var store in _stores)
		{
			builder.OpenElement(15, "option");
			builder.AddAttribute(16, "value", store.Id);
			builder.AddContent(17, store.Name);
			builder.CloseElement();
		}
		builder.CloseElement();
		builder.CloseElement();
	};

	/// <summary>
	/// Loads the stores once, and only when the layout holds a unit or
	/// collect-at field.
	/// </summary>
	private async Task LoadStoresAsync()
	{
		// The stores are fetched only when the layout has a unit or collect-at field. The flag is
		// set before the await, so a second call made while the first is still loading returns at
		// once and does not fetch twice.
		if (_storesLoaded || !Layout.Any(it => it.Kind is SalesOrderFieldKind.OrganizationalUnit or SalesOrderFieldKind.CollectAtOrganizationalUnit))
			return;
		// The flag is set even if StoresAsync then throws, so once set the fetch is not tried
		// again.
		_storesLoaded = true;
		_stores = await Editing.StoresAsync();
	}

	/// <summary>
	/// The parent order, named where one is chosen and otherwise searched
	/// while it is being typed.
	/// </summary>
	private RenderFragment ParentOrderElement() => builder =>
	{
		builder.OpenElement(0, "div");
		builder.AddAttribute(1, "class", "ord-field ord-parent-order");
		builder.OpenElement(2, "span");
		builder.AddContent(3, T["Overordnet ordre"]);
		builder.CloseElement();
		// The identifier, not ParentOrderId, decides whether a parent is shown or searched for.
		if (Order.ParentOrderIdentifier is { } identifier)
		{
			builder.OpenElement(4, "span");
			builder.AddAttribute(5, "class", "ord-value");
			builder.OpenElement(6, "span");
			builder.AddAttribute(7, "class", "ord-parent-identifier");
			builder.AddContent(8, identifier);
			builder.CloseElement();
			builder.OpenElement(9, "button");
			builder.AddAttribute(10, "type", "button");
			builder.AddAttribute(11, "class", "pos-link ord-parent-remove");
			// Unlike the address change link, the remove button stays visible but is disabled when
			// the order cannot be edited.
			builder.AddAttribute(12, "disabled", !Order.IsEditable);
			builder.AddAttribute(13, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this,
					() => { Order.ParentOrderId = null; Order.ParentOrderIdentifier = null; }));
			builder.AddContent(14, T["fjern"]);
			builder.CloseElement();
			builder.CloseElement();
		}
		else
		{
			builder.OpenElement(15, "div");
			builder.AddAttribute(16, "data-hits-scope");
			builder.OpenElement(17, "input");
			builder.AddAttribute(18, "class", "pos-field pos-search-input ord-parent-search");
			builder.AddAttribute(19, "placeholder", T["Søg ordre"]);
			builder.AddAttribute(20, "disabled", !Order.IsEditable);
			builder.AddAttribute(21, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, OnParentInput));
			builder.AddAttribute(22, "autocomplete", "off");
			builder.CloseElement();
			foreach (var hit in _parentHits)
			{
				builder.OpenElement(23, "button");
				builder.AddAttribute(24, "class", "pos-customer ord-parent-hit");
				builder.AddAttribute(25, "data-hit");
				// Each hit button captures its own hit and shows only its Text; choosing it copies
				// the hit's Id and Identifier onto the order.
				builder.AddAttribute(26, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ChooseParent(hit)));
				builder.AddContent(27, hit.Text);
				builder.CloseElement();
			}
			builder.CloseElement();
		}
		builder.CloseElement();
	};

	/// <summary>Puts the chosen order against the new one as its parent.</summary>
	/// <param name="order">The order the office returned.</param>
	private void ChooseParent(OrderReference order)
	{
		Order.ParentOrderId = order.Id;
		Order.ParentOrderIdentifier = order.Identifier;
		// Clearing the hits and the query means a later removal of the parent starts the search
		// empty.
		_parentHits = [];
		_parentQuery = null;
	}
}
