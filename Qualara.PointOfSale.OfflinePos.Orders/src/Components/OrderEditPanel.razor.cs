using Qualara.Financial.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Microsoft.AspNetCore.Components;

namespace Qualara.PointOfSale.OfflinePos.Orders.Components;

#pragma warning disable CS8618 // fields assigned during init or on first use

/// <summary>Loads an order or quote — supplied, by id, or new — shows it in
/// the order editor with its header actions, and saves it through the
/// editing flow or the caller's own save.</summary>
public partial class OrderEditPanel
{
	/// <summary>The order editing flow — load, create and save, either online
	/// or against a draft — supplied by the screen.</summary>
	[Parameter, EditorRequired] public OrderEditing Editing { get; set; } = null!;
	/// <summary>The order to edit, or null for a new order.</summary>
	[Parameter] public int? OrderId { get; set; }
	/// <summary>Edit a quote (Misavia's tilbud) rather than an order.</summary>
	[Parameter] public bool Quote { get; set; }
	/// <summary>The organisational unit the (new) order lives in, used where
	/// the order names none.</summary>
	[Parameter, EditorRequired] public int OrganizationalUnitId { get; set; }
	/// <summary>The heading's noun — "Salgsordre" by default.</summary>
	[Parameter] public string? Caption { get; set; } = null;
	private string Kind => Caption ?? T["Salgsordre"];
	private string Title(OrderEdit edit) => edit.Id.HasValue
		? (edit.IsQuote ? T.Format("Tilbud {0}", edit.Identifier) : $"{Kind} {edit.Identifier}")
		: (edit.IsQuote ? T["Nyt tilbud"] : T.Format("Ny {0}", Kind.ToLowerInvariant()));
	/// <summary>Customer search over the local copy's customers.</summary>
	[Parameter, EditorRequired] public Func<string, IReadOnlyList<CustomerInfo>> CustomerSearch { get; set; } = null!;
	/// <summary>Search Misavia's full customer list for one not in the local copy.</summary>
	[Parameter] public Func<Task<CustomerInfo?>>? FullCustomerSearch { get; set; }
	/// <summary>Search Misavia's product catalogue for one not in the local copy.</summary>
	[Parameter] public Func<Task<ProductHit?>>? FullProductSearch { get; set; }
	/// <summary>Open a customer's card.</summary>
	[Parameter] public EventCallback<int> OnOpenCustomer { get; set; }
	/// <summary>Open a product instance's card.</summary>
	[Parameter] public EventCallback<int> OnOpenInstance { get; set; }
	/// <summary>The VAT rate for a product (and variant), used when the order's
	/// VAT exemption changes; 25 when unknown.</summary>
	[Parameter] public Func<int, int?, decimal?>? ProductVatRate { get; set; }
	/// <summary>A product's current cost price (variant rows may differ),
	/// stamped on a new line.</summary>
	[Parameter] public Func<int, int?, decimal?>? ProductCostPrice { get; set; }
	/// <summary>Whether the operator's profile covers commercial figures
	/// (kostpris and availability).</summary>
	[Parameter] public bool ShowProfitAllowed { get; set; }
	/// <summary>The available quantity for a product row, when known.</summary>
	[Parameter] public Func<int, int?, Task<decimal?>>? ProductAvailable { get; set; }
	/// <summary>Attach an image to a product.</summary>
	[Parameter] public Func<int, string, byte[], Task>? AttachImage { get; set; }
	/// <summary>Create a new customer from the editor; returns the customer
	/// to select in the order.</summary>
	[Parameter] public Func<CustomerDraft, Task<CustomerInfo?>>? CreateCustomer { get; set; }
	/// <summary>Improve a text in the editor; null when it could not.</summary>
	[Parameter] public Func<string, Task<string?>>? ImproveText { get; set; }
	/// <summary>Product search over the local copy.</summary>
	[Parameter, EditorRequired] public Func<string, IReadOnlyList<ProductHit>> ProductSearch { get; set; } = null!;
	/// <summary>The product name for a line, from the local copy (null when
	/// unknown).</summary>
	[Parameter, EditorRequired] public Func<int, string> ProductName { get; set; } = null!;
	/// <summary>Runs on a new order before it opens, to fill in defaults.</summary>
	[Parameter] public Action<OrderEdit>? NewOrderDefaults { get; set; }
	/// <summary>Supplies the order to edit; null loads it (or the quote) by
	/// OrderId through the editing flow.</summary>
	[Parameter] public Func<Task<OrderEdit?>>? Start { get; set; }
	/// <summary>Saves an edited order (not a quote) when the caller supplies
	/// its own persistence; null saves through the editing flow.</summary>
	[Parameter] public Func<OrderEdit, Task>? Save { get; set; }
	/// <summary>Runs after the order has been saved.</summary>
	[Parameter] public EventCallback<OrderEdit> OnSaved { get; set; }
	/// <summary>Runs when the operator cancels or goes back.</summary>
	[Parameter] public EventCallback OnClosed { get; set; }
	/// <summary>Extra toolbar actions for a saved order, given its id.</summary>
	[Parameter] public RenderFragment<int>? Tools { get; set; }
	/// <summary>Extra content below the editor for a saved order, given its id.</summary>
	[Parameter] public RenderFragment<int>? Below { get; set; }
	/// <summary>Actions for a saved order, given its id, shown in the header.</summary>
	[Parameter] public RenderFragment<int>? Common { get; set; }
	/// <summary>Actions for a saved order, given its id, behind the header's More
	/// menu.</summary>
	[Parameter] public RenderFragment<int>? More { get; set; }
	/// <summary>Keys ("Alt+M") for opening the More menu.</summary>
	[Parameter] public string? MoreKeys { get; set; }
	/// <summary>Notices shown within the order header for a saved order, given
	/// its id.</summary>
	[Parameter] public RenderFragment<int>? Notices { get; set; }

	private bool _moreOpen = false;
	private IReadOnlyList<OrderTypeInfo> _types = [];
	private IReadOnlyList<LayoutCell> _layout = [];
	private OrderEdit? _edit;
	private OrderEdit? _original;
	private OrderTypeInfo? _type;
	private int? _fallbackTaskType;
	private IReadOnlyList<ActionCodeInfo> _actionCodes = [];
	private IReadOnlyList<ItemStateInfo> _itemStates = [];
	private IReadOnlyList<TaskTypeChoice> _taskTypes = [];
	private bool _taskTypeRequiredSetting;
	private bool _supportsDescription;
	private bool _showsParentOrder;
	private bool _showsUnit;
	private bool _supportsInstances;
	private IReadOnlyList<QuoteCurrency> _currencies = [];
	private IReadOnlyList<ProductRuleInfo> _rules = [];
	private bool _ready;
	// Whether the order needs a task type: the Misavia point-of-sale setting, a
	// required type on the order type, or a matching rule asking for it.
	private bool TaskTypeRequired => (_taskTypeRequiredSetting || (_type?.IsTaskTypeRequired ?? false)
		|| _rules.Any(it => it.RequiresTaskType))
		&& _layout.Any(it => it.Kind == SalesOrderFieldKind.TaskType) && (_edit?.IsEditable ?? false);
	// Whether a matching rule asks for an assignee (and the layout shows it).
	private bool AssigneeRequired => _rules.Any(it => it.RequiresAssignee)
		&& _layout.Any(it => it.Kind == SalesOrderFieldKind.Assignee) && (_edit?.IsEditable ?? false);
	private bool _busy;
	private string? _error;

	private async Task ApplyProductRulesAsync() => await RefreshProductRulesAsync(addProducts: true);

	// Matches rules against the order's products and — when adding — adds each
	// rule's products once (AppliedProductRuleIds on the order).
	private async Task RefreshProductRulesAsync(bool addProducts)
	{
		var edit = _edit;
		var type = _type;
		if (edit is null || type is null) return;
		var productIds = edit.Lines.Select(it => it.ProductId).Where(it => it > 0).Distinct().ToList();
		// Quotes never match product rules, and an order without real products (ids above zero)
		// skips the lookup, leaving no rule requirements in force.
		_rules = productIds.Count == 0 || edit.IsQuote
			? []
			: await Editing.MatchingProductRulesAsync(edit.TypeId, productIds, edit.TaskTypeId);
		// Runs on every refresh, including open and a task type change, because the matching
		// rules, and so whether the assignee becomes operator, may have changed.
		ApplyAssigneeAsOperator();
		// Matching still happens for a read-only order so the flags reflect its rules, but lines
		// are only added when adding was asked for and the order can be edited.
		if (!addProducts || !edit.IsEditable) return;
		foreach (var rule in _rules.Where(it => it.ProductsToAdd.Count > 0
				&& !edit.AppliedProductRuleIds.Contains(it.Id)))
		{
			// The rule id is recorded before its products are added, so a later refresh never adds
			// the same rule's products twice, even if the operator removes them.
			edit.AppliedProductRuleIds.Add(rule.Id);
			foreach (var productId in rule.ProductsToAdd)
			{
				var added = new OrderLineEdit
				{
					ProductId = productId,
					Name = ProductName(productId) ?? T.Format("Produkt {0}", productId),
					Quantity = 1,
					ActionCodeId = type.DefaultActionCodeId,
					CauseReference = $"rule:{rule.Id}",
					// Stamped like any other added product.
					CostPrice = ProductCostPrice?.Invoke(productId, null)
				};
				// The line is fitted to the order before it joins Lines.
				edit.FitNewLine(added);
				edit.Lines.Add(added);
			}
		}
	}

	// A product with "Operatøren skal være den tildelte" makes the order's
	// assignee also its operator — at order level, since one line cannot have
	// two operators. The operator stays editable afterwards; changing the
	// assignee keeps the operator in step.
	private void ApplyAssigneeAsOperator()
	{
		if (_edit is not { IsEditable: true } edit) return;
		if (edit.AssigneeUserId is not { } assignee) return;
		// Matching rules: the order's products or its task type (rules can match
		// on either).
		if (_rules.Any(it => it.MakesAssigneeOperator)) edit.OperatorUserId = assignee;
	}

	/// <summary>
	/// Lines whose product has no known VAT rate, or no rate lookup at all, are taken as 25.
	/// </summary>
	private void SetExemptVat(OrderEdit edit, bool exempt)
		=> edit.SetExemptVat(exempt, line => ProductVatRate?.Invoke(line.ProductId, line.VariantId) ?? OrderLineEdit.DefaultVatRate);

	protected override async Task OnInitializedAsync()
	{
		await LoadAsync();
		// Set even when loading failed, so the page leaves the loading text and shows the error
		// with a back button.
		_ready = true;
	}

	private Task LoadAsync() => RunAsync(async () =>
	{
		_types = await Editing.TypesAsync();
		_actionCodes = await Editing.ActionCodesAsync();
		// Without order types nothing can be shown or created, so loading stops with a message
		// instead of picking a type from an empty list.
		if (_types.Count == 0) throw new InvalidOperationException(T["Ordretyperne er ikke hentet fra Misavia endnu (kræver forbindelse én gang)"]);
		if (Start is not null || OrderId is not null)
		{
			var order = Start is not null
				? await Start()
				: Quote
					? await Editing.FetchQuoteAsync(OrderId!.Value) ?? throw new InvalidOperationException(T["Tilbuddet findes ikke længere i Misavia"])
					: await Editing.LoadAsync(OrderId!.Value) ?? throw new InvalidOperationException(T["Ordren findes ikke længere i Misavia"]);
			// An order whose type is no longer among the loaded types falls back to the first type
			// rather than failing; _types is known non-empty here.
			_type = _types.FirstOrDefault(it => it.Id == order.TypeId) ?? _types.First();
			// The untouched copy is what SaveAsync and SaveQuoteAsync diff the edit against; it is
			// taken before the editor can change the order, and a new order has none.
			_original = order.Copy();
			_edit = order;
		}
		else
		{
			// A new order always starts with the first type; a new quote gets no task type.
			_type = _types[0];
			var order = new OrderEdit
			{
				TypeId = _type.Id,
				OrganizationalUnitId = OrganizationalUnitId,
				IsQuote = Quote,
				TaskTypeId = Quote ? null : await Editing.TaskTypeForNewOrderAsync(_type, OrganizationalUnitId)
			};
			// Caller defaults run last, so they can override the type's task type and the unit.
			NewOrderDefaults?.Invoke(order);
			_edit = order;
		}
		// The unit settings below use the order's own unit when it names one, otherwise the
		// panel's unit.
		_fallbackTaskType = await Editing.TaskTypeForNewOrderAsync(_type, _edit.OrganizationalUnitId ?? OrganizationalUnitId);
		_supportsDescription = await Editing.SupportsDescriptionAsync(_edit.OrganizationalUnitId ?? OrganizationalUnitId);
		_showsParentOrder = await Editing.ShowsParentOrderAsync(_edit.OrganizationalUnitId ?? OrganizationalUnitId);
		_showsUnit = await Editing.ShowsOrganizationalUnitAsync(_edit.OrganizationalUnitId ?? OrganizationalUnitId);
		_supportsInstances = await Editing.SupportsProductInstancesAsync(_edit.OrganizationalUnitId ?? OrganizationalUnitId);
		_taskTypeRequiredSetting = await Editing.TaskTypeRequiredAsync(_edit.OrganizationalUnitId ?? OrganizationalUnitId);
		// Task types and quote currencies fall back to empty lists when offline, so the editor
		// still opens against the local copy; other failures end the load.
		try { _taskTypes = await Editing.TaskTypesAsync(); }
		catch (OfflineException) { _taskTypes = []; }
		_layout = await Editing.LayoutAsync(_type);
		// The quote currencies, for the currency choice and its exchange rate.
		if (_edit.IsQuote)
		{
			try { _currencies = await Editing.CurrenciesAsync(); }
			catch (OfflineException) { _currencies = []; }
		}
		// No products are added on open; the rules are only matched.
		await RefreshProductRulesAsync(addProducts: false);
		// The item states, for the editor.
		_itemStates = await Editing.ItemStatesAsync(_edit.OrganizationalUnitId ?? OrganizationalUnitId);
	});

	private Task TypeChangedAsync(int typeId) => RunAsync(async () =>
	{
		// The id comes from the editor's own type list, so First is expected to find it; if not,
		// RunAsync shows the error.
		_type = _types.First(it => it.Id == typeId);
		_fallbackTaskType = await Editing.TaskTypeForNewOrderAsync(_type, _edit?.OrganizationalUnitId ?? OrganizationalUnitId);
		// A new order takes the type's task type; without one, the assignee is
		// cleared too.
		if (_edit is { Id: null } fresh)
		{
			fresh.TaskTypeId = _fallbackTaskType;
			// A new order whose type brings no task type loses its assignee as well, since the
			// assignee goes with the task type.
			if (fresh.TaskTypeId is null) (fresh.AssigneeUserId, fresh.AssigneeName) = (null, null);
		}
		// A saved order keeps its task type only where the new type allows it.
		if (_edit is { Id: not null } retagged && retagged.TaskTypeId is { } tag
			&& !_type.AllowsTaskType(tag)) retagged.TaskTypeId = _fallbackTaskType;
		_layout = await Editing.LayoutAsync(_type);
	});

	private Task SaveAsync() => RunAsync(async () =>
	{
		var edit = _edit!;
		// Misavia needs a customer on a quote, and on an order before it can get
		// new lines.
		if (edit.CustomerId is null && (edit.IsQuote || edit.Lines.Any(it => it.Id is null)))
			throw new InvalidOperationException(T["Vælg en kunde: Misavia kræver en kunde på ordren, før den kan få produkter"]);
		// Required task type.
		if (TaskTypeRequired && edit.TaskTypeId is null)
			throw new InvalidOperationException(T["Vælg en opgavetype: den er påkrævet på ordren"]);
		// An assignee required by a product on the order.
		if (AssigneeRequired && edit.AssigneeUserId is null)
			throw new InvalidOperationException(T["Vælg hvem opgaven er tildelt: et produkt på ordren kræver det"]);
		// Built once per save from the action codes loaded on open.
		var actions = new OrderEditing.ActionCodeLookup(_actionCodes);
		// Quotes always save through the editing flow; a caller's own Save applies only to orders,
		// new or saved.
		if (edit.IsQuote && edit.Id is null)
			await Editing.CreateQuoteAsync(edit, edit.OrganizationalUnitId ?? OrganizationalUnitId, actions);
		else if (edit.IsQuote)
			await Editing.SaveQuoteAsync(_original!, edit, edit.OrganizationalUnitId ?? OrganizationalUnitId, actions);
		else if (Save is not null)
			await Save(edit);
		else if (edit.Id is null)
			await Editing.CreateAsync(edit, edit.OrganizationalUnitId ?? OrganizationalUnitId, actions);
		else
			await Editing.SaveAsync(_original!, edit, edit.OrganizationalUnitId ?? OrganizationalUnitId, actions);
		// Reached only when the save did not throw, so OnSaved never sees a failed save.
		await OnSaved.InvokeAsync(edit);
	});

	private async Task RunAsync(Func<Task> action)
	{
		_busy = true;
		_error = null;
		try { await action(); }
		catch (Exception exception) when (exception is not OutOfMemoryException) { _error = exception.Message.Split('\n')[0]; }
		finally
		{
			// Cleared in all cases so the Save and Cancel buttons come back after a failure.
			_busy = false;
		}
	}
}
#pragma warning restore CS8618
