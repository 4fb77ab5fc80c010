/*
 * The page loads option lists for the grid filters, defines the columns for bookings and for their
 * entries, turns saved list settings into quick filters, and then loads the bookings and export
 * targets. Opening a booking, showing all entries, exporting and printing all share the same state
 * fields. Each of these actions clears or overwrites `_error` before it starts. Exceptions other
 * than OutOfMemoryException are caught. Lookup failures are only logged, while load and action
 * failures are turned into `_error` text.
 */
using System.Linq;
using Qualara.PointOfSale.OfflinePos.App.Components.Grid;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.Orders;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using ExhaustiveMatching;
using Microsoft.AspNetCore.Components;

namespace Qualara.PointOfSale.OfflinePos.App.Bookkeeping;

/// <summary>
/// Bogføringsarkivet: hver bogføring i Sapera er en række, og
/// hver række kan indeholde flere finansposteringer. Åbnes en bogføring,
/// ses dens posteringer, som kan udskrives og eksporteres.
/// </summary>
public partial class PostingArchivePage : ComponentBase
{
	/// <summary>
	/// Dates, amounts and CSV values use Danish formatting, so `N2` renders 1234.5 as "1.234,50".
	/// Grid number and appendix columns use invariant culture instead.
	/// </summary>
	private static readonly System.Globalization.CultureInfo Danish =
		System.Globalization.CultureInfo.GetCultureInfo("da-DK");

	/// <summary>
	/// Blazor assigns these `[Inject]` properties before `OnInitializedAsync` runs, which is why
	/// the `null!` initialisers are never observed.
	/// </summary>
	[Inject] private Qualara.PointOfSale.OfflinePos.Orders.OrderEditing Editing { get; set; } = null!;
	[Inject] private PostingDrafts Ledger { get; set; } = null!;
	[Inject] private System.TimeProvider Time { get; set; } = null!;
	[Inject] private SaperaListStates ListStates { get; set; } = null!;
	[Inject] private ReportPrints Reports { get; set; } = null!;
	[Inject] private PostingArchive Archive { get; set; } = null!;
	[Inject] private UiErrors Errors { get; set; } = null!;
	[Inject] private Texts T { get; set; } = null!;

	/// <summary>
	/// Stays null until the initial load finishes. It becomes an empty list if loading fails.
	/// </summary>
	private IReadOnlyList<BookingRow>? _operations;
	/// <summary>
	/// The opened booking. After an export it is replaced by the reloaded row with the same Id, if
	/// one exists.
	/// </summary>
	private BookingRow? _operation;
	/// <summary>
	/// Set to null at the start of each load and to an empty list on failure, so null means a load
	/// is in progress.
	/// </summary>
	private IReadOnlyList<BookedEntry>? _entries;
	private int? _appendixNo;
	private string? _error;
	/// <summary>
	/// Set when all entries across bookings are shown instead of a single booking's entries.
	/// </summary>
	private bool _all;
	private bool _sending;
	/// <summary>
	/// The success message from the latest export. Opening another booking or starting a new export
	/// clears it.
	/// </summary>
	private string? _sent;
	/// <summary>
	/// A `data:application/pdf` URL from the latest successful print. A failed print leaves the
	/// previous value in place.
	/// </summary>
	private string? _preview;
	private bool _printing;

	private IReadOnlyList<GridColumn<BookingRow>> _columns = [];
	private IReadOnlyList<GridColumn<BookedEntry>> _entryColumns = [];
	private IReadOnlyList<GridQuickFilter> _quick = [];
	private IReadOnlyList<GridQuickFilter> _entryQuick = [];
	private IReadOnlySet<BookingExportTarget> _exportTargets = new HashSet<BookingExportTarget>();

	protected override async Task OnInitializedAsync()
	{
		// Værdierne findes i hele arkivet, ikke kun i den indlæste side.
		IReadOnlyList<string>? users = null;
		IReadOnlyList<string>? accounts = null;
		IReadOnlyList<string>? vatTypes = null;
		try
		{
			users = (await Editing.AllUsersAsync()).UserOptions();
			List<string>? accountOptions = (await Ledger.AccountsAsync())
				.Select(it => $"{it.Number} {it.Name}".Trim()).ToList();
			// An empty result is turned into null, the same value a failed lookup leaves.
			accounts = accountOptions is { Count: > 0 } ? accountOptions : null;
			List<string>? vatOptions = (await Ledger.VatCodesAsync())
				.Select(it => it.Code).Where(it => it.Length > 0).Distinct().ToList();
			vatTypes = vatOptions is { Count: > 0 } ? vatOptions : null;
		}
		catch (Exception exception) when (exception is not OutOfMemoryException)
		{
			// The failure is only logged. The page still builds its columns, with null Options
			// where a lookup failed.
			Errors.Log(exception);
		}

		_columns =
		[
			new GridColumn<BookingRow>
			{
				// Counts are summed with `N0` since they are whole numbers. Amount has no `Sum`
				// set, so it gets no total.
				Key = "Number", Caption = T["Nr."], Filter = GridFilterKind.NumberRange,
				Text = it => it.Number.ToString(System.Globalization.CultureInfo.InvariantCulture),
				Number = it => it.Number,
			},
			new GridColumn<BookingRow>
			{
				Key = "BookedAt", Caption = T["Bogført"], Filter = GridFilterKind.DateRange,
				Text = it => it.BookedAt.ToLocalTime().ToString("dd-MM-yyyy HH:mm", Danish),
				Date = it => it.BookedAt,
			},
			new GridColumn<BookingRow>
			{
				Key = "Draft", Caption = T["Kladde"], Filter = GridFilterKind.Options,
				Text = it => it.Draft ?? "",
			},
			new GridColumn<BookingRow>
			{
				Key = "UserName", Caption = T["Bruger"], Filter = GridFilterKind.Options,
				Text = it => it.User ?? "", Options = users,
			},
			new GridColumn<BookingRow>
			{
				Key = "Count", Caption = T["Antal"], Filter = GridFilterKind.NumberRange,
				Text = it => it.Count.ToString(System.Globalization.CultureInfo.InvariantCulture),
				Number = it => it.Count, Sum = true, SumFormat = "N0",
			},
			new GridColumn<BookingRow>
			{
				Key = "Amount", Caption = T["Beløb"], Filter = GridFilterKind.NumberRange,
				Text = it => it.Amount.ToString("N2", Danish),
				Number = it => it.Amount,
			},
			new GridColumn<BookingRow>
			{
				Key = "AppendixNoMin", Caption = T["Fra bilag"], Filter = GridFilterKind.NumberRange,
				Text = it => it.AppendixFrom?.ToString(System.Globalization.CultureInfo.InvariantCulture) ?? "",
				Number = it => it.AppendixFrom,
			},
			new GridColumn<BookingRow>
			{
				Key = "AppendixNoMax", Caption = T["Til bilag"], Filter = GridFilterKind.NumberRange,
				Text = it => it.AppendixTo?.ToString(System.Globalization.CultureInfo.InvariantCulture) ?? "",
				Number = it => it.AppendixTo,
			},
			new GridColumn<BookingRow>
			{
				Key = "Export", Caption = T["Eksport"], Filter = GridFilterKind.Options,
				Text = it => it.Export ?? "", InitiallyHidden = true,
			},
		];
		// Debit and Credit are nullable. An entry shows a blank cell on the side it does not use,
		// and both columns are summed.
		_entryColumns =
		[
			new GridColumn<BookedEntry>
			{
				Key = "AppendixNo", Caption = T["Bilagsnr."], Filter = GridFilterKind.NumberRange,
				Text = it => it.AppendixNo.ToString(System.Globalization.CultureInfo.InvariantCulture),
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
				Text = it => $"{it.AccountNumber} {it.AccountName}".Trim(), Options = accounts,
			},
			new GridColumn<BookedEntry>
			{
				Key = "Description", Caption = T["Beskrivelse"],
				Text = it => it.Description,
			},
			new GridColumn<BookedEntry>
			{
				Key = "VatType", Caption = T["Momstype"], Filter = GridFilterKind.Options,
				Text = it => it.VatCode ?? "", Options = vatTypes,
			},
			new GridColumn<BookedEntry>
			{
				Key = "Debit", Caption = T["Debet"], Filter = GridFilterKind.NumberRange,
				Text = it => it.Debit?.ToString("N2", Danish) ?? "",
				Number = it => it.Debit, Sum = true,
			},
			new GridColumn<BookedEntry>
			{
				Key = "Credit", Caption = T["Kredit"], Filter = GridFilterKind.NumberRange,
				Text = it => it.Credit?.ToString("N2", Danish) ?? "",
				Number = it => it.Credit, Sum = true,
			},
			new GridColumn<BookedEntry>
			{
				Key = "BookedAt", Caption = T["Bogført"], Filter = GridFilterKind.DateRange,
				Text = it => it.BookedAt?.ToLocalTime().ToString("dd-MM-yyyy", Danish) ?? "",
				Date = it => it.BookedAt, InitiallyHidden = true,
			},
		];
		// De gemte listeindstillinger fra Sapera bliver til hurtigfiltre.
		try
		{
			// Each grid's saved states are fetched by its own list name and matched against that
			// grid's columns. Today's local date, at midnight, is passed along with them.
			IReadOnlyList<SaperaListState> states = await ListStates.ForListAsync("BookingOperationsList");
			_quick = states.ToQuickFilters(_columns, Time.GetLocalNow().Date);
			states = await ListStates.ForListAsync("BookingOperationFinancialEntriesList");
			_entryQuick = states.ToQuickFilters(_entryColumns, Time.GetLocalNow().Date);
		}
		catch (Exception exception) when (exception is not OutOfMemoryException)
		{
			// On failure the quick filters keep their empty initial arrays, or the booking filters
			// stay set if only the second fetch failed.
			Errors.Log(exception);
		}
		try
		{
			// Either call failing empties the booking list, so rows that were already loaded are
			// discarded if the export targets then fail to load.
			_operations = await Archive.OperationsAsync();
			_exportTargets = await Archive.ExportTargetsAsync();
		}
		catch (OfflineException)
		{
			_operations = [];
			_error = T["Sapera kan ikke nås lige nu. Bogføringen kræver forbindelse."];
		}
		catch (Exception exception) when (exception is not OutOfMemoryException)
		{
			_operations = [];
			_error = Errors.Report(exception);
		}
	}

	/// <summary>Viser alle posteringer på tværs af bogføringerne.</summary>
	private async Task ShowAllAsync()
	{
		// Clearing `_entries` first means the previous booking's entries are not shown while the
		// full list loads.
		_all = true;
		_entries = null;
		_error = null;
		try
		{
			_entries = await Archive.EntriesAsync();
		}
		catch (Exception exception) when (exception is not OutOfMemoryException)
		{
			_entries = [];
			_error = Errors.Report(exception);
		}
	}

	/// <summary>
	/// `ExhaustiveMatch.Failed` throws for any enum value not listed here, such as an out-of-range
	/// cast integer.
	/// </summary>
	private static string TargetName(BookingExportTarget target) => target switch
	{
		BookingExportTarget.Economic => "e-conomic",
		BookingExportTarget.InventioIt => "InventioIt",
		BookingExportTarget.BusinessCentral => "Business Central",
		_ => throw ExhaustiveMatch.Failed(target),
	};

	private async Task SendAsync(BookingRow booking, BookingExportTarget target)
	{
		// Earlier error and success messages are cleared, so only this export's outcome is shown.
		_sending = true;
		_error = null;
		_sent = null;
		try
		{
			// A null result means success. Any other value is failure text placed into the error
			// message.
			string? failure = await Archive.ExportAsync(booking.Id, target);
			if (failure is not null)
				_error = T.Format("Bogføringen kunne ikke eksporteres til {0}: {1}", TargetName(target), failure);
			else
				_sent = T.Format("Bogføring {0} er eksporteret til {1}.", booking.Number, TargetName(target));
			// The bookings are reloaded whether the export succeeded or failed, so columns such as
			// Export reflect the new state.
			_operations = await Archive.OperationsAsync();
			BookingRow? refreshed = _operations.FirstOrDefault(it => it.Id == booking.Id);
			// If the booking is no longer in the list, `_operation` keeps its old row.
			if (refreshed is not null)
				_operation = refreshed;
		}
		catch (Exception exception) when (exception is not OutOfMemoryException)
		{
			_error = Errors.Report(exception);
		}
		finally
		{
			// Runs even when an exception was caught, so the sending flag cannot stay set.
			_sending = false;
		}
	}

	private async Task OpenAsync(BookingRow operation)
	{
		// Den gamle kvittering er ikke relevant mere.
		_sent = null;
		// Selecting a booking replaces the current one and clears its entries, so the old entries
		// are never shown under the new booking.
		_operation = operation;
		_entries = null;
		_error = null;
		try
		{
			_entries = await Archive.EntriesAsync(operation.Id);
		}
		catch (Exception exception) when (exception is not OutOfMemoryException)
		{
			_entries = [];
			_error = Errors.Report(exception);
		}
	}

	/// <summary>En <c>data:</c>-adresse med posteringerne, som eksporteres.</summary>
	private string EntriesCsv(IReadOnlyList<BookedEntry> entries) =>
		CsvExport.DataUrl(
			[T["Bilag"], T["Dato"], T["Konto"], T["Kontonavn"], T["Tekst"], T["Debet"], T["Kredit"], T["Moms"]],
			entries.Select(it => (IReadOnlyList<string>)[
				it.AppendixNo.ToString(Danish),
				it.Date.ToLocalTime().ToString("dd-MM-yyyy", Danish),
				it.AccountNumber?.ToString(Danish),
				it.AccountName,
				it.Description,
				it.Debit?.ToString("N2", Danish),
				it.Credit?.ToString("N2", Danish),
				it.VatCode,
			]));

	/// <summary>En <c>data:</c>-adresse med posteringsarkivet, som eksporteres.</summary>
	private string OperationsCsv(IReadOnlyList<BookingRow> operations) =>
		CsvExport.DataUrl(
			[
				T["Bogføring"], T["Bogført"], T["Kladde"], T["Bruger"], T["Antal"],
				T["Beløb"], T["Bilag fra"], T["Bilag til"],
			],
			operations.Select(it => (IReadOnlyList<string>)[
				it.Number.ToString(Danish),
				it.BookedAt.ToLocalTime().ToString("dd-MM-yyyy HH:mm", Danish),
				it.Draft,
				it.User,
				it.Count.ToString(Danish),
				it.Amount.ToString("N2", Danish),
				it.AppendixFrom?.ToString(Danish),
				it.AppendixTo?.ToString(Danish),
			]));

	/// <summary>
	/// Printing fetches a PDF report titled with the booking number and exposes it as a data URL
	/// preview.
	/// </summary>
	private async Task PrintAsync(BookingRow booking)
	{
		_printing = true;
		_error = null;
		try
		{
			var report = await Reports.BookingAsync(booking.Id, T.Format("Bogføring {0}", booking.Number));
			// The PDF bytes are embedded directly as base64, so the URL is about a third larger
			// than the file.
			_preview = "data:application/pdf;base64," + Convert.ToBase64String(report.Pdf);
		}
		catch (Exception exception) when (exception is not OutOfMemoryException)
		{
			_error = Errors.Report(exception);
		}
		finally
		{
			// Reset in `finally` so that a failed print does not leave the printing flag set.
			_printing = false;
		}
	}
}
