/*
 * Shows a customer's addresses, loaded through the injected CustomerAddresses service, either as
 * one row per address or as a DataGrid with the clicked address shown below it, and lets the user
 * edit or delete one address at a time. OnParametersSetAsync loads the list once per ActorId, and
 * saving or deleting reloads it. Every load, save and delete runs through RunAsync, which sets the
 * shared _busy flag that disables buttons and turns failures into the _error text shown at the
 * top. The rest of the UI state is _selected for the grid, _editing for the open form and
 * _confirmDelete for a pending delete.
 */
using Qualara.PointOfSale.OfflinePos.App.Components.Grid;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>
/// A customer's addresses. Each address renders as its own row by default; set
/// <see cref="AsTable"/> for the plain data-grid presentation.
/// </summary>
public class CustomerAddressesPanel : ComponentBase
{
	[Parameter] [EditorRequired] public int ActorId { get; set; }

	/// <summary>Show the addresses in the plain <see cref="Grid.DataGrid{T}"/>, with the selected one below it.</summary>
	[Parameter] public bool AsTable { get; set; }

	[Inject] private CustomerAddresses Addresses { get; set; } = null!;
	[Inject] private UiErrors Errors { get; set; } = null!;
	[Inject] private Texts T { get; set; } = null!;

	/// <summary>
	/// Filled in OnInitialized rather than here because injected properties such as T are only set
	/// after construction; until then the list is empty.
	/// </summary>
	private IReadOnlyList<GridColumn<CustomerAddress>> _columns = [];

	/// <summary>
	/// Nullable fields fall back to an empty string, so every column's Text returns a non-null
	/// string.
	/// </summary>
	protected override void OnInitialized() => _columns =
	[
		new() { Key = nameof(CustomerAddress.Name), Caption = T["Navn"], Text = it => it.Name ?? "" },
		new() { Key = nameof(CustomerAddress.Line1), Caption = T["Adresse"], Text = it => it.Line1 },
		new() { Key = nameof(CustomerAddress.Line2), Caption = T["Adresse 2"], Text = it => it.Line2 ?? "" },
		new() { Key = nameof(CustomerAddress.PostalCode), Caption = T["Postnr."], Text = it => it.PostalCode },
		new() { Key = nameof(CustomerAddress.District), Caption = T["By"], Filter = GridFilterKind.Options,
		        Text = it => it.District ?? "" },
		new() { Key = nameof(CustomerAddress.Country), Caption = T["Land"], Filter = GridFilterKind.Options,
		        Text = it => it.Country ?? "" },
	];

	/// <summary>
	/// In table mode only; it is matched by Id, not by reference, because each reload replaces the
	/// list with new records.
	/// </summary>
	private CustomerAddress? _selected;
	private IReadOnlyList<CustomerAddress>? _addresses;
	/// <summary>
	/// Working copy of the address whose form is open; each input change replaces it with a
	/// modified copy.
	/// </summary>
	private CustomerAddress? _editing;
	/// <summary>
	/// Id of the address whose delete buttons are waiting for confirmation.
	/// </summary>
	private int? _confirmDelete;
	private bool _busy;
	private string? _error;
	/// <summary>
	/// ActorId whose addresses were last requested; null until the first load.
	/// </summary>
	private int? _loadedFor;

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "div");
		builder.AddAttribute(1, "class", "customer-addresses");
		if (_error != null)
		{
			builder.OpenElement(2, "p");
			builder.AddAttribute(3, "class", "pos-error");
			builder.AddContent(4, _error);
			builder.CloseElement();
		}
		// A null list means loading is still in progress, which is kept apart from a loaded empty
		// list.
		if (_addresses == null)
		{
			builder.OpenElement(5, "p");
			builder.AddAttribute(6, "class", "pos-muted");
			builder.AddContent(7, T["Henter adresser …"]);
			builder.CloseElement();
		}
		else if (_addresses.Count == 0)
		{
			builder.OpenElement(8, "p");
			builder.AddAttribute(9, "class", "pos-muted");
			builder.AddContent(10, T["Kunden har ingen andre adresser."]);
			builder.CloseElement();
		}
		else if (AsTable)
		{
			builder.OpenElement(11, "div");
			builder.AddAttribute(12, "class", "customer-addresses-table");
			builder.OpenComponent<DataGrid<CustomerAddress>>(13);
			builder.AddComponentParameter(14, "Name", "ActorFinancialAddressList");
			builder.AddComponentParameter(15, "Columns", _columns);
			builder.AddComponentParameter(16, "Rows", _addresses);
			builder.AddComponentParameter(17, "RowClass", (Func<CustomerAddress, string>)(it =>
				it.Id == _selected?.Id ? "grid-row-marked customer-address-row" : "customer-address-row"));
			// Clicking a row also closes any open form or delete confirmation.
			builder.AddComponentParameter(18, "OnRowClick", EventCallback.Factory.Create<CustomerAddress>(this, it =>
			{
				_selected = it;
				_editing = null;
				_confirmDelete = null;
			}));
			builder.CloseComponent();
			builder.CloseElement();
			// Looks up the selection in the current list, so after a reload the fresh record
			// shows, and a deleted one shows nothing.
			var chosen = _selected is { } selected ? _addresses.FirstOrDefault(it => it.Id == selected.Id) : null;
			if (chosen != null)
				builder.AddContent(19, AddressView(chosen));
		}
		else
		{
			foreach (var address in _addresses)
				builder.AddContent(20, AddressView(address));
		}
		builder.CloseElement();
	}

	/// <summary>
	/// Renders one address as an edit form when it is the one in _editing, otherwise as a summary
	/// row with edit and delete buttons or the delete confirmation.
	/// </summary>
	private RenderFragment AddressView(CustomerAddress address) => builder =>
	{
		if (_editing is { } edit && edit.Id == address.Id)
		{
			builder.OpenElement(21, "form");
			builder.AddAttribute(22, "class", "pos-card-section customer-address-edit");
			builder.AddAttribute(23, "onsubmit", EventCallback.Factory.Create<EventArgs>(this, SaveAsync));
			EditField(builder, 24, T["Navn"], false, "pos-field", edit.Name,
				EventCallback.Factory.Create<ChangeEventArgs>(this, e =>
				{
					// Starts from the latest _editing rather than the render-time copy, so changes
					// already made to other fields are kept.
					_editing = (_editing ?? edit) with { Name = e.Value?.ToString() };
				}));
			EditField(builder, 25, T["Adresse"], true, "pos-field customer-address-line1", edit.Line1,
				EventCallback.Factory.Create<ChangeEventArgs>(this, e =>
				{
					// The starred fields Line1 and PostalCode turn a null value into an empty
					// string; the others keep null.
					_editing = (_editing ?? edit) with { Line1 = e.Value?.ToString() ?? string.Empty };
				}));
			EditField(builder, 26, T["Adresse 2"], false, "pos-field", edit.Line2,
				EventCallback.Factory.Create<ChangeEventArgs>(this, e =>
				{
					_editing = (_editing ?? edit) with { Line2 = e.Value?.ToString() };
				}));
			EditField(builder, 27, T["Postnr."], true, "pos-field", edit.PostalCode,
				EventCallback.Factory.Create<ChangeEventArgs>(this, e =>
				{
					_editing = (_editing ?? edit) with { PostalCode = e.Value?.ToString() ?? string.Empty };
				}));
			EditField(builder, 28, T["By"], false, "pos-field", edit.District,
				EventCallback.Factory.Create<ChangeEventArgs>(this, e =>
				{
					_editing = (_editing ?? edit) with { District = e.Value?.ToString() };
				}));
			EditField(builder, 29, T["Land"], false, "pos-field", edit.Country,
				EventCallback.Factory.Create<ChangeEventArgs>(this, e =>
				{
					_editing = (_editing ?? edit) with { Country = e.Value?.ToString() };
				}));
			builder.OpenElement(30, "div");
			builder.AddAttribute(31, "class", "pos-actions");
			builder.OpenElement(32, "button");
			builder.AddAttribute(33, "type", "button");
			builder.AddAttribute(34, "class", "pos-secondary");
			builder.AddAttribute(35, "data-hotkey", "Escape");
			builder.AddAttribute(36, "onclick", EventCallback.Factory.Create(this, () => { _editing = null; }));
			builder.AddContent(37, T["Annullér"]);
			builder.CloseElement();
			builder.AddMarkupContent(38, "\n");
			builder.OpenElement(39, "button");
			builder.AddAttribute(40, "type", "submit");
			builder.AddAttribute(41, "class", "pos-primary customer-address-save");
			// Save stays disabled while busy or while Line1 or PostalCode is blank, judged from
			// the copy captured at the last render.
			builder.AddAttribute(42, "disabled",
				_busy || string.IsNullOrWhiteSpace(edit.Line1) || string.IsNullOrWhiteSpace(edit.PostalCode));
			builder.AddContent(43, T["Gem"]);
			builder.CloseElement();
			builder.CloseElement();
			builder.CloseElement();
			return;
		}

		builder.OpenElement(50, "div");
		builder.AddAttribute(51, "class", "pos-history-row customer-address");
		builder.OpenElement(52, "span");
		builder.AddAttribute(53, "class", "pos-history-number");
		// The heading is the Name, or Line1 when there is no Name.
		builder.AddContent(54, address.Name ?? address.Line1);
		builder.CloseElement();
		builder.AddMarkupContent(55, "\n");
		builder.OpenElement(56, "span");
		builder.AddAttribute(57, "class", "pos-muted");
		// Line1 is left out when it is already the heading, and blank parts are dropped. Example:
		// no Name, Line1 "Storgade 1", PostalCode "8000", no District, Country "DK" gives the
		// heading "Storgade 1" and details "8000, DK", since Trim turns "8000 " into "8000".
		builder.AddContent(58, string.Join(", ", new[]
		{
			address.Name == null ? null : address.Line1,
			address.Line2,
			(address.PostalCode + " " + address.District).Trim(),
			address.Country,
		}.Where(it => !string.IsNullOrWhiteSpace(it))));
		builder.CloseElement();
		if (_confirmDelete == address.Id)
		{
			builder.OpenElement(60, "button");
			builder.AddAttribute(61, "class", "pos-danger customer-address-delete-yes");
			builder.AddAttribute(62, "disabled", _busy);
			builder.AddAttribute(63, "onclick", EventCallback.Factory.Create(this, () => DeleteAsync(address)));
			builder.AddContent(64, T["Ja, slet"]);
			builder.CloseElement();
			builder.AddMarkupContent(65, "\n");
			builder.OpenElement(66, "button");
			builder.AddAttribute(67, "class", "pos-secondary");
			builder.AddAttribute(68, "onclick", EventCallback.Factory.Create(this, () => { _confirmDelete = null; }));
			builder.AddContent(69, T["Annullér"]);
			builder.CloseElement();
		}
		else
		{
			builder.OpenElement(70, "button");
			builder.AddAttribute(71, "class", "pos-icon-button customer-address-edit-open");
			builder.AddAttribute(72, "title", T["Ret"]);
			builder.AddAttribute(73, "disabled", _busy);
			builder.AddAttribute(74, "onclick", EventCallback.Factory.Create(this, () =>
			{
				// Editing starts from the list's own record; the with expressions make copies, so
				// the list entry is unchanged until a save and reload.
				_editing = address;
				_confirmDelete = null;
			}));
			builder.OpenComponent<Icon>(75);
			builder.AddComponentParameter(76, "Name", "edit");
			builder.AddComponentParameter(77, "Size", 16);
			builder.CloseComponent();
			builder.CloseElement();
			builder.AddMarkupContent(78, "\n");
			builder.OpenElement(79, "button");
			builder.AddAttribute(80, "class", "pos-icon-button customer-address-delete");
			builder.AddAttribute(81, "title", T["Slet"]);
			builder.AddAttribute(82, "disabled", _busy);
			builder.AddAttribute(83, "onclick", EventCallback.Factory.Create(this, () => { _confirmDelete = address.Id; }));
			builder.OpenComponent<Icon>(84);
			builder.AddComponentParameter(85, "Name", "x");
			builder.AddComponentParameter(86, "Size", 16);
			builder.CloseComponent();
			builder.CloseElement();
		}
		builder.CloseElement();
	};

	/// <summary>
	/// OpenRegion gives each field its own sequence space, so the inner numbers 0 to 9 repeat
	/// across the six calls without clashing. The input's onchange raises onChange when the value
	/// is committed.
	/// </summary>
	private static void EditField(RenderTreeBuilder builder, int sequence, string caption, bool required,
		string fieldClass, string? value, EventCallback<ChangeEventArgs> onChange)
	{
		builder.OpenRegion(sequence);
		builder.OpenElement(0, "label");
		builder.AddAttribute(1, "class", "pos-label");
		builder.AddContent(2, caption);
		if (required)
			builder.AddContent(3, " *");
		builder.OpenElement(4, "input");
		builder.AddAttribute(5, "class", fieldClass);
		builder.AddAttribute(6, "data-scan", "field");
		builder.AddAttribute(7, "value", value);
		builder.AddAttribute(8, "onchange", onChange);
		builder.CloseElement();
		builder.CloseElement();
		builder.AddMarkupContent(9, "\n");
		builder.CloseRegion();
	}

	protected override async Task OnParametersSetAsync()
	{
		// Parameters are set again on every parent re-render, so the list is only reloaded when
		// the customer changes.
		if (_loadedFor == ActorId)
			return;
		_loadedFor = ActorId;
		// Clears the previous customer's list, form, confirmation and error before loading.
		_addresses = null;
		_editing = null;
		_confirmDelete = null;
		_error = null;
		await RunAsync(async () =>
		{
			// Captured before the await so it can be compared with _loadedFor once the response
			// arrives.
			var actorId = ActorId;
			var list = await Addresses.ListAsync(actorId);
			// A slower response for an earlier customer is dropped, so only the current one shows.
			if (_loadedFor == actorId)
				_addresses = list;
		});
	}

	private Task SaveAsync() => RunAsync(async () =>
	{
		// If UpdateAsync throws, the lines after it do not run, so _editing keeps the form open
		// beside the error.
		await Addresses.UpdateAsync(_editing!);
		_editing = null;
		_addresses = await Addresses.ListAsync(ActorId);
	});

	private Task DeleteAsync(CustomerAddress address) => RunAsync(async () =>
	{
		// The confirmation is cleared first, so the row returns to its normal buttons whatever the
		// outcome.
		_confirmDelete = null;
		var deleted = await Addresses.DeleteAsync(address.Id);
		// A false result sets the message after RunAsync has cleared _error, so it stays shown
		// while the list reloads.
		if (!deleted)
			_error = T["Sapera beholder adressen, fordi den er brugt (fx på en ordre)."];
		_addresses = await Addresses.ListAsync(ActorId);
	});

	/// <summary>
	/// Clears the previous error and marks the component busy for the whole action. The offline
	/// exception gets a fixed message, and any other exception except OutOfMemoryException is
	/// passed to Errors.Report, whose returned text is shown. OutOfMemoryException propagates to
	/// the caller. _busy is reset in finally on every path.
	/// </summary>
	private async Task RunAsync(Func<Task> action)
	{
		_busy = true;
		_error = null;
		try
		{
			await action();
		}
		catch (JalbeZa.OfflineException)
		{
			_error = T["Sapera kan ikke nås lige nu."];
		}
		catch (Exception e) when (e is not OutOfMemoryException)
		{
			_error = Errors.Report(e, nameof(RunAsync));
		}
		finally
		{
			_busy = false;
		}
	}
}
