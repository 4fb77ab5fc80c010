/*
 * Shows the products this product refers to. At initialization the columns are built and the
 * list's saved state is turned into shared quick filters. If that lookup fails it is only logged,
 * and the grid runs with no shared filters. Because Blazor awaits OnInitializedAsync before it
 * calls OnParametersSetAsync, the filters are ready before the first fetch of products. The
 * products are fetched on every parameter set, and a failed fetch replaces the whole view with an
 * error.
 */
using Qualara.PointOfSale.OfflinePos.App.Components.Grid;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>
/// The products this product refers to, as a grid. The list's saved state in
/// Sapera supplies its shared quick filters (<c>SavesToSapera</c>).
/// </summary>
public class ProductReferencesTab : ComponentBase
{
	[Inject] private TimeProvider Time { get; set; } = null!;
	[Inject] private SaperaListStates ListStates { get; set; } = null!;
	[Inject] private ProductEditor Editor { get; set; } = null!;
	[Inject] private UiErrors Errors { get; set; } = null!;
	[Inject] private Texts T { get; set; } = null!;

	[Parameter, EditorRequired] public int ProductId { get; set; }

	/// <summary>
	/// The same name serves as the grid's Name and as the key for looking up the saved list state,
	/// so both stay in step.
	/// </summary>
	private const string ListName = "ProductReferenceInfoList";

	private IReadOnlyList<GridColumn<ReferencedProduct>> _columns = Array.Empty<GridColumn<ReferencedProduct>>();
	private IReadOnlyList<ReferencedProduct>? _products;
	/// <summary>
	/// This stays empty until the saved state loads, and it stays empty if the lookup fails.
	/// </summary>
	private IReadOnlyList<GridQuickFilter> _shared = Array.Empty<GridQuickFilter>();
	private string? _error;

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		// As in the other tabs, the error takes priority, and a failed reload keeps the old
		// _products hidden behind it.
		if (_error is not null)
		{
			builder.OpenElement(0, "p");
			builder.AddAttribute(1, "class", "pos-error");
			builder.AddContent(2, _error);
			builder.CloseElement();
			return;
		}
		// There is no branch for an empty list, so zero references render an empty grid.
		if (_products is null)
		{
			builder.OpenElement(3, "p");
			builder.AddAttribute(4, "class", "pos-muted");
			builder.AddContent(5, T["Henter …"]);
			builder.CloseElement();
			return;
		}
		builder.OpenElement(6, "div");
		builder.AddAttribute(7, "class", "product-references-table");
		builder.OpenComponent<DataGrid<ReferencedProduct>>(8);
		builder.AddComponentParameter(9, "Name", ListName);
		builder.AddComponentParameter(10, "Columns", _columns);
		builder.AddComponentParameter(11, "Rows", _products);
		builder.AddComponentParameter(12, "SharedQuickFilters", _shared);
		builder.AddComponentParameter(13, "SavesToSapera", true);
		builder.AddComponentParameter(14, "RowClass", new Func<ReferencedProduct, string>(_ => "product-reference"));
		builder.CloseComponent();
		builder.CloseElement();
	}

	protected override async Task OnInitializedAsync()
	{
		// The columns have to exist before the quick filters are built, because ToQuickFilters
		// receives them. The type column shows the kind translated through T.
		_columns =
		[
			new GridColumn<ReferencedProduct>
			{
				Key = "ReferencedProductIdentifier",
				Caption = T["Nummer"],
				Text = it => it.Identifier ?? "",
			},
			new GridColumn<ReferencedProduct>
			{
				Key = "ReferencedProductDisplayName",
				Caption = T["Navn"],
				Text = it => it.Name,
			},
			new GridColumn<ReferencedProduct>
			{
				Key = "kind",
				Caption = T["Type"],
				Filter = GridFilterKind.Options,
				Text = it => T[it.Kind],
			},
		];

		try
		{
			// Today's local date comes from the injected TimeProvider.
			_shared = (await ListStates.ForListAsync(ListName)).ToQuickFilters(_columns, Time.GetLocalNow().Date);
		}
		catch (Exception e) when (e is not OutOfMemoryException) { Errors.Log(e); }
	}

	protected override async Task OnParametersSetAsync()
	{
		try
		{
			_products = await Editor.ReferencedProductsAsync(ProductId);
			_error = null;
		}
		catch (Exception e) when (e is not OutOfMemoryException)
		{
			_error = e is OfflineException ? T["Sapera kan ikke nås lige nu."] : Errors.Report(e);
		}
	}
}
