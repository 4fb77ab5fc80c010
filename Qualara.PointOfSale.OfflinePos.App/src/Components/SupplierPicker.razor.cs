using Qualara.PointOfSale.OfflinePos.App.Components.Grid;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>
/// The supplier box — the table-browser grid (<see cref="SupplierGrid"/>) under a search
/// field. Submitting the search reloads the grid with it; a click on a row gives
/// <c>OnPick</c>, the overlay or Annullér gives <c>OnClose</c>.
/// </summary>
public partial class SupplierPicker
{
	private SupplierGrid? _grid;
	/// <summary>
	/// Updated on every keystroke, but only sent to the grid when the form is submitted.
	/// </summary>
	private string _search = "";

	[Parameter, EditorRequired] public EventCallback<CustomerListItem> OnPick { get; set; }

	[Parameter, EditorRequired] public EventCallback OnClose { get; set; }
}
