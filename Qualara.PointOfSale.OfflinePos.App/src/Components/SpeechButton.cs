/*
 * Renders a microphone toggle that turns dictation into text for its parent. It uses a registered
 * native speech service when there is one, and otherwise a browser JavaScript module. Support is
 * checked after the first render, and the button appears only when support is confirmed. Each
 * recognized phrase is joined to the text present when listening began and sent through OnText.
 * Failures go to OnError.
 */
using System;
using System.Threading.Tasks;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.JSInterop;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

public class SpeechButton : ComponentBase, IAsyncDisposable
{
    [Inject] private IJSRuntime Js { get; set; } = default!;
    [Inject] private IServiceProvider Services { get; set; } = default!;
    [Inject] private UiErrors Errors { get; set; } = default!;
    [Inject] private Store.Localization.Texts T { get; set; } = default!;

    /// <summary>
    /// _native and _module are alternatives: _module is loaded only when no native service exists,
    /// and every later call tries _native first.
    /// </summary>
    private INativeSpeechInput? _native;
    private IJSObjectReference? _module;
    [Parameter, EditorRequired] public EventCallback<string> OnText { get; set; }
    [Parameter] public EventCallback<string> OnError { get; set; }
    [Parameter, EditorRequired] public string Text { get; set; } = "";
    [Parameter] public bool Disabled { get; set; }
    private DotNetObjectReference<SpeechButton>? _self;
    /// <summary>
    /// The parent's text at the moment listening starts, with trailing whitespace removed. Every
    /// result is joined onto this same base.
    /// </summary>
    private string _before = "";
    private bool _supported;
    private bool _listening;
    private string Language => T.IsEnglish ? "en-US" : "da-DK";

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (_supported)
        {
            builder.OpenElement(0, "button");
            builder.AddAttribute(1, "type", "button");
            builder.AddAttribute(2, "class", "pos-secondary pos-icon-button speech-button " + (_listening ? "speech-on" : ""));
            builder.AddAttribute(3, "disabled", Disabled);
            builder.AddAttribute(4, "title", _listening ? T["Stop indtaling"] : T["Indtal"]);
            builder.AddAttribute(5, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ToggleAsync));
            builder.OpenComponent<Icon>(6);
            builder.AddComponentParameter(7, "Name", "mic");
            builder.AddComponentParameter(8, "Size", 20);
            builder.CloseComponent();
            builder.CloseElement();
        }
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        // The check runs only once, after the first render, because JS interop is not available
        // before then. A JSException from the import or the check is logged and leaves the button
        // hidden.
        if (!firstRender) return;
        _native = Services.GetService<INativeSpeechInput>();
        if (_native is not null)
            _supported = _native.IsSupported;
        else
            try
            {
                _module = await Js.InvokeAsync<IJSObjectReference>("import", "./_content/Qualara.PointOfSale.OfflinePos.Shared/speech.js");
                _supported = await _module.InvokeAsync<bool>("isSupported");
            }
            catch (JSException e) { Errors.Log(e); }
        // The first render drew nothing, so another render is needed to show the button.
        if (_supported) StateHasChanged();
    }

    private async Task ToggleAsync()
    {
        if (_listening) { await StopAsync(); return; }
        // For example, Text "Hello " gives _before "Hello", and hearing " world" later sends
        // "Hello world".
        _before = Text.TrimEnd();
        _listening = true;
        string? error;
        if (_native is not null)
            error = await _native.StartAsync(Language,
                heard => InvokeAsync(() => HeardAsync(heard)),
                () => InvokeAsync(Ended));
        else if (_module is not null)
        {
            // One reference is reused across starts and released only on disposal.
            _self ??= DotNetObjectReference.Create(this);
            error = await _module.InvokeAsync<string?>("start", _self, Language);
        }
        else error = T["Talegenkendelse findes ikke her."];
        // Any non-null string means start failed, so the button goes back to idle and the message
        // goes to OnError.
        if (error is not null) { _listening = false; await OnError.InvokeAsync(error); }
    }

    /// <summary>
    /// JS callbacks arrive outside the renderer's context, so InvokeAsync moves them onto it.
    /// </summary>
    [JSInvokable] public Task OnSpeech(string heard) => InvokeAsync(() => HeardAsync(heard));
    [JSInvokable] public Task OnSpeechEnd() => InvokeAsync(Ended);

    [JSInvokable]
    public Task OnSpeechError(string error) => InvokeAsync(async () =>
    {
        _listening = false;
        // "no-speech" and "aborted" end quietly, "not-allowed" gets its own microphone message,
        // and any other code is shown inside a general message.
        if (error is not ("no-speech" or "aborted")) await OnError.InvokeAsync(error is "not-allowed" ? T["Mikrofonen er ikke tilladt i browseren."] : T.Format("Talegenkendelsen stoppede: {0}", error));
        StateHasChanged();
    });

    private async Task HeardAsync(string heard)
    {
        // Results that arrive after stopping are dropped.
        if (!_listening) return;
        await OnText.InvokeAsync(_before.Length == 0 ? heard.Trim() : $"{_before} {heard.Trim()}");
        StateHasChanged();
    }

    private void Ended()
    {
        _listening = false;
        StateHasChanged();
    }

    private async Task StopAsync()
    {
        _listening = false;
        if (_native is not null) await _native.StopAsync();
        else if (_module is not null) await _module.InvokeVoidAsync("stop");
    }

    public async ValueTask DisposeAsync()
    {
        try
        {
            if (_listening) await StopAsync();
            if (_module is not null) await _module.DisposeAsync();
        }
        catch (JSDisconnectedException) { }
        // A disconnected circuit makes the JS calls throw; that is ignored so the .NET reference
        // is still disposed.
        _self?.Dispose();
    }
}
