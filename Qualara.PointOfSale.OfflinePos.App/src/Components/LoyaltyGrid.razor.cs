/*
 * Describes the loyalty history table as three columns for date, description and points, built
 * once when the component initializes with captions taken from T.
 */
using Qualara.PointOfSale.OfflinePos.App.Components.Grid;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using System.Globalization;


namespace Qualara.PointOfSale.OfflinePos.App.Components;

public partial class LoyaltyGrid : Microsoft.AspNetCore.Components.ComponentBase
{
	private IReadOnlyList<GridColumn<LoyaltyEntry>> _columns = [];
	/// <summary>
	/// A fixed Danish culture keeps date and number text the same whatever the machine's culture
	/// is.
	/// </summary>
	private static readonly CultureInfo Danish = CultureInfo.GetCultureInfo("da-DK");

	[Inject] private UiErrors Errors { get; set; } = null!;
	[Inject] private Texts T { get; set; } = null!;

	/// <summary>The customer's loyalty history.</summary>
	[Parameter, EditorRequired]
	public IReadOnlyList<LoyaltyEntry> Rows { get; set; } = [];

	/// <summary>
	/// The points format "+0;-0;0" shows 25 as "+25", -10 as "-10" and zero as "0", while Number
	/// passes the raw value on.
	/// </summary>
	protected override void OnInitialized() => _columns =
	[
		new GridColumn<LoyaltyEntry>
		{
			// The column shows local time as text, but the date-range filter reads the unconverted
			// Date value.
			Key = "Date", Caption = T["Dato"], Filter = GridFilterKind.DateRange,
			Text = it => it.Date.ToLocalTime().ToString("dd-MM-yyyy", Danish),
			Date = it => it.Date,
		},
		new GridColumn<LoyaltyEntry>
		{
			Key = "Description", Caption = T["Beskrivelse"],
			Text = it => it.What,
		},
		new GridColumn<LoyaltyEntry>
		{
			Key = "Points", Caption = T["Point"],
			Text = it => it.Points.ToString("+0;-0;0", Danish),
			Number = it => it.Points,
		},
	];
}
