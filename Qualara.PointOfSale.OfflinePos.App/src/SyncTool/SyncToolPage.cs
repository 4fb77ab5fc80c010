/*
 * Blazor page that asks SyncToolLink for a target once, then renders an iframe for it, or a notice
 * when none comes back. After the iframe has rendered, the page imports a script module and passes
 * it the frame, origin and token. On disposal it disconnects the frame and releases the module.
 * Until the target lookup finishes, the section renders empty.
 */
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;

namespace Qualara.PointOfSale.OfflinePos.App.SyncTool;

/// <summary>
/// Shows SyncTool in an iframe, or a notice when Sapera cannot be reached.
/// </summary>
public sealed class SyncToolPage : ComponentBase, IAsyncDisposable
{
    [Inject] private IJSRuntime Js { get; set; } = null!;
    [Inject] private SyncToolLink Link { get; set; } = null!;
    [Inject] private UiErrors Errors { get; set; } = null!;
    [Inject] private Texts T { get; set; } = null!;

    /// <summary>
    /// Loaded once per page through the JavaScript import function.
    /// </summary>
    private const string Module = "./_content/Qualara.PointOfSale.OfflinePos.Shared/synctool.js";

    private SyncToolTarget? _target;
    private bool _unavailable;
    private ElementReference _frame;
    private IJSObjectReference? _module;

    protected override async Task OnInitializedAsync()
    {
        _target = await Link.TargetAsync();
        // Only a finished lookup that returned null shows the notice; while the lookup runs, both
        // fields keep their defaults.
        _unavailable = _target is null;
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        // Runs after every render but connects only once, when there is a target and no module
        // yet; by then _frame holds the rendered iframe.
        if (_target is not { } target || _module is not null)
        {
            return;
        }

        var module = await Js.InvokeAsync<IJSObjectReference>("import", Module);
        // Stored before connect is awaited, so a render during that call does not import again.
        _module = module;
        await module.InvokeVoidAsync("connect", _frame, target.Origin, target.Token);
    }

    public async ValueTask DisposeAsync()
    {
        if (_module is null)
        {
            return;
        }

        try
        {
            // The frame is disconnected before the module reference is released.
            await _module.InvokeVoidAsync("disconnect", _frame);
            await _module.DisposeAsync();
        }
        catch (JSDisconnectedException)
        {
            // The browser window is already gone.
        }
    }

    /// <summary>
    /// Sequence numbers are fixed per element, so Blazor can tell the iframe branch from the notice
    /// branch when diffing.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "section");
        __builder.AddAttribute(1, "class", "pos-page synctool-page");
        __builder.AddAttribute(2, "data-test", "synctool-page");
        if (_target is { } target)
        {
            __builder.OpenElement(3, "iframe");
            __builder.AddAttribute(4, "class", "synctool-frame");
            __builder.AddAttribute(5, "src", target.Address);
            __builder.AddAttribute(6, "title", "SyncTool");
            __builder.AddAttribute(7, "data-test", "synctool-frame");
            __builder.AddElementReferenceCapture(8, __value => _frame = __value);
            __builder.CloseElement();
        }
        else if (_unavailable)
        {
            __builder.OpenElement(9, "p");
            __builder.AddAttribute(10, "class", "pos-muted");
            __builder.AddContent(11, T["Sapera kan ikke nås lige nu."]);
            __builder.CloseElement();
        }

        __builder.CloseElement();
    }
}

/// <summary>Where and how the browser may open the Sapera SyncTool frontend.</summary>
public sealed record SyncToolTarget(Uri Address, string Origin, string Token);
