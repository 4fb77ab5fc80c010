/*
 * Shows, in a grid, the merges recorded for one product, fetched through the product editor each
 * time parameters are set. Each render draws exactly one of four states, checked in order: an
 * error message, a loading note while no list has arrived, a note for an empty list, or the data
 * grid. The columns are built once at initialization, and the rows are replaced on every
 * successful load. An offline failure shows a fixed text, and any other failure shows whatever
 * text the error reporter returns.
 */
using Qualara.PointOfSale.OfflinePos.App.Components.Grid;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

public class ProductMergesTab : ComponentBase
{
	[Inject] private ProductEditor Editor { get; set; } = null!;
	[Inject] private UiErrors Errors { get; set; } = null!;
	[Inject] private Texts T { get; set; } = null!;

	[Parameter, EditorRequired] public int ProductId { get; set; }

	/// <summary>
	/// The date column always formats with this culture, whatever the user's current culture is, so
	/// a date renders as day-month-year with dashes.
	/// </summary>
	private static readonly System.Globalization.CultureInfo Danish =
		System.Globalization.CultureInfo.GetCultureInfo("da-DK");

	private IReadOnlyList<GridColumn<ProductMerge>> _columns = Array.Empty<GridColumn<ProductMerge>>();
	/// <summary>
	/// Null means nothing has loaded yet, and the render shows the loading note until the first
	/// fetch succeeds or fails.
	/// </summary>
	private IReadOnlyList<ProductMerge>? _merges;
	private string? _error;

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		// The error is checked first, and a failed reload leaves the earlier _merges in place, so
		// a stale list is hidden behind the error rather than shown.
		if (_error is not null)
		{
			builder.OpenElement(0, "p");
			builder.AddAttribute(1, "class", "pos-error");
			builder.AddContent(2, _error);
			builder.CloseElement();
			return;
		}
		if (_merges is null)
		{
			builder.OpenElement(3, "p");
			builder.AddAttribute(4, "class", "pos-muted");
			builder.AddContent(5, T["Henter …"]);
			builder.CloseElement();
			return;
		}
		// When there are zero merges, a short note is drawn instead of an empty grid.
		if (_merges.Count == 0)
		{
			builder.OpenElement(6, "p");
			builder.AddAttribute(7, "class", "pos-muted");
			builder.AddContent(8, T["Ingen sammenfletninger."]);
			builder.CloseElement();
			return;
		}
		builder.OpenElement(9, "div");
		builder.AddAttribute(10, "class", "product-tab-table product-merges-table");
		builder.OpenComponent<DataGrid<ProductMerge>>(11);
		builder.AddComponentParameter(12, "Name", "ProductMerges");
		builder.AddComponentParameter(13, "Columns", _columns);
		builder.AddComponentParameter(14, "Rows", _merges);
		builder.AddComponentParameter(15, "RowClass", new Func<ProductMerge, string>(_ => "product-merge"));
		builder.CloseComponent();
		builder.CloseElement();
	}

	protected override void OnInitialized()
	{
		// Captions go through T, which is injected before OnInitialized runs. The date column
		// converts At to local time before formatting, so the shown day can differ from the stored
		// UTC day. It gives the raw value to the date-range filter, and a null date shows as empty
		// text.
		_columns =
		[
			new GridColumn<ProductMerge>
			{
				Key = "SourceIdentifier",
				Caption = T["Sammenflettet produkt"],
				Text = it => it.SourceIdentifier ?? "",
			},
			new GridColumn<ProductMerge>
			{
				Key = "At",
				Caption = T["Dato"],
				Filter = GridFilterKind.DateRange,
				Text = it => it.At?.ToLocalTime().ToString("dd-MM-yyyy", Danish) ?? "",
				Date = it => it.At,
			},
			new GridColumn<ProductMerge>
			{
				Key = "SourceDeleted",
				Caption = T["Slettet"],
				Filter = GridFilterKind.Options,
				Text = it => it.SourceDeleted ? T["Slettet efter sammenfletning"] : "",
			},
		];
	}

	protected override async Task OnParametersSetAsync()
	{
		try
		{
			// This runs on every parameter set, including a parent re-render with the same
			// ProductId, so the list is fetched again each time.
			_merges = await Editor.MergesAsync(ProductId);
			// Clearing the error here lets a later successful load replace an earlier error.
			_error = null;
		}
		catch (Exception e) when (e is not OutOfMemoryException)
		{
			// The filter lets OutOfMemoryException propagate. Every other exception becomes the
			// text that is shown.
			_error = e is OfflineException ? T["Sapera kan ikke nås lige nu."] : Errors.Report(e);
		}
	}
}
