using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>
/// Én fanes liste i produktkortet - vist med
/// <see cref="DiscountGrid"/>/<see cref="DispatchGrid"/>/
/// <see cref="PurchaseDocumentGrid"/>. Hver kind henter selv i
/// <see cref="OnInitializedAsync"/> (brugeren klikket på fanen) i stedet for
/// at blive parameteriseret fra siden, jf. relationsfanerne på
/// <c>SalesDocumentsTab</c>/<c>PurchaseDocumentsTab</c>.
/// </summary>
public partial class ProductRelatedListTab
{
	[Inject] private Documents Docs { get; set; } = default!;
	[Inject] private OnlineLists Lists { get; set; } = default!;
	[Inject] private UiErrors Errors { get; set; } = default!;
	[Inject] private Texts T { get; set; } = default!;

	/// <summary>
	/// These values are matched against Kind both here and in the markup switch; any other Kind
	/// renders only the loading text.
	/// </summary>
	public const string DiscountsKind = "Discounts";
	public const string DispatchesKind = "Dispatches";
	public const string ReceiptsKind = "PurchaseDeliveries";

	/// <summary>Hvilken liste fanen viser.</summary>
	[Parameter, EditorRequired] public string Kind { get; set; } = "";

	/// <summary>Produktet (varenr/varegruppe) - discounts + dispatches.</summary>
	[Parameter] public int? ProductId { get; set; }
	[Parameter] public int? CategoryId { get; set; }

	/// <summary>Instansen - modtagelser her.</summary>
	[Parameter] public int? ProductInstanceId { get; set; }

	private IReadOnlyList<DiscountRow>? _discounts;
	private IReadOnlyList<DispatchRow>? _dispatches;
	private IReadOnlyList<HomeListRow>? _receipts;
	private string? _error;

	protected override async Task OnInitializedAsync()
	{
		try
		{
			switch (Kind)
			{
				// Without a product id, the discounts and dispatches kinds load nothing and the
				// tab keeps showing the loading text.
				case DiscountsKind when ProductId is { } discountsForProductId:
					_discounts = await Lists.ProductDiscountsAsync(discountsForProductId, CategoryId);
					break;
				case DispatchesKind when ProductId is { } dispatchesForProductId:
					_dispatches = await Lists.ProductDispatchesAsync(dispatchesForProductId);
					break;
				case ReceiptsKind:
					// For the receipts kind, an instance id takes precedence: the product id is
					// only passed when no instance is given, so the list never filters by both.
					_receipts = await Docs.ReceiptsOfAsync(ProductInstanceId is null ? ProductId : null, ProductInstanceId);
					break;
			}
		}
		catch (Exception ex) when (ex is not OutOfMemoryException)
		{
			// Every list is set to empty, not just the failing kind, so the markup stops showing
			// the loading text and shows the error above an empty grid.
			_discounts = [];
			_dispatches = [];
			_receipts = [];
			_error = Errors.Report(ex, nameof(OnInitializedAsync));
		}
	}
}
