/*
 * Shows booked entries in a filterable, sortable grid with column sums. On initialization it first
 * builds the column definitions. Each column turns a BookedEntry into display text and, for range
 * filters, into a number or a date. It then loads the shared quick filters stored under ListName
 * and converts them against those columns and today's local date. Rendering passes the name,
 * columns, entries and filters to DataGrid. If loading the filters fails, the error is logged and
 * the grid still appears, just without shared filters.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using Qualara.PointOfSale.OfflinePos.App.Bookkeeping;
using Qualara.PointOfSale.OfflinePos.App.Components.Grid;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store.Localization;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>
/// Bogførte posteringer som gittertabel med filtrering, sortering og summer i gittermotoren.
/// Datoerne vises i lokal tid.
/// </summary>
public class BookedEntriesGrid : ComponentBase
{
	/// <summary>
	/// Fixed Danish formatting makes dates and amounts look the same on any machine. For example,
	/// 1234.5 with "N2" becomes "1.234,50".
	/// </summary>
	private static readonly CultureInfo Danish = CultureInfo.GetCultureInfo("da-DK");

	/// <summary>
	/// Assigned before the first await in OnInitializedAsync, so the grid already has its columns
	/// on the first render.
	/// </summary>
	private IReadOnlyList<GridColumn<BookedEntry>> _columns = [];
	/// <summary>
	/// Stays empty until the shared filters load, and stays empty for good if loading them throws.
	/// </summary>
	private IReadOnlyList<GridQuickFilter> _shared = [];

	[Inject] private TimeProvider Time { get; set; } = null!;
	[Inject] private SaperaListStates ListStates { get; set; } = null!;
	[Inject] private UiErrors Errors { get; set; } = null!;
	[Inject] private Texts T { get; set; } = null!;

	/// <summary>Navnet under hvilket listens indstillinger gemmes.</summary>
	[Parameter, EditorRequired] public string ListName { get; set; } = "";

	/// <summary>Posteringerne, som gitteret viser.</summary>
	[Parameter, EditorRequired] public IReadOnlyList<BookedEntry> Entries { get; set; } = [];

	/// <summary>
	/// Every row gets the same CSS class, whatever the entry holds.
	/// </summary>
	protected override void BuildRenderTree(RenderTreeBuilder __builder)
	{
		__builder.OpenComponent<DataGrid<BookedEntry>>(0);
		__builder.AddComponentParameter(1, "Name", ListName);
		__builder.AddComponentParameter(2, "Columns", _columns);
		__builder.AddComponentParameter(3, "Rows", Entries);
		__builder.AddComponentParameter(4, "SharedQuickFilters", _shared);
		__builder.AddComponentParameter(5, "SavesToSapera", true);
		__builder.AddComponentParameter(6, "RowClass", new Func<BookedEntry, string>(_ => "booked-entry-row"));
		__builder.CloseComponent();
	}

	/// <summary>Kolonnerne sættes op, og listens delte quick-filtre hentes fra Sapera.</summary>
	protected override async Task OnInitializedAsync()
	{
		// Must be assigned before the call to ToQuickFilters below, which receives these columns.
		_columns =
		[
			new GridColumn<BookedEntry>
			{
				// Invariant formatting keeps the number free of group separators, so 12345 shows
				// as "12345". The Number selector feeds the range filter.
				Key = "AppendixNo", Caption = T["Bilagsnr."], Filter = GridFilterKind.NumberRange,
				Text = it => it.AppendixNo.ToString(CultureInfo.InvariantCulture),
				Number = it => it.AppendixNo,
			},
			new GridColumn<BookedEntry>
			{
				Key = "FinancialDate", Caption = T["Finansdato"], Filter = GridFilterKind.DateRange,
				Text = it => it.Date.ToLocalTime().ToString("dd-MM-yyyy", Danish),
				Date = it => it.Date,
			},
			new GridColumn<BookedEntry>
			{
				Key = "FinancialAccount", Caption = T["Finanskonto"], Filter = GridFilterKind.Options,
				Text = it => $"{it.AccountNumber} {it.AccountName}".Trim(),
			},
			new GridColumn<BookedEntry> { Key = "Description", Caption = T["Beskrivelse"], Text = it => it.Description },
			new GridColumn<BookedEntry>
			{
				Key = "VatType", Caption = T["Momstype"], Filter = GridFilterKind.Options,
				Text = it => it.VatCode ?? "",
			},
			new GridColumn<BookedEntry>
			{
				Key = "Debit", Caption = T["Debet"], Filter = GridFilterKind.NumberRange, Sum = true,
				Text = it => it.Debit is { } v ? v.ToString("N2", Danish) : "",
				Number = it => it.Debit,
			},
			new GridColumn<BookedEntry>
			{
				Key = "Credit", Caption = T["Kredit"], Filter = GridFilterKind.NumberRange, Sum = true,
				Text = it => it.Credit is { } v ? v.ToString("N2", Danish) : "",
				Number = it => it.Credit,
			},
			new GridColumn<BookedEntry>
			{
				Key = "BookedAt", Caption = T["Bogført"], Filter = GridFilterKind.DateRange, InitiallyHidden = true,
				Text = it => it.BookedAt.HasValue ? it.BookedAt.Value.ToLocalTime().ToString("dd-MM-yyyy", Danish) : "",
				Date = it => it.BookedAt,
			},
		];

		// Today's date is the local calendar day from the injected TimeProvider, reduced to its
		// date part.
		try
		{
			// Both the lookup and the conversion are keyed by ListName, so the parameter must be
			// set before initialization.
			_shared = (await ListStates.ForListAsync(ListName)).ToQuickFilters(_columns, Time.GetLocalNow().Date);
		}
		catch (Exception exc) when (exc is not OutOfMemoryException)
		{
			// Uden de delte filtre vises gitteret alligevel; fejlen logges.
			Errors.Log(exc);
		}
	}
}
