/*
 * Declares a Blazor component's required parameters for a picked InvoiceListItem and for closing,
 * plus injected error and text services, the search text and a grid reference.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store.Localization;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

public partial class InvoicePicker : ComponentBase
{
	[Parameter, EditorRequired] public EventCallback<InvoiceListItem> OnPick { get; set; }
	[Parameter, EditorRequired] public EventCallback OnClose { get; set; }
	[Inject] private UiErrors Errors { get; set; } = null!;
	[Inject] private Texts T { get; set; } = null!;

	/// <summary>
	/// Starts empty rather than null, so the search text needs no null check.
	/// </summary>
	private string _search = "";
	private InvoiceGrid? _grid;
}
