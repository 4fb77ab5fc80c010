using System.Globalization;
using Qualara.PointOfSale.OfflinePos.App.Components.Grid;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>
/// The supplier list in the table-browser grid shape — the
/// <c>actor_directory_Supplier</c> list's columns (name, number, phone, e-mail, city,
/// CVR hidden, and the balance). The search is passed on to the supplier lookup; offline
/// the grid lists the suppliers last seen, filtered by the search. Used by the supplier
/// picker.
/// </summary>
public partial class SupplierGrid
{
	private IReadOnlyList<CustomerListItem>? _suppliers;
	private int _loads;
	private bool _offline;
	private string? _error;
	private IReadOnlyList<GridColumn<CustomerListItem>> _columns = [];
	private IReadOnlyList<GridQuickFilter> _shared = [];

	[Parameter] public Func<CustomerListItem, string>? RowClass { get; set; }

	[Parameter] public EventCallback<CustomerListItem> OnRowClick { get; set; }

	[Parameter] public EventCallback<CustomerListItem> OnRowDoubleClick { get; set; }

	/// <summary>The suppliers the grid is listing right now (already filtered) — null until the
	/// first load lands.</summary>
	public IReadOnlyList<CustomerListItem>? Listed => _suppliers;

	protected override async Task OnInitializedAsync()
	{
		// ── The list's columns, order and visibility ───────────────────────────────
		_columns = [
			new GridColumn<CustomerListItem> { Key = "name", Caption = T["Navn"], Text = it => it.Name },
			new GridColumn<CustomerListItem> { Key = "identifier", Caption = T["Leverandørnr."], Text = it => it.Number ?? "" },
			new GridColumn<CustomerListItem> { Key = "phone", Caption = T["Telefon"], Text = it => it.Phone ?? "" },
			new GridColumn<CustomerListItem> { Key = "email", Caption = T["E-mail"], Text = it => it.Email ?? "" },
			new GridColumn<CustomerListItem> { Key = "city", Caption = T["By"], Filter = GridFilterKind.Options, Text = it => it.City ?? "" },
			new GridColumn<CustomerListItem> { Key = "organizationIdentifier", Caption = T["CVR"], Text = it => it.Cvr ?? "", InitiallyHidden = true },
			new GridColumn<CustomerListItem> { Key = "customColumn_ActorBalance", Caption = T["Saldo"], Filter = GridFilterKind.NumberRange, Sum = true,
				Text = it => it.Balance?.ToString("N2", Danish) ?? "", Number = it => it.Balance },
		];
		// Shows the last-seen suppliers at once, so the grid is not empty while the fetch runs. If
		// this is null, the loading text shows until ReloadAsync sets a list.
		_suppliers = SupplierList.Known("");

		// ── The saved filters ───────────────────────────────────────────────────────
		try
		{
			// Saved filters are optional. A failure here is only logged, and the grid still loads
			// with no shared quick filters.
			_shared = (await ListStates.ForListAsync("actor_directory_Supplier"))
				.ToQuickFilters(_columns, Time.GetLocalNow().Date);
		}
		catch (Exception ex) when (ex is not OutOfMemoryException)
		{
			Errors.Log(ex);
		}

		await ReloadAsync("");
	}

	/// <summary>Type-head / Søg — loads the suppliers matching <paramref name="search"/>.</summary>
	public async Task ReloadAsync(string? search)
	{
		// Clears the previous error before each attempt, so an old message does not outlive a
		// later load.
		_error = null;
		// Each call takes a new number. A result is dropped if a newer call started while
		// it was awaited, so a slow earlier search cannot overwrite a later one.
		var load = ++_loads;
		try
		{
			var suppliers = await SupplierList.ListAsync(search);
			if (load != _loads)
				return; // another load landed meanwhile
			_suppliers = suppliers;
			_offline = false;
		}
		catch (OfflineException)
		{
			if (load != _loads)
				return; // another load landed meanwhile
			// Offline — the suppliers last seen, filtered by the query, and an offline marker.
			_offline = true;
			// Known may return null. The list then stays as it was, or becomes empty, so the grid
			// replaces the loading text.
			_suppliers = SupplierList.Known(search) ?? _suppliers ?? [];
		}
		catch (Exception ex) when (ex is not OutOfMemoryException)
		{
			// Keep what is listed and show the error.
			_suppliers ??= [];
			// Sets an empty list only if none was listed yet, so the error shows under a grid
			// rather than the loading text.
			_error = Errors.Report(ex);
		}
		// Needed because the picker calls this through @ref, outside this component's own event
		// handling, which would not rerender it.
		StateHasChanged();
	}

	/// <summary>Culture for the saldo column.</summary>
	private static readonly CultureInfo Danish = CultureInfo.GetCultureInfo("da-DK");
}
