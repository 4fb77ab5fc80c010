using System.Linq.Expressions;
using System.Text.Json;
using Qualara.PointOfSale.Kernel;
using Qualara.PointOfSale.Kernel.Pricing;
using Qualara.PointOfSale.OfflinePos.Shared;
using Qualara.PointOfSale.OfflinePos.Store;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;

namespace Qualara.PointOfSale.OfflinePos.Orders.Components;

/// The order the cashier is working on: the buyer, the assignee, the fields of the
/// order's type and the lines.
public partial class OrderEditor : ComponentBase
{
	private RenderFragment CustomerElement() => __builder =>
	{
		// One box for locating the buyer. A found buyer is shown where the box was.
		__builder.OpenElement(0, "div");
		__builder.AddAttribute(1, "class", "ord-field ord-customer");
		__builder.AddMarkupContent(2, "<span>Kunde</span>");
		if (Order.CustomerName is { } name)
		{
			__builder.AddContent(3, ActorLines(name, Order.CustomerId, "ord-customer-name", "skift", "ord-customer-change", () =>
			{
				Order.CustomerId = null;
				Order.CustomerName = null;
			}));
		}
		else
		{
			__builder.OpenElement(4, "div");
			__builder.AddAttribute(5, "data-hits-scope");
			__builder.OpenElement(6, "div");
			__builder.AddAttribute(7, "class", "ord-customer-search");
			__builder.OpenElement(8, "input");
			__builder.AddAttribute(9, "class", "pos-field pos-search-input ord-customer-search");
			__builder.AddAttribute(10, "data-hotkey", "F3");
			__builder.AddAttribute(11, "data-autofocus");
			__builder.AddAttribute(12, "title", T["Søg kunde"]);
			__builder.AddAttribute(13, "placeholder", T["Søg kunde: navn eller telefon"]);
			__builder.AddAttribute(14, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, FindCustomersAsync));
			__builder.AddAttribute(15, "autocomplete", "off");
			__builder.AddAttribute(16, "data-scan", "field");
			__builder.CloseElement();
			if (FullCustomerSearch is not null)
			{
				__builder.OpenElement(17, "button");
				__builder.AddAttribute(18, "type", "button");
				__builder.AddAttribute(19, "class", "ord-full-search");
				__builder.AddAttribute(20, "title", T["Fuld søgning"]);
				__builder.AddAttribute(21, "disabled", !Order.IsEditable);
				__builder.AddAttribute(22, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, FullCustomerSearchAsync));
				__builder.OpenComponent<Shared.Components.Icon>(23);
				__builder.AddComponentParameter(24, "Name", "filter");
				__builder.AddComponentParameter(25, "Size", 18);
				__builder.CloseComponent();
				__builder.CloseElement();
			}
			__builder.CloseElement();
			if (CreateCustomer is not null && _customerHits.Count == 0
				&& _customerSearchedFor is not null && _customerSearchedFor == _customerQuery?.Trim())
			{
				// Searched, found nothing: offer to create the customer from the query.
				__builder.OpenElement(26, "div");
				__builder.AddAttribute(27, "class", "ord-customer-create");
				__builder.AddMarkupContent(28, "<span class=\"pos-muted\">Ingen kunder fundet.</span>");
				__builder.OpenElement(29, "button");
				__builder.AddAttribute(30, "type", "button");
				__builder.AddAttribute(31, "class", "pos-secondary ord-create-person");
				__builder.AddAttribute(32, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => CreateCustomerAsync(false)));
				__builder.AddContent(33, "Opret privatkunde");
				__builder.CloseElement();
				__builder.OpenElement(34, "button");
				__builder.AddAttribute(35, "type", "button");
				__builder.AddAttribute(36, "class", "pos-secondary ord-create-company");
				__builder.AddAttribute(37, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => CreateCustomerAsync(true)));
				__builder.AddContent(38, "Opret erhvervskunde");
				__builder.CloseElement();
				__builder.CloseElement();
			}
			foreach (var customer in _customerHits)
			{
				__builder.OpenElement(39, "button");
				__builder.AddAttribute(40, "class", "pos-customer");
				__builder.AddAttribute(41, "data-hit");
				__builder.AddAttribute(42, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ChooseCustomer(customer)));
				__builder.OpenElement(43, "strong");
				__builder.AddContent(44, customer.Name);
				__builder.CloseElement();
				__builder.OpenElement(45, "span");
				__builder.AddAttribute(46, "class", "pos-customer-meta");
				__builder.AddContent(47, customer.Phone);
				__builder.AddContent(48, " ");
				__builder.AddContent(49, customer.Email);
				__builder.CloseElement();
				__builder.CloseElement();
			}
			__builder.CloseElement();
		}
		__builder.CloseElement();
	};

	private bool CanAssign => Order.IsEditable && (Order.TaskTypeId ?? FallbackTaskTypeId) is not null;
	private RenderFragment AssigneeElement() => __builder =>
	{
		__builder.OpenElement(0, "div");
		__builder.AddAttribute(1, "class", "ord-field ord-assignee");
		__builder.OpenElement(2, "span");
		__builder.AddContent(3, "Tildelt");
		__builder.AddContent(4, AssigneeRequired ? " *" : "");
		__builder.CloseElement();
		if (Order.AssigneeUserId is { } id)
		{
			__builder.OpenElement(5, "span");
			__builder.AddAttribute(6, "class", "ord-value");
			__builder.AddContent(7, Order.AssigneeName ?? T.Format("Bruger {0}", id));
			if (CanAssign)
			{
				// Changing it means naming somebody else, so it rebuilds the box.
				__builder.OpenElement(8, "button");
				__builder.AddAttribute(9, "class", "pos-link");
				__builder.AddAttribute(10, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { Order.AssigneeUserId = null; Order.AssigneeName = null; }));
				__builder.AddContent(11, "skift");
				__builder.CloseElement();
			}
			__builder.CloseElement();
		}
		else if (!CanAssign)
		{
			__builder.OpenElement(12, "span");
			__builder.AddAttribute(13, "class", "ord-value pos-muted");
			__builder.AddContent(14, Order.IsEditable ? T["Ordretypen har ingen opgave"] : "–");
			__builder.CloseElement();
		}
		else
		{
			__builder.OpenElement(15, "input");
			__builder.AddAttribute(16, "class", "pos-field pos-search-input");
			__builder.AddAttribute(17, "placeholder", T["Søg medarbejder: navn"]);
			__builder.AddAttribute(18, "value", _userQuery);
			__builder.AddAttribute(19, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, OnUserInput));
			__builder.AddAttribute(20, "autocomplete", "off");
			__builder.AddAttribute(21, "data-scan", "field");
			__builder.CloseElement();
			foreach (var user in _userHits)
			{
				__builder.OpenElement(22, "button");
				__builder.AddAttribute(23, "class", "pos-customer");
				__builder.AddAttribute(24, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ChooseUser(user)));
				__builder.OpenElement(25, "strong");
				__builder.AddContent(26, user.Name);
				__builder.CloseElement();
				__builder.CloseElement();
			}
		}
		__builder.CloseElement();
	};

	private async Task ChooseUser(OrderUser user)
	{
		Order.AssigneeUserId = user.Id;
		Order.AssigneeName = user.Name;
		// An order with a task type of its own keeps it. The fallback is only taken when none was
		// set.
		Order.TaskTypeId ??= FallbackTaskTypeId;

		_userQuery = null;
		_userHits = [];
		await OnAssigneeChanged.InvokeAsync();
	}

	/// One labeled input for a field of the order's type.
	private RenderFragment Field(OrderFieldInfo field)
	{
		var label = field.IsMandatory ? $"{field.Name} *" : field.Name;

		// RenderTemplateField (OrderEditor.FieldsAndSearch.razor.cs) draws the input for each kind of field.
		return builder => RenderTemplateField(field, label, builder);
	}

	/// The order's type. Changing it re-reads its fields.
	private async Task ChangeTypeAsync(ChangeEventArgs e)
	{
		// Text that is not a number, or the type already on the order, changes nothing and raises
		// no event.
		if (int.TryParse(e.Value?.ToString(), out var id) && id != Order.TypeId)
		{
			Order.TypeId = id;
			await OnTypeChanged.InvokeAsync(id);
		}
	}

	private async Task CreateCustomerAsync(bool isCompany)
	{
		// The typed text names the new customer.
		var customer = await CreateCustomer((_customerQuery ?? "").ToCustomerDraft(isCompany));
		if (customer is not null)
		{
			ChooseCustomer(customer);
		}
	}

	/// The product search window; a product chosen there is added as a line.
	private async Task FullProductSearchAsync()
	{
		if (await FullProductSearch() is { } hit)
		{
			await AddProductAsync(hit);
		}
	}

	/// The search window. It comes back only when something was chosen there, as the same
	/// customer a dropdown hit carries — so the rest is shared.
	private async Task FullCustomerSearchAsync()
	{
		if (await FullCustomerSearch() is { } customer)
		{
			ChooseCustomer(customer);
		}
	}

	/// Takes the buyer for the order. Phone and e-mail are filled in only where the
	/// order has none; the delivery address follows the customer's address.
	private void ChooseCustomer(CustomerInfo customer)
	{
		Order.CustomerId = customer.Id;
		Order.CustomerName = customer.Name;
		Order.Phone ??= customer.Phone;
		Order.Email ??= customer.Email;
		Order.DeliveryAddress = string.IsNullOrWhiteSpace(customer.Address)
			? null
			: new OrderAddress(customer.Address.Trim(), null, customer.PostalCode?.Trim() ?? "", Blank(customer.City), null);

		_customerHits = [];
		_customerQuery = null;

		// Reads the buyer's own instances and payment term, then re-renders.
		_ = InvokeAsync(async () =>
		{
			await LoadInstancesAsync();

			if (customer.Id is { } customerId)
			{
				await TakeCustomersPaymentTermAsync(customerId);
			}

			StateHasChanged();
		});
	}

	/// Swaps the chosen line for another item, keeping its place. The search box is
	/// focused for picking the replacement.
	private async Task ReplaceAsync(OrderLineEdit line)
	{
		_replacing = line;
		ClearProductSearch();
		StateHasChanged();

		// The box it opens in does not exist until after the next paint.
		await Task.Yield();
		await _productSearch.FocusAsync();
	}

	/// The buyer may want something that goes with the product they took — an
	/// adapter, a cable. Offers that all add themselves are added at once; otherwise
	/// the cashier chooses.
	private async Task OfferRelatedAsync(OrderLineEdit main)
	{
		// Any open choice is dropped first, so a failed or empty lookup leaves no stale offer on
		// screen.
		_related = null;
		IReadOnlyList<RelatedOffer> offers;
		try
		{
			offers = await Editing.RelatedProductsAsync(main.ProductId);
		}
		catch (Exception ex) when (ex is not OutOfMemoryException)
		{
			return;
		}

		if (offers.Count == 0)
		{
			return;
		}

		// When every offer adds itself, there is nothing to ask, so all are added at once. When
		// the offers are mixed, the automatic ones start as chosen.
		if (offers.All(it => it.AddAutomatically))
		{
			await AddRelatedAsync(main, offers);
		}
		else
		{
			_related = new(main, offers, [.. from offer in offers where offer.AddAutomatically select offer]);
		}
	}

	/// Marks or unmarks one offer in the choice.
	private static void Choose(RelatedChoice related, RelatedOffer offer, bool chosen)
	{
		if (chosen)
		{
			related.Chosen.Add(offer);
			return;
		}

		related.Chosen.Remove(offer);
	}

	/// A related product takes the main product's amount when the offer scales with
	/// it — two lamps, two bulbs.
	private static decimal RelatedQuantity(OrderLineEdit main, RelatedOffer offer)
		=> offer.ScalesWithQuantity ? main.Quantity * offer.Quantity : offer.Quantity;

	/// Puts the chosen related products on the order, priced from the offer.
	private async Task AddRelatedAsync(OrderLineEdit main, IReadOnlyList<RelatedOffer> offers)
	{
		_related = null;

		// An offer given as a percentage is taken of the main product's price.
		var fixedPrice = main.Price ?? main.ExpectedPrice;
		foreach (var offer in offers)
		{
			var line = new OrderLineEdit
			{
				ProductId = offer.ProductId,
				VariantId = offer.VariantId,
				Name = offer.Name,
				Quantity = RelatedQuantity(main, offer),
				ActionCodeId = Type.DefaultActionCodeId,
			};

			// For example, a main price of 200 with 15 percent gives 30.00. The result is rounded
			// to two decimals.
			line.Price = offer.PricePercent is { } percent && fixedPrice is { } price
				? decimal.Round(price * percent / 100m, 2)
				: offer.Price;

			// The related product's own VAT rate, 25 % where none is known.
			line.VatRate = ProductVatRate?.Invoke(offer.ProductId, offer.VariantId) ?? OrderLineEdit.DefaultVatRate;

			// Same as `AddProductAsync`: a linked product in a group is priced and graded by it.
			line.CostPrice = ProductCostPrice?.Invoke(offer.ProductId, offer.VariantId);
			Order.FitNewLine(line);

			Order.Lines.Add(line);
		}

		await OnLinesAdded.InvokeAsync();
	}

	/// An amount in Danish notation with at most two decimals.
	private static string? Number(decimal? value) => value?.ToString("0.##", System.Globalization.CultureInfo.GetCultureInfo("da-DK"));

	protected override async Task OnAfterRenderAsync(bool firstRender)
	{
		// Stock shown from the start is read once the editor has rendered.
		if (firstRender && _showStock)
		{
			await LoadAvailableAsync();
		}
	}

	/// Toggles the reading. What is known is kept — a block turned off remembers what
	/// it last showed.
	private async Task ToggleStockAsync()
	{
		_showStock = !_showStock;
		if (_showStock)
		{
			await LoadAvailableAsync();
		}
	}

	/// Reads the stock of every product on the lines that is not known yet.
	private async Task LoadAvailableAsync()
	{
		// Without an availability callback, no stock is read and the loading flag is never set.
		if (ProductAvailable is not { } available)
		{
			return;
		}

		_stockLoading = true;
		StateHasChanged();

		// The keys are copied into a list first because _available is written inside the loop.
		// Each product and variant pair is asked only once, and only if it is not already known.
		foreach (var key in Order.Lines.Select(it => (it.ProductId, it.VariantId)).Distinct().Where(it => !_available.ContainsKey(it)).ToList())
		{
			try
			{
				_available[key] = (await available(key.ProductId, key.VariantId));
			}
			catch (Exception ex) when (ex is not OutOfMemoryException)
			{
				// An unanswered number is no reading.
				_available[key] = default;
			}

			// Each answer is a repaint of its own, so a long answer list reads as it
			// comes in rather than all at once.
			StateHasChanged();
		}

		_stockLoading = false;
		StateHasChanged();
	}

	/// Splits the line at the typed number of pieces; the remainder becomes a line of
	/// its own right below it.
	private void SplitLine(OrderLineEdit line)
	{
		// When the typed quantity does not parse, the line stays whole and the cashier is told
		// why.
		if (Decimal(_splitQuantity) is not { } quantity)
		{
			_problem = T["Skriv antallet som et tal."];
			return;
		}

		try
		{
			// Split throws InvalidOperationException for a quantity it rejects. That message is
			// shown and the order is left unchanged.
			var remainder = line.Split(quantity);
			Order.Lines.Insert(Order.Lines.IndexOf(line) + 1, remainder);

			_splitting = null;
			_problem = null;
		}
		catch (InvalidOperationException ex)
		{
			_problem = ex.Message;
		}
	}

	/// Up or down within the order.
	private void MoveLine(OrderLineEdit line, int step)
	{
		var from = Order.Lines.IndexOf(line);
		var to = from + step;
		// A move past either end does nothing, e.g. step -1 on the first line. A line not in the
		// order (index -1) also stays put.
		if (from >= 0 && to >= 0 && to < Order.Lines.Count)
		{
			Order.Lines.RemoveAt(from);
			Order.Lines.Insert(to, line);
		}
	}

	/// Opens or closes the line's notes.
	private void ToggleNotes(OrderLineEdit line)
	{
		// Remove returns false when the line was not in the set, and only then is it added. So the
		// same call both opens and closes.
		if (!_notesOpen.Remove(line))
		{
			_notesOpen.Add(line);
		}
	}

	/// Blank as nothing, so a cleared field empties the value instead of storing all
	/// spaces as a name, a number or a date that reads as there.
	private static string? Blank(string? text) => string.IsNullOrWhiteSpace(text) ? null : text;

	/// Picking opens with every unlocked line chosen and nothing in the box. A box
	/// that holds no number clears the chosen lines' state.
	private void StartStates()
	{
		_statePicking = true;
		_stateToSet = "";
		_stateChosen.Clear();
		foreach (var line in Order.Lines.Where(it => !it.IsLocked))
		{
			_stateChosen.Add(line);
		}
	}

	private void ToggleState(OrderLineEdit line)
	{
		if (!_stateChosen.Remove(line))
		{
			_stateChosen.Add(line);
		}
	}

	private void ApplyStates()
	{
		// Text that is not a whole number gives null, so the chosen lines lose their state.
		var state = int.TryParse(_stateToSet, out var asId) ? asId : (int?)null;
		// Locked lines are skipped even when they are in the chosen set.
		foreach (var line in Order.Lines.Where(it => _stateChosen.Contains(it) && !it.IsLocked))
		{
			line.StateId = state;
		}

		_statePicking = false;
		_stateChosen.Clear();
	}

	/// Picking opens with every unlocked, priced line chosen.
	private void StartFixedPrice()
	{
		_fixedPicking = true;
		_fixedTotal = "";
		_fixedAsOneLine = false;
		_fixedText = "";
		_fixedNote = null;
		_problem = null;

		// A previous pick's quantity is not carried over.
		_fixedQuantity = "";
		_fixedChosen.Clear();
		// Only lines that are unlocked and already priced are chosen at the start.
		foreach (var line in Order.Lines.Where(it => !it.IsLocked && it.Money is not null))
		{
			_fixedChosen.Add(line);
		}
	}

	private void ToggleFixed(OrderLineEdit line)
	{
		if (!_fixedChosen.Remove(line))
		{
			_fixedChosen.Add(line);
		}
	}

	private decimal FixedChosenTotal
	{
		// Excluding or including VAT, as the order shows its prices.
		get => _fixedChosen.Sum(it => (_exVat ? it.Money?.TotalExVat : it.Money?.Total) ?? 0m);
	}

	/// Gives the chosen lines the typed fixed price. A quantity is asked for only
	/// where the group has one.
	private void ApplyFixedPrice()
	{
		if (Decimal(_fixedTotal) is not { } montant)
		{
			_problem = T["Skriv den faste pris."];
			return;
		}

		// The chosen lines in the order's own order.
		var chosen = Order.Lines.Where(_fixedChosen.Contains).ToList();
		decimal? stykker = null;

		// A typed quantity is only read when the chosen lines form a group that has a quantity.
		// Otherwise it is ignored, even if it is not a number.
		if (!string.IsNullOrWhiteSpace(_fixedQuantity) && OrderFixedPrice.GroupQuantity(chosen) is not null)
		{
			if (Decimal(_fixedQuantity) is not { } amount)
			{
				_problem = T["Skriv antallet som et tal."];
				return;
			}

			stykker = amount;
		}

		// A price typed excluding VAT is turned into the total including VAT by the
		// chosen lines' own ratio of the two.
		var excluding = chosen.Sum(it => it.Money?.TotalExVat ?? 0m);
		// For example, typing 800 excluding VAT for lines at 1250 including and 1000 excluding
		// gives 1000.00. When the lines total 0 excluding VAT, the typed amount is used as is.
		var total = _exVat && excluding != 0
			? decimal.Round(montant * chosen.Sum(it => it.Money?.Total ?? 0m) / excluding, 2)
			: montant;

		try
		{
			// When Apply throws InvalidOperationException, the picker stays open with its choices
			// and the message is shown.
			OrderFixedPrice.Apply(Order.Lines, chosen, total, _fixedAsOneLine, _fixedText, stykker);
			_fixedPicking = false;
			_problem = null;
			_fixedChosen.Clear();
		}
		catch (InvalidOperationException ex)
		{
			_problem = ex.Message;
		}
	}

	/// Removed locally: unlocking the lines lets them be priced normally again.
	private void RemoveFixedPrice(int group)
	{
		OrderFixedPrice.Reset(Order.Lines, group);
		_fixedNote = null;
	}

	/// <summary>
	/// Removes the fixed-price group the changed line belongs to, and tells the
	/// cashier so.
	/// </summary>
	private void BreakFixedPrice(OrderLineEdit line)
	{
		if (line.FixedGroup is not { } group)
		{
			return;
		}

		OrderFixedPrice.Reset(Order.Lines, group);
		_fixedNote = T["Den faste pris er fjernet, fordi en linje i den blev ændret. Sæt den igen med \"Fast pris\"."];
	}

	/// Removes the line. A line with a claim is remembered with its action code and
	/// place, so the removal can be undone.
	private void RemoveLine(OrderLineEdit line)
	{
		if (HasClaim(line))
		{
			// Only the latest claim removal is kept for undo. A later one replaces it.
			_claimUndo = (line, line.ActionCodeId, Order.Lines.IndexOf(line));
		}

		// The group is reset while the line is still in the list, so the reset covers this line
		// too.
		BreakFixedPrice(line);
		Order.Lines.Remove(line);
	}

	/// On a line which has come from the server — one which was never there has nothing
	/// to write off.
	private bool HasClaim(OrderLineEdit line) =>
		line.Id is not null
		&& ActionCodes.FirstOrDefault(it => it.Id == line.ActionCodeId)?.AccountMode ==
		   Financial.Web.ServiceClients.ActionCodeAccountMode.Claim;
}
