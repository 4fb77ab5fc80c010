/*
 * Shows a product's stock reservations in a filterable grid. OnInitialized builds the column
 * definitions once: each maps a StockReservation to display text, and the date and number columns
 * also give the typed value their range filter uses. OnParametersSetAsync loads rows from the
 * reservations service only when ProductId differs from the last loaded one. Any failure except
 * out-of-memory is reported through UiErrors, and the returned message is kept in _error.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using Qualara.PointOfSale.OfflinePos.App.Components.Grid;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>
/// Fanen på produktkortet, "reserveret" - tallene over grunddata, bagefter en
/// filterbar <see cref="DataGrid{T}"/>.
/// </summary>
public partial class ProductReservationsTab
{
	[Inject] private ProductReservations Reservations { get; set; } = default!;
	[Inject] private UiErrors Errors { get; set; } = default!;
	[Inject] private Texts T { get; set; } = default!;

	/// <summary>Produktet der vises reserveringer for.</summary>
	[Parameter, EditorRequired] public int ProductId { get; set; }

	protected override void OnInitialized()
	{
		// Built here rather than in a field initializer because the captions and the type labels
		// read the injected T, which is not available to field initializers.
		_columns =
		[
			new GridColumn<StockReservation>
			{
				// The key is a literal because no property matches it; the row's IsOrdered flag
				// chooses between the two labels.
				Key = "Kind", Caption = T["Type"], Filter = GridFilterKind.Options,
				Text = it => it.IsOrdered ? T["Bestilt"] : T["Reserveret"]
			},
			new GridColumn<StockReservation>
			{
				Key = nameof(StockReservation.Source), Caption = T["Kilde"],
				Text = it => it.Source
			},
			new GridColumn<StockReservation>
			{
				Key = nameof(StockReservation.Store), Caption = T["Butik"], Filter = GridFilterKind.Options,
				Text = it => it.Store
			},
			new GridColumn<StockReservation>
			{
				Key = "OrderOrInvoiceDate", Caption = T["Ordre-/fakturadato"], Filter = GridFilterKind.DateRange,
				Text = it => it.Date?.ToLocalTime().ToString("dd-MM-yyyy", Danish) ?? "",
				Date = it => it.Date
			},
			new GridColumn<StockReservation>
			{
				Key = "ChangeDate", Caption = T["Ændringsdato"], Filter = GridFilterKind.DateRange,
				Text = it => it.Changed?.ToLocalTime().ToString("dd-MM-yyyy", Danish) ?? "",
				Date = it => it.Changed
			},
			new GridColumn<StockReservation>
			{
				Key = nameof(StockReservation.Quantity), Caption = T["Antal"], Filter = GridFilterKind.NumberRange,
				Text = it => it.Quantity.ToString("0.##", Danish),
				Number = it => it.Quantity, Sum = true, SumFormat = "0.##"
			},
			new GridColumn<StockReservation>
			{
				Key = nameof(StockReservation.ExpectedDelivery), Caption = T["Forventet levering"], Filter = GridFilterKind.DateRange,
				Text = it => it.ExpectedDelivery?.ToLocalTime().ToString("dd-MM-yyyy", Danish) ?? "",
				Date = it => it.ExpectedDelivery
			}
		];
	}

	private IReadOnlyList<GridColumn<StockReservation>> _columns = [];
	private IReadOnlyList<StockReservation>? _items;
	private string? _error;
	/// <summary>Produktet <see cref="_items"/> er hentet for - undgår at hente igen når forælderen sætter de samme parametre igen.</summary>
	private int? _loadedFor;

	protected override async Task OnParametersSetAsync()
	{
		// _loadedFor starts null and ProductId is a non-null int, so the first call always loads.
		// A later call with the same id, for example 42 again, returns here without loading.
		if (_loadedFor == ProductId) return;
		_loadedFor = ProductId;
		// Cleared first so the previous product's rows and error are not shown while the new load
		// runs.
		_items = null;
		_error = null;
		try
		{
			_items = await Reservations.LoadAsync(ProductId);
		}
		catch (Exception ex) when (ex is not OutOfMemoryException)
		{
			// _items stays null, and _loadedFor keeps the failed id, so the same product is not
			// retried until ProductId changes.
			_error = Errors.Report(ex, nameof(OnParametersSetAsync));
		}
	}

	/// <summary>Danske tal/dato (1.000,25).</summary>
	private static readonly CultureInfo Danish = CultureInfo.GetCultureInfo("da-DK");
}
