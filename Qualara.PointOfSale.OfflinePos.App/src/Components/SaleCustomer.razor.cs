/*
 * Code-behind for a sale-screen customer component, holding its OnChoose callback and the services
 * Blazor injects for customer categories, the current sale, error display and texts.
 */
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.App.Sales;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

public partial class SaleCustomer : ComponentBase
{
	[Parameter] public EventCallback OnChoose { get; set; }
	[Inject] private DebtorCategories Categories { get; set; } = null!;
	[Inject] private SaleSession Sale { get; set; } = null!;
	[Inject] private UiErrors Errors { get; set; } = null!;
	[Inject] private Texts T { get; set; } = null!;
}
