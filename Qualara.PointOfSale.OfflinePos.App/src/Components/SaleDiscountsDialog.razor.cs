using Qualara.PointOfSale.OfflinePos.App.Sales;
using Microsoft.AspNetCore.Components;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>
/// Modal dialog for the sale discounts. Each discount of the <see cref="SaleSession"/> can be
/// switched on or off here.
/// </summary>
public partial class SaleDiscountsDialog
{
	/// <summary>Closes the dialog.</summary>
	[Parameter] public EventCallback OnClose { get; set; }

	/// <summary>Opens the discount for the whole sale.</summary>
	[Parameter] public EventCallback OnGlobal { get; set; }

	/// <summary>
	/// The dialog holds no discount state of its own. Each checkbox reads from the session and
	/// toggles it there, so what it shows always follows the session.
	/// </summary>
	[Inject] private SaleSession Sale { get; set; } = null!;

	[Inject] private Shared.Components.UiErrors Errors { get; set; } = null!;

	[Inject] private Store.Localization.Texts T { get; set; } = null!;
}
