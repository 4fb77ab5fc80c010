/*
 * Shows a list of an instance's rentals in a DataGrid; it loads nothing itself and renders
 * whatever Rows the parent passes. The column definitions are built once in OnInitialized, after
 * injection, because their captions come from the injected texts. Each column supplies its display
 * text and, where its filter needs it, the raw date or number.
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
/// The DataGrid lists an instance's rentals.
/// </summary>
public class RentalGrid : ComponentBase
{
	private static readonly CultureInfo Danish = CultureInfo.GetCultureInfo("da-DK");

	private IReadOnlyList<GridColumn<InstanceRental>> _columns = [];

	[Inject]
	private UiErrors Errors { get; set; } = default!;

	[Inject]
	private Texts T { get; set; } = default!;

	[Parameter, EditorRequired]
	public IReadOnlyList<InstanceRental> Rows { get; set; } = [];

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenComponent<DataGrid<InstanceRental>>(0);
		builder.AddComponentParameter(1, "Name", "ProductInstanceRentals");
		builder.AddComponentParameter(2, "Columns", _columns);
		builder.AddComponentParameter(3, "Rows", Rows);
		// Every row gets the same class; rows are not marked or selected here.
		builder.AddComponentParameter(4, "RowClass", (Func<InstanceRental, string>)(_ => "instance-rental"));
		builder.CloseComponent();
	}

	protected override void OnInitialized() =>
		_columns =
		[
			new()
			{
				// The text shows the date in the device's local time as day-month-year, while the
				// Date accessor gives the grid the unconverted value for range filtering.
				Key = "From",
				Caption = T["Fra"],
				Filter = GridFilterKind.DateRange,
				Text = it => it.From.ToLocalTime().ToString("dd-MM-yyyy", Danish),
				Date = it => it.From,
			},
			new()
			{
				Key = "To",
				Caption = T["Til"],
				Filter = GridFilterKind.DateRange,
				Text = it => it.To.ToLocalTime().ToString("dd-MM-yyyy", Danish),
				Date = it => it.To,
			},
			new() { Key = "Customer", Caption = T["Kunde"], Text = it => it.Customer ?? "" },
			new() { Key = "Source", Caption = T["Kilde"], Text = it => it.Source ?? "" },
			new()
			{
				Key = "Amount",
				Caption = T["Beløb"],
				Text = it => it.Amount.ToString("N2", Danish),
				Number = it => it.Amount,
			},
			new()
			{
				Key = "IsCancelled",
				Caption = T["Annulleret"],
				Filter = GridFilterKind.Options,
				Text = it => it.IsCancelled ? T["Ja"] : T["Nej"],
			},
		];
}
