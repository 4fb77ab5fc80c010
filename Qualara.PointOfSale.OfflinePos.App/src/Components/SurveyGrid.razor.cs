/*
 * Shows customer survey rows in a shared DataGrid that has four columns. Quick filters come from
 * list states stored under the same list name. Columns are built at the start of initialization,
 * and the filters are loaded afterwards. If loading the filters fails, the error is only logged
 * and the grid keeps working with no shared filters.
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

public class SurveyGrid : ComponentBase
{
	[Parameter, EditorRequired] public IReadOnlyList<CustomerSurveyRow> Rows { get; set; } = Array.Empty<CustomerSurveyRow>();

	[Parameter] public string RowClass { get; set; } = "survey-row";

	[Inject] private TimeProvider Time { get; set; } = null!;
	[Inject] private SaperaListStates ListStates { get; set; } = null!;
	[Inject] private UiErrors Errors { get; set; } = null!;
	[Inject] private Texts T { get; set; } = null!;

	// Danske datoer.
	private static readonly CultureInfo Danish = CultureInfo.GetCultureInfo("da-DK");

	/// <summary>
	/// One constant names both the grid and the saved list states, so the filters load for the same
	/// list the grid saves under.
	/// </summary>
	private const string ListName = "SurveyList";

	private IReadOnlyList<GridColumn<CustomerSurveyRow>> _columns = Array.Empty<GridColumn<CustomerSurveyRow>>();
	private IReadOnlyList<GridQuickFilter> _shared = Array.Empty<GridQuickFilter>();

	protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
	{
		__builder.OpenComponent<DataGrid<CustomerSurveyRow>>(0);
		__builder.AddComponentParameter(1, "Name", ListName);
		__builder.AddComponentParameter(2, "Columns", _columns);
		__builder.AddComponentParameter(3, "Rows", Rows);
		__builder.AddComponentParameter(4, "SharedQuickFilters", _shared);
		__builder.AddComponentParameter(5, "SavesToSapera", true);
		// The delegate ignores its row, so every row gets the same RowClass.
		__builder.AddComponentParameter(6, "RowClass", new Func<CustomerSurveyRow, string>(_ => RowClass));
		__builder.CloseComponent();
	}

	protected override async Task OnInitializedAsync()
	{
		// The date columns supply Date selectors for their DateRange filters. Their display text
		// is shown in local time in Danish culture, as dd-MM-yyyy or dd-MM-yyyy HH:mm. A missing
		// submission date shows the "Ikke indsendt" text, and a missing creation date shows
		// nothing.
		_columns = new[]
		{
			new GridColumn<CustomerSurveyRow>
			{
				Key = "SurveyTypeId",
				Caption = T["Type"],
				Filter = GridFilterKind.Options,
				Text = it => it.Type,
			},
			new GridColumn<CustomerSurveyRow>
			{
				Key = "SubmittedAt",
				Caption = T["Indsendt"],
				Filter = GridFilterKind.DateRange,
				Text = it => it.SubmittedAt?.ToLocalTime().ToString("dd-MM-yyyy", Danish) ?? T["Ikke indsendt"],
				Date = it => it.SubmittedAt,
			},
			new GridColumn<CustomerSurveyRow>
			{
				Key = "Subject",
				Caption = T["Salgsordre"],
				Text = it => it.SalesOrder ?? "",
			},
			new GridColumn<CustomerSurveyRow>
			{
				Key = "CreatedAt",
				Caption = T["Oprettet"],
				Filter = GridFilterKind.DateRange,
				Text = it => it.CreatedAt?.ToLocalTime().ToString("dd-MM-yyyy HH:mm", Danish) ?? "",
				Date = it => it.CreatedAt,
			},
		};

		try
		{
			var states = await ListStates.ForListAsync(ListName);
			// Saved states are turned into quick filters against these columns, together with
			// today's local date taken from the injected TimeProvider.
			_shared = states.ToQuickFilters(_columns, Time.GetLocalNow().Date);
		}
		catch (Exception ex) when (ex is not OutOfMemoryException)
		{
			Errors.Log(ex, nameof(OnInitializedAsync));
		}
	}
}
