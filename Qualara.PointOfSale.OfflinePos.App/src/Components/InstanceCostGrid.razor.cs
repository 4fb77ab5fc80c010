/*
 * Renders a DataGrid of InstanceCost rows. The Rows parameter is passed straight through, and the
 * column list is built once in OnInitialized. Each column pairs a caption and display text with an
 * optional date or number accessor, and some columns add a date-range or option filter. Archived
 * rows get an extra muted CSS class. Dates and numbers are formatted with the da-DK culture, and
 * captions come from the injected Texts.
 */
#nullable enable

using System.Collections.Generic;
using System.Globalization;
using Qualara.PointOfSale.OfflinePos.App.Components.Grid;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>Historical costs (grid) of the serial-numbered article in the basket.</summary>
public class InstanceCostGrid : ComponentBase
{
	[Inject]
	private UiErrors Errors { get; set; } = default!;

	/// <summary>
	/// Supplies the translated column captions and the Ja/Nej texts shown for the yes/no columns.
	/// </summary>
	[Inject]
	private Texts T { get; set; } = default!;

	/// <summary>The loaded historical costs.</summary>
	[Parameter, EditorRequired]
	public IReadOnlyList<InstanceCost> Rows { get; set; } = [];

	private IReadOnlyList<GridColumn<InstanceCost>> _columns = [];

	/// <summary>
	/// A fixed culture keeps the output independent of the thread's current culture, so 1234.5 with
	/// "N2" always gives "1.234,50".
	/// </summary>
	private static readonly CultureInfo Danish = CultureInfo.GetCultureInfo("da-DK");

	protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
	{
		__builder.OpenComponent<Qualara.PointOfSale.OfflinePos.App.Components.Grid.DataGrid<Qualara.PointOfSale.OfflinePos.App.Online.InstanceCost>>(0);
		__builder.AddComponentParameter(1, "Name", "ProductInstanceCosts");
		__builder.AddComponentParameter(2, "Columns", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Collections.Generic.IReadOnlyList<Qualara.PointOfSale.OfflinePos.App.Components.Grid.GridColumn<Qualara.PointOfSale.OfflinePos.App.Online.InstanceCost>>>(_columns));
		__builder.AddComponentParameter(3, "Rows", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Collections.Generic.IReadOnlyList<Qualara.PointOfSale.OfflinePos.App.Online.InstanceCost>>(Rows));
		// An archived cost renders with the class "instance-cost pos-muted", and every other row
		// with "instance-cost" only.
		__builder.AddComponentParameter(4, "RowClass", (System.Func<Qualara.PointOfSale.OfflinePos.App.Online.InstanceCost, string>)((Qualara.PointOfSale.OfflinePos.App.Online.InstanceCost it) => it.IsArchived ? "instance-cost pos-muted" : "instance-cost"));
		__builder.CloseComponent();
	}

	/// <summary>
	/// A null Source is shown as empty text. Quantity uses "0.##", so 3 shows as "3" and 2.5 as
	/// "2,5".
	/// </summary>
	protected override void OnInitialized() =>
		_columns =
		[
			new()
			{
				// The displayed text converts the date to local time first, while the Date
				// accessor returns the unconverted value.
				Key = "Date",
				Caption = T["Dato"],
				Filter = GridFilterKind.DateRange,
				Text = it => it.Date.ToLocalTime().ToString("dd-MM-yyyy", Danish),
				Date = it => it.Date,
			},
			new()
			{
				Key = "Name",
				Caption = T["Omkostning"],
				Text = it => it.Name,
			},
			new()
			{
				Key = "Source",
				Caption = T["Kilde"],
				Text = it => it.Source ?? "",
			},
			new()
			{
				Key = "IsPartSale",
				Caption = T["Delsalg"],
				Filter = GridFilterKind.Options,
				Text = it => it.IsPartSale ? T["Ja"] : T["Nej"],
			},
			new()
			{
				Key = "IsArchived",
				Caption = T["Arkiveret"],
				Filter = GridFilterKind.Options,
				Text = it => it.IsArchived ? T["Ja"] : T["Nej"],
			},
			new()
			{
				Key = "Quantity",
				Caption = T["Antal"],
				Text = it => it.Quantity.ToString("0.##", Danish),
				Number = it => it.Quantity,
			},
			new()
			{
				Key = "Total",
				Caption = T["I alt"],
				Text = it => it.Total.ToString("N2", Danish),
				Number = it => it.Total,
			},
		];
}
