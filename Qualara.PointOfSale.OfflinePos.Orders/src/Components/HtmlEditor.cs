/*
 * Blazor component that wraps a rich-text area driven by a JavaScript module. It renders a toolbar
 * and an empty div; after the first render it imports the module and passes it the div, the
 * initial HTML, the editable flag and a .NET reference, which the client uses to report edits and
 * pasted images. Content flows both ways through _shown: parameter values are pushed with setHtml
 * only when they differ from it, and client edits update it before ValueChanged is raised. An
 * optional Improve callback rewrites the content and keeps the prior text for one undo, and
 * full-screen mode is a local toggle that Escape leaves.
 */
using QualaraPointOfSaleOfflinePosStore = Qualara.PointOfSale.OfflinePos.Store;
using MicrosoftAspNetCoreComponents = Microsoft.AspNetCore.Components;
using MicrosoftAspNetCoreComponentsRendering = Microsoft.AspNetCore.Components.Rendering;
using MicrosoftAspNetCoreComponentsWeb = Microsoft.AspNetCore.Components.Web;
using MicrosoftJSInterop = Microsoft.JSInterop;
namespace Qualara.PointOfSale.OfflinePos.Orders.Components
{
    using Qualara.PointOfSale.OfflinePos.Orders;
    using System;
    using System.Linq;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Components;
    using Microsoft.JSInterop;

    public class HtmlEditor : ComponentBase, IAsyncDisposable
    {
        /// <summary>
        /// Captured from the area div during rendering and passed to every module call, so module
        /// calls must wait until after the first render.
        /// </summary>
        private MicrosoftAspNetCoreComponents.ElementReference _area;
        /// <summary>
        /// Imported on the first render; stays null until the import finishes, so toolbar commands
        /// and content pushes before that are skipped.
        /// </summary>
        private MicrosoftJSInterop.IJSObjectReference _module;
        /// <summary>
        /// Passed to the module at init so the client can call Changed and ImagePasted; it is
        /// released in DisposeAsync.
        /// </summary>
        private MicrosoftJSInterop.DotNetObjectReference<HtmlEditor> _self;
        /// <summary>
        /// Last editable flag sent to the module, compared with Editable after each render to
        /// decide whether setEditable is needed.
        /// </summary>
        private bool _editable;
        /// <summary>
        /// Content the client editor is known to hold, either sent to it or reported by it;
        /// comparing it with Value stops the component from pushing the editor's own edits back to
        /// it.
        /// </summary>
        private string _shown;
        /// <summary>
        /// Set by DisposeAsync so a first render that is still waiting on the import stops before
        /// init.
        /// </summary>
        private bool _disposed;
        /// <summary>
        /// Full-screen state, toggled by the toolbar button, set by the corner icon, and cleared by
        /// Escape.
        /// </summary>
        private bool _full;
        /// <summary>
        /// True while an Improve call is pending; it disables the improve button and changes its
        /// label.
        /// </summary>
        private bool _improving;
        /// <summary>
        /// Text from before the last successful improvement; while it is not null the undo button
        /// is shown.
        /// </summary>
        private string _beforeImprove;
        /// <summary>
        /// First line of the last improvement failure, shown under the area until the next attempt.
        /// </summary>
        private string _improveError;

        /// <summary>
        /// Used only for the dynamic import of the editor module.
        /// </summary>
        [MicrosoftAspNetCoreComponents.Inject]
        private MicrosoftJSInterop.IJSRuntime Js { get; set; }

        /// <summary>
        /// Localized strings for button titles and labels, looked up by their Danish source text.
        /// </summary>
        [MicrosoftAspNetCoreComponents.Inject]
        private QualaraPointOfSaleOfflinePosStore.Localization.Texts T { get; set; }

        protected override void BuildRenderTree(MicrosoftAspNetCoreComponentsRendering.RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            // The ternary nests as Bare ? bare : (Editable ? "" : readonly). For example, Bare
            // false, Editable false and _full true gives "ord-html ord-html-readonly
            // ord-html-full".
            __builder.AddAttribute(1, "class", "ord-html " + (Bare?"ord-html-bare":Editable ? "" : "ord-html-readonly") + " " + (_full ? "ord-html-full" : ""));
            __builder.AddAttribute(2, "onkeydown", MicrosoftAspNetCoreComponents.EventCallback.Factory.Create<MicrosoftAspNetCoreComponentsWeb.KeyboardEventArgs>(this, new System.Action<MicrosoftAspNetCoreComponentsWeb.KeyboardEventArgs>(this.OnKeyDown)));
            // While in full screen, keydown events stop at this element, so the Escape that closes
            // full screen does not also reach handlers further up the page.
            MicrosoftAspNetCoreComponentsWeb.WebRenderTreeBuilderExtensions.AddEventStopPropagationAttribute(__builder, 3, "onkeydown", _full);
            // A read-only editor in full screen still gets the toolbar, but only the close button,
            // because the formatting buttons require Editable.
            if (Editable || _full)
            {
                __builder.OpenElement(4, "div");
                __builder.AddAttribute(5, "class", "ord-html-toolbar");
                __builder.OpenElement(6, "button");
                __builder.AddAttribute(7, "type", "button");
                __builder.AddAttribute(8, "class", "ord-html-fullscreen");
                __builder.AddAttribute(9, "title", _full ? T["Luk fuld skærm"] : T["Fuld skærm"]);
                // Cancelling mousedown keeps focus and selection in the editing area, so the
                // command that follows acts on the current selection; every toolbar button repeats
                // this.
                MicrosoftAspNetCoreComponentsWeb.WebRenderTreeBuilderExtensions.AddEventPreventDefaultAttribute(__builder, 10, "onmousedown", true);
                __builder.AddAttribute(11, "onclick", MicrosoftAspNetCoreComponents.EventCallback.Factory.Create<MicrosoftAspNetCoreComponentsWeb.MouseEventArgs>(this, new System.Action(() => { _full = !_full; })));
                __builder.AddContent(12, _full ? "✕" : "⛶");
                __builder.CloseElement();
                // Fed
                if (Editable)
                {
                    __builder.OpenElement(13, "button");
                    __builder.AddAttribute(14, "type", "button");
                    __builder.AddAttribute(15, "title", T["Fed"]);
                    MicrosoftAspNetCoreComponentsWeb.WebRenderTreeBuilderExtensions.AddEventPreventDefaultAttribute(__builder, 16, "onmousedown", true);
                    __builder.AddAttribute(17, "onclick", MicrosoftAspNetCoreComponents.EventCallback.Factory.Create<MicrosoftAspNetCoreComponentsWeb.MouseEventArgs>(this, new System.Func<System.Threading.Tasks.Task>(() => CommandAsync("bold"))));
                    __builder.OpenElement(18, "b");
                    __builder.AddContent(19, T["F"]);
                    __builder.CloseElement();
                    __builder.CloseElement();
                    __builder.AddMarkupContent(20, "\r\n\t\t\t");
                    // Kursiv
                    __builder.OpenElement(21, "button");
                    __builder.AddAttribute(22, "type", "button");
                    __builder.AddAttribute(23, "title", T["Kursiv"]);
                    MicrosoftAspNetCoreComponentsWeb.WebRenderTreeBuilderExtensions.AddEventPreventDefaultAttribute(__builder, 24, "onmousedown", true);
                    __builder.AddAttribute(25, "onclick", MicrosoftAspNetCoreComponents.EventCallback.Factory.Create<MicrosoftAspNetCoreComponentsWeb.MouseEventArgs>(this, new System.Func<System.Threading.Tasks.Task>(() => CommandAsync("italic"))));
                    __builder.OpenElement(26, "i");
                    __builder.AddContent(27, T["K"]);
                    __builder.CloseElement();
                    __builder.CloseElement();
                    __builder.AddMarkupContent(28, "\r\n\t\t\t");
                    // Understreget
                    __builder.OpenElement(29, "button");
                    __builder.AddAttribute(30, "type", "button");
                    __builder.AddAttribute(31, "title", T["Understreget"]);
                    MicrosoftAspNetCoreComponentsWeb.WebRenderTreeBuilderExtensions.AddEventPreventDefaultAttribute(__builder, 32, "onmousedown", true);
                    __builder.AddAttribute(33, "onclick", MicrosoftAspNetCoreComponents.EventCallback.Factory.Create<MicrosoftAspNetCoreComponentsWeb.MouseEventArgs>(this, new System.Func<System.Threading.Tasks.Task>(() => CommandAsync("underline"))));
                    __builder.OpenElement(34, "u");
                    __builder.AddContent(35, T["U"]);
                    __builder.CloseElement();
                    __builder.CloseElement();
                    __builder.AddMarkupContent(36, "\r\n\t\t\t");
                    // Punktopstilling
                    __builder.OpenElement(37, "button");
                    __builder.AddAttribute(38, "type", "button");
                    __builder.AddAttribute(39, "title", T["Punktopstilling"]);
                    MicrosoftAspNetCoreComponentsWeb.WebRenderTreeBuilderExtensions.AddEventPreventDefaultAttribute(__builder, 40, "onmousedown", true);
                    __builder.AddAttribute(41, "onclick", MicrosoftAspNetCoreComponents.EventCallback.Factory.Create<MicrosoftAspNetCoreComponentsWeb.MouseEventArgs>(this, new System.Func<System.Threading.Tasks.Task>(() => CommandAsync("insertUnorderedList"))));
                    __builder.AddMarkupContent(42, "•");
                    __builder.CloseElement();
                    __builder.AddMarkupContent(43, "\r\n\t\t\t");
                    // Talopstilling
                    __builder.OpenElement(44, "button");
                    __builder.AddAttribute(45, "type", "button");
                    __builder.AddAttribute(46, "title", T["Nummereret liste"]);
                    MicrosoftAspNetCoreComponentsWeb.WebRenderTreeBuilderExtensions.AddEventPreventDefaultAttribute(__builder, 47, "onmousedown", true);
                    __builder.AddAttribute(48, "onclick", MicrosoftAspNetCoreComponents.EventCallback.Factory.Create<MicrosoftAspNetCoreComponentsWeb.MouseEventArgs>(this, new System.Func<System.Threading.Tasks.Task>(() => CommandAsync("insertOrderedList"))));
                    __builder.AddContent(49, "1.");
                    __builder.CloseElement();
                    __builder.AddMarkupContent(50, "\r\n\t\t\t");
                    // Fjern formatering
                    __builder.OpenElement(51, "button");
                    __builder.AddAttribute(52, "type", "button");
                    __builder.AddAttribute(53, "title", T["Fjern formatering"]);
                    MicrosoftAspNetCoreComponentsWeb.WebRenderTreeBuilderExtensions.AddEventPreventDefaultAttribute(__builder, 54, "onmousedown", true);
                    __builder.AddAttribute(55, "onclick", MicrosoftAspNetCoreComponents.EventCallback.Factory.Create<MicrosoftAspNetCoreComponentsWeb.MouseEventArgs>(this, new System.Func<System.Threading.Tasks.Task>(() => CommandAsync("removeFormat"))));
                    __builder.AddMarkupContent(56, "⌫");
                    __builder.CloseElement();
                    // Forbedring af teksten – kun når Improve er sat
                    if (Improve != null)
                    {
                        __builder.OpenElement(57, "button");
                        __builder.AddAttribute(58, "type", "button");
                        __builder.AddAttribute(59, "class", "ord-html-improve");
                        __builder.AddAttribute(60, "title", T["Forbedr tekst"]);
                        // Disabled while a request is running or when the known content is null or
                        // whitespace, which matches the early return in ImproveAsync.
                        __builder.AddAttribute(61, "disabled", _improving || string.IsNullOrWhiteSpace(_shown));
                        MicrosoftAspNetCoreComponentsWeb.WebRenderTreeBuilderExtensions.AddEventPreventDefaultAttribute(__builder, 62, "onmousedown", true);
                        __builder.AddAttribute(63, "onclick", MicrosoftAspNetCoreComponents.EventCallback.Factory.Create<MicrosoftAspNetCoreComponentsWeb.MouseEventArgs>(this, new System.Func<System.Threading.Tasks.Task>(ImproveAsync)));
                        __builder.AddContent(64, _improving ? T["Forbedrer …"] : T["Forbedr tekst"]);
                        __builder.CloseElement();
                        if (_beforeImprove != null)
                        {
                            __builder.OpenElement(65, "button");
                            __builder.AddAttribute(66, "type", "button");
                            __builder.AddAttribute(67, "class", "ord-html-improve-undo");
                            __builder.AddAttribute(68, "title", T["Fortryd forbedringen"]);
                            MicrosoftAspNetCoreComponentsWeb.WebRenderTreeBuilderExtensions.AddEventPreventDefaultAttribute(__builder, 69, "onmousedown", true);
                            __builder.AddAttribute(70, "onclick", MicrosoftAspNetCoreComponents.EventCallback.Factory.Create<MicrosoftAspNetCoreComponentsWeb.MouseEventArgs>(this, new System.Func<System.Threading.Tasks.Task>(UndoImproveAsync)));
                            __builder.AddContent(71, T["Fortryd"]);
                            __builder.CloseElement();
                        }
                    }
                }
                __builder.CloseElement();
            }
            // Læsetilstand uden værktøjsbjælke: udvid stadig med et hjørneikon
            else if (!Bare)
            {
                // Not bare and not editable: a single corner icon opens full screen, and once
                // _full is set the toolbar branch renders the close button instead.
                __builder.OpenElement(72, "button");
                __builder.AddAttribute(73, "type", "button");
                __builder.AddAttribute(74, "class", "ord-html-fullscreen ord-html-fullscreen-corner");
                __builder.AddAttribute(75, "title", T["Fuld skærm"]);
                __builder.AddAttribute(76, "onclick", MicrosoftAspNetCoreComponents.EventCallback.Factory.Create<MicrosoftAspNetCoreComponentsWeb.MouseEventArgs>(this, new System.Action(() => _full = true)));
                __builder.AddMarkupContent(77, "⛶");
                __builder.CloseElement();
            }
            __builder.OpenElement(78, "div");
            __builder.AddAttribute(79, "class", "ord-html-area pos-field");
            __builder.AddAttribute(80, "data-scan", "field");
            // The render tree gives this div no children, so its content comes only from the
            // module's init and setHtml calls.
            __builder.AddElementReferenceCapture(81, (MicrosoftAspNetCoreComponents.ElementReference __value) => { _area = __value; });
            __builder.CloseElement();
            if (_improveError != null)
            {
                __builder.OpenElement(82, "span");
                __builder.AddAttribute(83, "class", "pos-error ord-html-improve-error");
                __builder.AddContent(84, _improveError);
                __builder.CloseElement();
            }
            __builder.CloseElement();
        }

        private void OnKeyDown(MicrosoftAspNetCoreComponentsWeb.KeyboardEventArgs e)
        {
            // Only Escape in full screen does anything here; all other keys are ignored.
            if (_full && e.Key == "Escape")
                _full = false;
        }

        /// <summary>
        /// Either plain text or HTML; AsHtml decides how it is shown, and null or empty shows an
        /// empty area.
        /// </summary>
        [MicrosoftAspNetCoreComponents.Parameter]
        public string Value { get; set; }

        /// <summary>
        /// Changes after the first render are forwarded through setEditable in OnAfterRenderAsync.
        /// </summary>
        [MicrosoftAspNetCoreComponents.Parameter]
        public bool Editable { get; set; }

        // Uden værktøjsbjælke og hjørneikon
        [MicrosoftAspNetCoreComponents.Parameter]
        public bool Bare { get; set; }

        /// <summary>
        /// Raised with the new content on client edits, improvements and undo; a cleared field
        /// reports null.
        /// </summary>
        [MicrosoftAspNetCoreComponents.Parameter]
        public MicrosoftAspNetCoreComponents.EventCallback<string> ValueChanged { get; set; }

        // Indsat billede: filnavn og indhold
        [MicrosoftAspNetCoreComponents.Parameter]
        public Func<string, byte[], Task> OnImage { get; set; }

        // Forbedring af teksten: returnerer den forbedrede tekst
        [MicrosoftAspNetCoreComponents.Parameter]
        public Func<string, Task<string>> Improve { get; set; }

        // Teksten forbedres via Improve og skrives ind som en editorændring
        private async Task ImproveAsync()
        {
            // Improve receives the HTML form (plain text encoded with line breaks), but the result
            // is stored and shown as returned, with cleaning left to ShowAsync.
            if (Improve == null || string.IsNullOrWhiteSpace(_shown))
                return;
            _improving = true;
            _improveError = null;
            try
            {
                var before = _shown;
                var improved = await Improve(AsHtml(before));
                // Set only after Improve succeeds, so a failed attempt leaves any earlier undo
                // point as it was.
                _beforeImprove = before;
                await ShowAsync(improved);
            }
            catch (Exception e) when (e is not OutOfMemoryException)
            {
                // Only the first line of the message is kept; the catch covers failures in both
                // Improve and the editor update.
                _improveError = e.Message.Split('\n')[0];
            }
            finally
            {
                // Because the button's callback is bound to this component, it re-renders after
                // the handler, so the reset label and error appear without an explicit render
                // call.
                _improving = false;
            }
        }

        // Fortryd forbedringen (vises kun lige efter at den er kommet)
        private async Task UndoImproveAsync()
        {
            var before = _beforeImprove;
            if (before == null)
                return;
            // Cleared before showing, so a second click cannot restore the same text again.
            _beforeImprove = null;
            await ShowAsync(before);
        }

        // Nyt indhold: editoren og ValueChanged følger med
        private async Task ShowAsync(string html)
        {
            // Setting _shown before raising ValueChanged makes the next render see Value equal to
            // _shown, so the editor is not sent the same content twice.
            _shown = html;
            if (_module != null)
                await _module.InvokeVoidAsync("setHtml", _area, AsHtml(html));
            // Called even when the module is missing, so the parent's value still follows.
            await ValueChanged.InvokeAsync(html);
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender)
            {
                _self = MicrosoftJSInterop.DotNetObjectReference.Create(this);
                _module = await Js.InvokeAsync<MicrosoftJSInterop.IJSObjectReference>("import", "./_content/Qualara.PointOfSale.OfflinePos.Shared/richtext.js");
                // Komponenten kan være fjernet mens modulet hentes
                if (_disposed)
                    return;
                // Recorded before init so later renders compare against what the editor was given.
                _shown = Value;
                await _module.InvokeVoidAsync("init", _area, AsHtml(Value), Editable, _self);
                _editable = Editable;
            }
            else
            {
                // Fires only when the parent supplies a value the editor has not seen. Values that
                // came from Changed already match _shown and are not pushed back.
                if (_module != null && _shown != Value)
                {
                    _shown = Value;
                    await _module.InvokeVoidAsync("setHtml", _area, AsHtml(Value));
                }
                if (_module != null && _editable != Editable)
                {
                    _editable = Editable;
                    await _module.InvokeVoidAsync("setEditable", _area, Editable);
                }
            }
        }

        // Nyt indhold fra klienten (tomt felt = intet indhold)
        [MicrosoftJSInterop.JSInvokable]
        public Task Changed(string html)
        {
            // An empty editor reports "", which becomes null. For example, the user clears the
            // field, null is raised, the parent sets Value to null, and on the next render _shown
            // equals Value so no setHtml follows.
            _shown = html.Length == 0 ? null : html;
            return ValueChanged.InvokeAsync(_shown);
        }

        // Indsat billede fra klienten (base64)
        [MicrosoftJSInterop.JSInvokable]
        public async Task ImagePasted(string fileName, string base64)
        {
            // Pasted images are dropped when no handler is set.
            if (OnImage == null)
                return;
            // Klienten sender billedet som JPEG
            var name = System.IO.Path.ChangeExtension(fileName, ".jpg");
            // An invalid base64 string makes FromBase64String throw before OnImage runs.
            await OnImage(name, Convert.FromBase64String(base64));
        }

        // Formateringskommandoen udføres af editoren i klienten
        private async Task CommandAsync(string name)
        {
            // Clicks before the module has loaded do nothing.
            if (_module != null)
                await _module.InvokeVoidAsync("command", _area, name);
        }

        // Tekst uden tags vises kodet med linjeskift; HTML renses før visning
        private static string AsHtml(string value)
        {
            // Null and empty both give an empty area.
            if (string.IsNullOrEmpty(value))
                return "";
            // Tekst uden tags: kod den og bevar linjeskift
            if (!value.Contains('<', StringComparison.Ordinal))
                return System.Net.WebUtility.HtmlEncode(value).Replace("\r\n", "<br>", StringComparison.Ordinal).Replace("\n", "<br>", StringComparison.Ordinal);
            // A single '<' is enough to treat the value as HTML, so "2 < 3" goes through
            // SafeHtml.Clean and is not encoded.
            return SafeHtml.Clean(value);
        }

        public async ValueTask DisposeAsync()
        {
            // Set first so a first render still awaiting the import sees it and skips init.
            _disposed = true;
            if (_module != null)
                try { await _module.DisposeAsync(); } catch (Exception e) when (e is MicrosoftJSInterop.JSDisconnectedException or TaskCanceledException) { } // Forbindelsen ryger med browseren, når kredsløbet forsvinder
            _self?.Dispose();
        }
    }
}
