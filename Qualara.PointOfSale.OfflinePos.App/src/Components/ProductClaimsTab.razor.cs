using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>
/// The insurance claims concerning one catalogue product — the product-detail
/// claims tab ("skadelisten pr. vare").
/// </summary>
public class ProductClaimsTab : ComponentBase
{
	/// <summary>The catalogue product whose claims to list.</summary>
	[Parameter, EditorRequired] public int ProductId { get; set; }

	[Inject] private InventoryClaims Claims { get; set; } = default!;
	[Inject] private UiErrors Errors { get; set; } = default!;
	[Inject] private Texts T { get; set; } = default!;

	private IReadOnlyList<InventoryClaimRow>? _claims;
	private string? _error;

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		if (_error != null)
		{
			builder.OpenElement(0, "p");
			builder.AddAttribute(1, "class", "pos-error");
			builder.AddContent(2, _error);
			builder.CloseElement();
			return;
		}
		if (_claims == null)
		{
			builder.OpenElement(3, "p");
			builder.AddAttribute(4, "class", "pos-muted");
			builder.AddContent(5, T["Henter …"]);
			builder.CloseElement();
			return;
		}

		builder.OpenElement(6, "div");
		builder.AddAttribute(7, "class", "product-tab-table product-claims-table");
		builder.OpenComponent<InventoryClaimGrid>(8);
		builder.AddComponentParameter(9, "Rows", _claims);
		// Treats a result of 300 or more rows as possibly cut short; below that the list is
		// reported complete.
		builder.AddComponentParameter(10, "IsComplete", _claims.Count < 300);
		builder.CloseComponent();
		builder.CloseElement();
	}

	protected override async Task OnParametersSetAsync()
	{
		try
		{
			// Reloads on every parameter set, not only when ProductId changes.
			_claims = await Claims.ListAsync(search: null, productId: ProductId);
			_error = null;
		}
		catch (Exception ex) when (ex is not OutOfMemoryException)
		{
			// Offline is expected in this app, so it gets a plain note instead of an error report.
			_error = ex is OfflineException ? T["Sapera kan ikke nås lige nu."] : Errors.Report(ex, "OnParametersSetAsync");
		}
	}
}
