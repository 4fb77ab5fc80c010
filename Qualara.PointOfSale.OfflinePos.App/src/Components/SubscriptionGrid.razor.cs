/*
 * Shows customer subscriptions or rental contracts in the shared DataGrid, with the same rows,
 * columns and row class either way. Rentals only switches the list name under which the grid's
 * states are saved to Sapera. OnInitializedAsync builds the six columns before its first await,
 * then loads the saved list states and turns them into shared quick filters. A load failure is
 * only logged, and the grid then has no shared filters.
 */
using System.Globalization;
using Qualara.PointOfSale.OfflinePos.App.Components.Grid;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>
/// Abonnements- og lejekontraktgridden: samme liste, to billeder (<see cref="Rentals"/>).
/// </summary>
public class SubscriptionGrid : ComponentBase
{
	/// <summary>
	/// Fixed culture for the date columns, so their text does not follow the current UI culture.
	/// </summary>
	static readonly CultureInfo Danish = CultureInfo.GetCultureInfo("da-DK");

	[Inject] TimeProvider Time { get; set; } = default!;
	[Inject] SaperaListStates ListStates { get; set; } = default!;
	[Inject] UiErrors Errors { get; set; } = default!;
	[Inject] Texts T { get; set; } = default!;

	[Parameter, EditorRequired] public IReadOnlyList<CustomerSubscriptionRow> Rows { get; set; } = [];

	/// <summary>Lejekontrakterne i stedet for abonnementerne.</summary>
	[Parameter] public bool Rentals { get; set; }

	IReadOnlyList<GridColumn<CustomerSubscriptionRow>> _columns = [];
	/// <summary>
	/// Stays empty until the list states have loaded, and stays empty if loading fails.
	/// </summary>
	IReadOnlyList<GridQuickFilter> _shared = [];

	/// <summary>Kasselisten som den er sat op på Sapera (CustomerSubscriptionsScreen /
	/// CustomerRentalContractScreen).</summary>
	string ListName => Rentals ? "CustomerRentalContractScreen" : "CustomerSubscriptionsScreen";

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenComponent<DataGrid<CustomerSubscriptionRow>>(0);
		builder.AddComponentParameter(1, "Name", ListName);
		builder.AddComponentParameter(2, "Columns", _columns);
		builder.AddComponentParameter(3, "Rows", Rows);
		builder.AddComponentParameter(4, "SharedQuickFilters", _shared);
		builder.AddComponentParameter(5, "SavesToSapera", true);
		// Every row gets the same CSS class.
		builder.AddComponentParameter(6, "RowClass", (Func<CustomerSubscriptionRow, string>)(_ => "customer-subscription"));
		builder.CloseComponent();
	}

	protected override async Task OnInitializedAsync()
	{
		// Filled before the first await, so the first render already has its columns; empty dates
		// render as empty text.
		_columns =
		[
			new()
			{
				Key = "Identifier",
				Caption = T["Nummer"],
				Text = it => it.Number.ToString(CultureInfo.InvariantCulture),
				Number = it => it.Number
			},
			new()
			{
				Key = "SubscriptionDisplayName",
				Caption = T["Navn"],
				Filter = GridFilterKind.Options,
				Text = it => it.Name
			},
			new()
			{
				Key = "Subject",
				Caption = T["Emne"],
				Text = it => it.Subject ?? ""
			},
			new()
			{
				Key = "StartAt",
				Caption = T["Start"],
				Filter = GridFilterKind.DateRange,
				Text = it => it.Start?.ToString("dd-MM-yyyy", Danish) ?? "",
				Date = it => it.Start
			},
			new()
			{
				Key = "NextRunAt",
				Caption = T["Næste kørsel"],
				Filter = GridFilterKind.DateRange,
				Text = it => it.NextRun?.ToString("dd-MM-yyyy", Danish) ?? "",
				Date = it => it.NextRun
			},
			new()
			{
				Key = "EndAt",
				Caption = T["Slut"],
				Filter = GridFilterKind.DateRange,
				Text = it => it.EndAt?.ToString("dd-MM-yyyy", Danish) ?? "",
				Date = it => it.EndAt
			}
		];

		try
		{
			var listStates = await ListStates.ForListAsync(ListName);
			// The columns and today's local date with the time part dropped are passed in,
			// together with the states saved for this list name.
			_shared = listStates.ToQuickFilters(_columns, Time.GetLocalNow().Date);
		}
		catch (Exception x) when (x is not OutOfMemoryException)
		{
			// The error is logged only, with no message in the UI.
			Errors.Log(x);
		}
	}
}
