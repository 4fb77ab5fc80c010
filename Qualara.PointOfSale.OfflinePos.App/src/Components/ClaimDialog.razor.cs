/*
 * Holds the state of a dialog for claiming one basket line, with a reason text and callbacks for
 * closing and for submitting the reason as a string.
 */
using Qualara.PointOfSale.OfflinePos.App.Sales;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store.Localization;

using Microsoft.AspNetCore.Components;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

public partial class ClaimDialog : ComponentBase {
    [Inject]
    private UiErrors Errors { get; set; } = null!;

    [Inject]
    private Texts T { get; set; } = null!;

    [Parameter, EditorRequired]
    public required BasketLine Line { get; set; }

    [Parameter]
    public EventCallback OnClose { get; set; }

    [Parameter]
    public EventCallback<string> OnClaim { get; set; }

    /// <summary>
    /// Kept non-null: OnInitialized replaces this empty default with the line's claim reason,
    /// mapping a null reason to empty.
    /// </summary>
    private string _reason = "";

    protected override void OnInitialized() {
        _reason = Line.ClaimReason ?? "";
    }
}
