using Microsoft.AspNetCore.Components;
using Qualara.Financial.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;

namespace Qualara.PointOfSale.OfflinePos.Orders.Components;

/// <summary>The sales order editor, laid out by Sapera's own layout for the document class.</summary>
public partial class OrderEditor : ComponentBase
{
	// The state fields, NotOnQuotes/Shown and the injected Fields/Prices/T are declared once, in
	// OrderEditor.cs, OrderEditor.Bindings.cs and OrderEditor.PricesAndCosts.razor.cs.

	[Parameter][EditorRequired] public OrderEdit Order { get; set; } = null!;
	[Parameter][EditorRequired] public OrderTypeInfo Type { get; set; } = null!;
	[Parameter][EditorRequired] public Func<string, IReadOnlyList<CustomerInfo>> CustomerSearch { get; set; } = null!;
	/// <summary>The unfiltered customer list, for picking from the full list; skipped where it is too large unfiltered.</summary>
	[Parameter] public Func<Task<CustomerInfo?>>? FullCustomerSearch { get; set; }
	/// <summary>The unfiltered product list, for picking from the full list; skipped where it is too large unfiltered.</summary>
	[Parameter] public Func<Task<ProductHit?>>? FullProductSearch { get; set; }
	/// <summary>Opens the chosen customer's card in the host's own app instead of filling it in.</summary>
	[Parameter] public EventCallback<int> OnOpenCustomer { get; set; }
	/// <summary>Opens a serialized product's instance card in the host's own app for editing.</summary>
	[Parameter] public EventCallback<int> OnOpenInstance { get; set; }
	/// <summary>The current VAT rate for a product and category - the host's tax books, asked when the editor needs it.</summary>
	[Parameter] public Func<int, int?, decimal?>? ProductVatRate { get; set; }
	/// <summary>The current cost price for a product and category - the host's books; the editor calculates the margin hint from it.</summary>
	[Parameter] public Func<int, int?, decimal?>? ProductCostPrice { get; set; }
	/// <summary>Whether the caller may see the cost figures.</summary>
	[Parameter] public bool ShowProfitAllowed { get; set; }
	/// <summary>The warehouse's free quantity for a product and category - the host's stock books.</summary>
	[Parameter] public Func<int, int?, Task<decimal?>>? ProductAvailable { get; set; }
	/// <summary>Attaches an image to the document. Null where the host does not attach.</summary>
	[Parameter] public Func<int, string, byte[], Task>? AttachImage { get; set; }
	/// <summary>Registers a new customer from the document and returns the stored row.</summary>
	[Parameter] public Func<CustomerDraft, Task<CustomerInfo?>>? CreateCustomer { get; set; }
	/// <summary>Searches the products.</summary>
	[Parameter][EditorRequired] public Func<string, IReadOnlyList<ProductHit>> ProductSearch { get; set; } = null!;
	/// <summary>Raised after the document's type changes, so the host can re-search under the new default action code.</summary>
	[Parameter] public EventCallback<int> OnTypeChanged { get; set; }
	[Parameter][EditorRequired] public OrderEditing Editing { get; set; } = null!;
	/// <summary>Resolves product names.</summary>
	[Parameter][EditorRequired] public Func<int, string?> ProductName { get; set; } = null!;
	/// <summary>The type's default task type for a row without one.</summary>
	[Parameter] public int? FallbackTaskTypeId { get; set; }
	/// <summary>The host's setting makes a task type mandatory (quotes exempt - a quote never carries a task).</summary>
	[Parameter] public bool TaskTypeRequired { get; set; }
	/// <summary>The host's setting makes an assignee mandatory.</summary>
	[Parameter] public bool AssigneeRequired { get; set; }
	/// <summary>Raised after lines were added to the document.</summary>
	[Parameter] public EventCallback OnLinesAdded { get; set; }
	/// <summary>Raised once a document's task-type choice is known.</summary>
	[Parameter] public EventCallback OnTaskTypeChanged { get; set; }
	/// <summary>Raised once the document's assignee is known.</summary>
	[Parameter] public EventCallback OnAssigneeChanged { get; set; }
	/// <summary>Improves note text - the host's AI service where there is one.</summary>
	[Parameter] public Func<string, Task<string>>? ImproveText { get; set; }
	/// <summary>The latest exchange rate for the document's currency - the host asks its books and the editor sets the factor.</summary>
	[Parameter] public Func<QuoteCurrency, Task<decimal?>>? ExchangeRate { get; set; }
	[Parameter] public bool SupportsDescription { get; set; }
	[Parameter] public bool ShowsParentOrder { get; set; }
	[Parameter] public bool ShowsOrganizationalUnit { get; set; }
	[Parameter] public bool SupportsProductInstances { get; set; }
	private async Task ToggleStockAsync(OrderLineEdit line)
	{
		// Clicking the open line's button again closes the panel; clicking another line switches
		// the panel to that line and reloads both lists.
		if (ReferenceEquals(_stockOpen, line)) { _stockOpen = null; return; }
		_stockOpen = line;
		// Both lists are cleared before the awaits so the panel never shows the previous line's
		// locations or instances while the new ones load.
		_lineLocations = null;
		_lineInstances = null;
		try
		{
			// Instances load first; a non-serialized product gets an empty list without asking the
			// host. A missing organizational unit is passed as 0.
			IReadOnlyList<OrderInstanceOption> instances = line.IsInstanceProduct ? await Editing.LineInstancesAsync(line.ProductId, line.VariantId) : [];
			if (!ReferenceEquals(_stockOpen, line)) return;
			_lineInstances = instances;
			IReadOnlyList<OrderLineLocation> locations = await Editing.LineLocationsAsync(line.ProductId, line.VariantId, Order.OrganizationalUnitId ?? 0);
			if (!ReferenceEquals(_stockOpen, line)) return;
			_lineLocations = locations;
		}
		catch (Exception e) when (e is not OutOfMemoryException)
		{
			// A list the host could not reach leaves no location to choose.
			if (!ReferenceEquals(_stockOpen, line)) return;
			_lineLocations = []; _lineInstances = _lineInstances ?? [];
			// Only the first line of the exception message is kept, so a multi-line host error
			// does not flood the problem banner.
			_problem = e.Message.Split('\n')[0];
		}
	}
	/// <summary>Sets the chosen stock location on a line.</summary>
	private void ChooseLocation(OrderLineEdit line, object? value)
	{
		// An unparseable value or an id not in the loaded list leaves the line unchanged; id, unit
		// and name are copied together so they always match one location.
		if (!int.TryParse(value?.ToString(), out var id) || _lineLocations?.FirstOrDefault(it => it.Id == id) is not { } location) return;
		line.LocationId = location.Id; line.LocationUnitId = location.OrganizationalUnitId; line.LocationName = location.Name;
	}
	/// <summary>Names which instance the note on a serialized product line is about - or clears it.</summary>
	private void ChooseLineInstance(OrderLineEdit line, object? value)
	{
		// Any value that is not a known instance id, including the empty first option, clears both
		// the instance id and its text.
		var chosen = int.TryParse(value?.ToString(), out var id) ? _lineInstances?.FirstOrDefault(it => it.Id == id) : null;
		line.InstanceId = chosen?.Id;
		line.InstanceText = chosen?.Text;
	}
	/// <summary>
	/// The gross/net choice is read once here; later changes to the host's display do not reset it.
	/// </summary>
	protected override void OnInitialized() => _exVat = Prices.ExVat;
	/// <summary>
	/// Runs on every parameter change, so each loader has to return early when its inputs are
	/// unchanged.
	/// </summary>
	protected override async Task OnParametersSetAsync()
	{
		await LoadInstancesAsync();
		await LoadPaymentTermsAsync();
		await LoadStoresAsync();
	}
	/// <summary>Loads the customer's serialized instances once per customer.</summary>
	private async Task LoadInstancesAsync()
	{
		// A null customer compares equal to an unset field, so the first render with no customer
		// loads nothing and keeps the empty list.
		if (Order.CustomerId == _instancesFor) return;
		// Recorded before the await so a failed load is not retried until the customer changes.
		_instancesFor = Order.CustomerId;
		try { _instances = Order.CustomerId is { } customer ? await Editing.CustomerInstancesAsync(customer) : []; }
		catch (Exception e) when (e is not OutOfMemoryException) { _instances = []; _problem = e.Message.Split('\n')[0]; }
	}
	/// <summary>The document's serialized product, picked from the customer's instances.</summary>
	private RenderFragment InstanceElement() => builder =>
	{
		builder.OpenElement(740, "label");
		builder.AddAttribute(741, "class", "ord-field ord-product-instance");
		builder.OpenElement(742, "span");
		builder.AddContent(743, T["Serienummervare"]);
		builder.CloseElement();
		builder.AddMarkupContent(744, "\n\t\t");
		builder.OpenElement(745, "select");
		builder.AddAttribute(746, "class", "pos-field");
		builder.AddAttribute(747, "value", Order.ProductInstanceId?.ToString(System.Globalization.CultureInfo.InvariantCulture) ?? "");
		builder.AddAttribute(748, "disabled", !Order.IsEditable);
		builder.AddAttribute(749, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, ChooseInstance));
		builder.OpenElement(750, "option");
		builder.AddAttribute(751, "value");
		// The placeholder text says why the list may be empty: no customer yet, or a customer
		// without instances.
		builder.AddContent(752, Order.CustomerId is null ? T["Vælg kunde først"] : _instances.Count == 0 ? T["Kunden har ingen"] : "–");
		builder.CloseElement();
		// A chosen instance missing from the customer's list still renders, with the document's own text.
		if (Order.ProductInstanceId is { } chosen && _instances.All(it => it.Id != chosen))
		{
			builder.OpenElement(753, "option");
			builder.AddAttribute(754, "value", chosen);
			builder.AddContent(755, Order.ProductInstanceText);
			builder.CloseElement();
		}
		foreach (var instance in _instances)
		{
			builder.OpenElement(756, "option");
			builder.AddAttribute(757, "value", instance.Id);
			builder.AddContent(758, instance.Text);
			builder.CloseElement();
		}
		builder.CloseElement();
		builder.CloseElement();
	};
	/// <summary>Copies the chosen instance onto the document, or clears it.</summary>
	private void ChooseInstance(ChangeEventArgs e)
	{
		// An unknown non-empty id changes nothing; only the empty placeholder clears the four
		// instance fields together.
		if (int.TryParse(e.Value?.ToString(), out var id) && _instances.FirstOrDefault(it => it.Id == id) is { } instance)
			{ Order.ProductInstanceId = instance.Id; Order.ProductInstanceProductId = instance.ProductId; Order.ProductInstanceVariantId = instance.VariantId; Order.ProductInstanceText = instance.Text; }
		else if (string.IsNullOrEmpty(e.Value?.ToString())) { Order.ProductInstanceId = null; Order.ProductInstanceProductId = null; Order.ProductInstanceVariantId = null; Order.ProductInstanceText = null; }
	}
	// The yes/no field that starts or removes products.
	private async Task ToggleAsync(OrderFieldInfo field, bool value)
	{
		// The value is stored before any host call, so the checkbox keeps its state even when the
		// reaction query fails.
		Order.Values[field.SystemName] = value;
		// A field id of 0 means the field has no stored row yet, so there are no reactions to look
		// up.
		if (field.EavFieldId == 0) return; // not yet stored - the query wants the stored field
		try
		{
			var (products, cause, removeCause) = await Editing.FieldReactionAsync(Type.Id, field.EavFieldId, value);
			foreach (var (productId, quantity) in products)
			{
				var line = new OrderLineEdit
				{
					ProductId = productId, Name = ProductName(productId) ?? T.Format("Produkt {0}", productId),
					Quantity = quantity, ActionCodeId = Type.DefaultActionCodeId, CauseReference = cause,
					CostPrice = ProductCostPrice?.Invoke(productId, null),
				};
				// Each new line is fitted to the document before it is added, so it takes the
				// document's settings like any other new line.
				Order.FitNewLine(line);
				Order.Lines.Add(line);
			}
			// Removal runs after the additions and spares locked lines; lines added just above
			// carry the new cause, not the removed one.
			if (removeCause is not null) Order.Lines.RemoveAll(it => it.CauseReference == removeCause && !it.IsLocked);
			// The host is only told when at least one line was added; a removal alone raises no
			// event.
			if (products.Count > 0) await OnLinesAdded.InvokeAsync();
		}
		catch (Exception e) when (e is not OutOfMemoryException) { _problem = e.Message.Split('\n')[0]; }
	}
	/// <summary>
	/// Clears the query and the hits together so the hit list never outlives its query.
	/// </summary>
	private void ClearProductSearch() => (_productQuery, _productHits) = (null, []);
	/// <summary>Whether a layout cell shows on this document.</summary>
	private bool IsShown(LayoutCell cell)
	{
		// Cells with no kind show only when they carry rich text; quotes hide task-related fields
		// and show the reported currency only when currencies exist.
		return cell.Kind switch
		{
			null => cell.RichText is not null,
			SalesOrderFieldKind.Description => SupportsDescription && !Order.IsQuote,
			SalesOrderFieldKind.ParentSalesOrder => ShowsParentOrder && !Order.IsQuote,
			SalesOrderFieldKind.OrganizationalUnit => ShowsOrganizationalUnit && !Order.IsQuote,
			SalesOrderFieldKind.CollectAtOrganizationalUnit => Type.SupportsCollect && !Order.IsQuote,
			SalesOrderFieldKind.Currency => Order.IsQuote && Currencies.Count > 0,
			SalesOrderFieldKind.ProductInstance => SupportsProductInstances,
			SalesOrderFieldKind.TypeField => cell.FieldUuid is { } uuid && Type.Fields.Any(it => it.Uuid == uuid),
			{ } kind => Shown.Contains(kind) && (!Order.IsQuote || !NotOnQuotes.Contains(kind)),
		};
	}
	/// <summary>Groups for the paper layout: the boxed block sits apart.</summary>
	private IEnumerable<(string Class, string? Heading, IReadOnlyList<LayoutCell> Cells)> PaperGroups()
	{
		// Sorting by row, then column gives every group its cells in reading order.
		var visible = Layout!.Where(IsShown).OrderBy(it => it.Row).ThenBy(it => it.Column).ToList();
		// Every long-text field keeps one full-width strip below the field columns, whatever row number it has.
		var notes = visible.Where(IsLongText).ToList();
		// Named layout groups take precedence; when the grouper returns null the column split
		// below is used instead.
		IReadOnlyList<LayoutGroup>? named = LayoutGroups.Group(visible.Where(it => !IsLongText(it)).ToList());
		if (named is not null)
		{
			foreach (var group in named)
				yield return (group.Caption is null ? "order" : "box", group.Caption, group.Cells);
			if (notes.Count > 0) yield return ("notes", null, notes);
			yield break;
		}
		// Columns 0 to 11 form the order block and column 12 and up the task block; for example a
		// cell in column 14 lands under the task heading.
		var order = visible.Where(it => !IsLongText(it) && it.Column < 12).ToList();
		var task = visible.Where(it => !IsLongText(it) && it.Column >= 12).ToList();
		if (order.Count > 0) yield return ("order", null, order);
		if (task.Count > 0) yield return ("task", T["Opgave"], task);
		if (notes.Count > 0) yield return ("notes", null, notes);
	}

	/// <summary>Long-text fields and memos run the strip's width.</summary>
	private bool IsLongText(LayoutCell cell) => (cell.Kind is SalesOrderFieldKind.Description or SalesOrderFieldKind.PublicNote or SalesOrderFieldKind.InternalNote)
		|| (cell.Kind is SalesOrderFieldKind.TypeField && Type.Fields.FirstOrDefault(it => it.Uuid == cell.FieldUuid)?.Kind == OrderFieldKind.Memo);
}
