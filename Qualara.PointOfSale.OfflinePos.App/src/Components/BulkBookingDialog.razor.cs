/*
 * Shows a modal dialog that books and sends a selection of invoices, then reports how the run is
 * going. On initialization it loads an estimate of how the selection splits into mail, EAN and
 * book-only invoices, plus the invoice report layouts, and preselects the first layout. Either
 * action button calls BookAsync, which starts a run through Bulk, keeps its id in _run, and polls
 * its progress once a second for up to three minutes. BuildRenderTree reads the shared fields
 * _estimate, _progress, _errors, _error and _busy to switch between the loading, choosing and
 * progress views. ShowErrorsAsync works only after a run has started and set _run.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Financial.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Qualara.PointOfSale.OfflinePos.App.Components
{
    public class BulkBookingDialog : ComponentBase
    {
        [Inject]
        private ReportPrints Reports { get; set; } = null!;
        [Inject]
        private BulkInvoicing Bulk { get; set; } = null!;
        [Inject]
        private UiErrors Errors { get; set; } = null!;
        [Inject]
        private Texts T { get; set; } = null!;
        /// <summary>
        /// The render tree is built by hand, and Blazor diffs it by the sequence numbers passed to
        /// each call, so each number must stay tied to its position in the code and must not be
        /// reused for a different element.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "pos-overlay");
            // A click on the dimmed overlay outside the dialog closes it through the same Close
            // handler as the cancel button.
            __builder.AddAttribute<MouseEventArgs>(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, new Func<Task>(Close)));
            __builder.OpenElement(3, "div");
            __builder.AddAttribute(4, "class", "pos-dialog bulk-booking-dialog");
            // Stops clicks inside the dialog from bubbling up to the overlay's onclick, which
            // would otherwise close the dialog on every click.
            WebRenderTreeBuilderExtensions.AddEventStopPropagationAttribute(__builder, 5, "onclick", true);
            __builder.OpenElement(6, "div");
            __builder.AddAttribute(7, "class", "pos-page-head");
            __builder.OpenElement(8, "h2");
            __builder.AddContent(9, (object)T.Format("Bogfør og send ({0} valgte)", new object[1]
            {
                InvoiceIds.Count
            }));
            __builder.CloseElement();
            __builder.CloseElement();
            // A load or booking error appears above the rest of the dialog, independently of
            // whether an estimate exists.
            if (_error != null)
            {
                __builder.OpenElement(10, "p");
                __builder.AddAttribute(11, "class", "pos-error");
                __builder.AddContent(12, (object)_error);
                __builder.CloseElement();
            }
            BookingEstimate estimate = _estimate;
            // _estimate stays null while OnInitializedAsync is running and also after it fails, so
            // the loading text remains under any error message.
            if (estimate == null)
            {
                __builder.OpenElement(13, "p");
                __builder.AddAttribute(14, "class", "pos-muted");
                __builder.AddContent(15, (object)T["Henter …"]);
                __builder.CloseElement();
            }
            else
            {
                __builder.OpenElement(16, "div");
                __builder.AddAttribute(17, "class", "bulk-booking-estimate");
                __builder.OpenElement(18, "div");
                __builder.AddAttribute(19, "class", "pos-card-section bulk-booking-kind");
                __builder.OpenElement(20, "span");
                __builder.AddContent(21, (object)T["Mail"]);
                __builder.CloseElement();
                __builder.OpenElement(22, "strong");
                __builder.AddAttribute(23, "class", "bulk-booking-email");
                __builder.AddContent(24, (object)estimate.Email);
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.AddMarkupContent(25, "\r\n\t\t\t\t");
                __builder.OpenElement(26, "div");
                __builder.AddAttribute(27, "class", "pos-card-section bulk-booking-kind");
                __builder.OpenElement(28, "span");
                __builder.AddContent(29, (object)T["EAN"]);
                __builder.CloseElement();
                __builder.OpenElement(30, "strong");
                __builder.AddAttribute(31, "class", "bulk-booking-ean");
                __builder.AddContent(32, (object)estimate.Ean);
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.AddMarkupContent(33, "\r\n\t\t\t\t");
                __builder.OpenElement(34, "div");
                __builder.AddAttribute(35, "class", "pos-card-section bulk-booking-kind");
                __builder.OpenElement(36, "span");
                __builder.AddContent(37, (object)T["Kun bogfør"]);
                __builder.CloseElement();
                __builder.OpenElement(38, "strong");
                __builder.AddAttribute(39, "class", "bulk-booking-neither");
                __builder.AddContent(40, (object)estimate.Neither);
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
                // Total counts only the invoices the estimate can book, and the gap is reported as
                // skipped; for example, 10 selected with Total 7 shows 3 skipped.
                if (estimate.Total < InvoiceIds.Count)
                {
                    __builder.OpenElement(41, "p");
                    __builder.AddAttribute(42, "class", "pos-muted bulk-booking-skipped");
                    __builder.AddContent(43, (object)T.Format("{0} af de valgte er ikke kladder (eller mangler et serienummer) og springes over.", new object[1]
                    {
                        InvoiceIds.Count - estimate.Total
                    }));
                    __builder.CloseElement();
                }
                __builder.OpenElement(44, "label");
                __builder.AddAttribute(45, "class", "pos-label");
                __builder.AddContent(46, (object)T["Rapport (fakturalayout)"]);
                __builder.AddMarkupContent(47, "\r\n\t\t\t\t");
                __builder.OpenElement(48, "select");
                __builder.AddAttribute(49, "class", "pos-field bulk-booking-report");
                // Two-way binding of the select to _reportId; the option with value 0 means no
                // layout is chosen, and BookAsync then passes null instead of an id.
                __builder.AddAttribute(50, "value", (object)BindConverter.FormatValue(_reportId, (System.Globalization.CultureInfo)null));
                __builder.AddAttribute<ChangeEventArgs>(51, "onchange", EventCallback.Factory.CreateBinder<int>(this, (Action<int>)(__value => _reportId = __value), _reportId, (System.Globalization.CultureInfo)null));
                __builder.SetUpdatesAttributeName("value");
                __builder.OpenElement(52, "option");
                __builder.AddAttribute(53, "value", "0");
                __builder.AddContent(54, (object)T["Vælg …"]);
                __builder.CloseElement();
                BookingProgress progress;
                foreach ((int Id, string Name) in _reports)
                {
                    __builder.OpenElement(55, "option");
                    __builder.AddAttribute(56, "value", (object)Id);
                    __builder.AddContent(57, (object)Name);
                    __builder.CloseElement();
                }
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.AddMarkupContent(58, "\r\n\t\t\t");
                __builder.OpenElement(59, "p");
                __builder.AddAttribute(60, "class", "pos-muted");
                __builder.AddContent(61, (object)T["Hver faktura sendes som kunden er sat op til (mail, EAN eller kun bogføring), som i Sapera."]);
                __builder.CloseElement();
                progress = _progress;
                if (progress != null)
                {
                    // Total is floored at 1 so the percentage divisions below cannot divide by
                    // zero when the run reports no invoices yet. For example, 6 processed, 2
                    // failed and 2 pending give a total of 10, a label of 8 of 10, a 60% green bar
                    // and a 20% failed bar. Integer division truncates, so 1 of 3 renders as 33%.
                    int total = Math.Max(1, progress.Processed + progress.Failed + progress.Pending);
                    __builder.OpenElement(62, "div");
                    __builder.AddAttribute(63, "class", "pos-card-section bulk-booking-progress");
                    __builder.OpenElement(64, "span");
                    __builder.AddAttribute(65, "class", "pos-muted");
                    __builder.AddContent(66, (object)T.Format("Bogført {0} af {1}", new object[2]
                    {
                        progress.Processed + progress.Failed,
                        total
                    }));
                    __builder.CloseElement();
                    __builder.AddMarkupContent(67, "\r\n\t\t\t\t\t");
                    __builder.OpenElement(68, "div");
                    __builder.AddAttribute(69, "class", "bulk-booking-bar");
                    __builder.OpenElement(70, "div");
                    __builder.AddAttribute(71, "class", "bulk-booking-bar-ok");
                    // InvariantCulture keeps the width a plain integer in the CSS whatever the
                    // current culture is.
                    __builder.AddAttribute(72, "style", "width: " + (progress.Processed * 100 / total).ToString(System.Globalization.CultureInfo.InvariantCulture) + "%");
                    __builder.CloseElement();
                    __builder.AddMarkupContent(73, "\r\n\t\t\t\t\t\t");
                    __builder.OpenElement(74, "div");
                    __builder.AddAttribute(75, "class", "bulk-booking-bar-failed");
                    __builder.AddAttribute(76, "style", "width: " + (progress.Failed * 100 / total).ToString(System.Globalization.CultureInfo.InvariantCulture) + "%");
                    __builder.CloseElement();
                    __builder.CloseElement();
                    if (progress.IsDone)
                    {
                        __builder.OpenElement(77, "span");
                        __builder.AddAttribute(78, "class", "pos-hint bulk-booking-done");
                        __builder.AddContent(79, (object)T.Format("Færdig: {0} bogført, {1} fejlede.", new object[2]
                        {
                            progress.Processed,
                            progress.Failed
                        }));
                        __builder.CloseElement();
                    }
                    // The failure list is not loaded with the progress; it is fetched only when
                    // this button is clicked, and until then _errors is empty.
                    if (progress.Failed > 0)
                    {
                        __builder.OpenElement(80, "button");
                        __builder.AddAttribute(81, "class", "pos-link bulk-booking-show-errors");
                        __builder.AddAttribute<MouseEventArgs>(82, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, new Func<Task>(ShowErrorsAsync)));
                        __builder.AddContent(83, (object)T["Vis fejl"]);
                        __builder.CloseElement();
                    }
                    // Fetched errors are listed inside the progress section, as invoice followed
                    // by message.
                    foreach (BookingError error in _errors)
                    {
                        __builder.OpenElement(84, "p");
                        __builder.AddAttribute(85, "class", "pos-error bulk-booking-error");
                        __builder.AddContent(86, (object)error.Invoice);
                        __builder.AddContent(87, (object)": ");
                        __builder.AddContent(88, (object)error.Error);
                        __builder.CloseElement();
                    }
                    __builder.CloseElement();
                }
                __builder.OpenElement(89, "div");
                __builder.AddAttribute(90, "class", "pos-actions");
                __builder.OpenElement(91, "button");
                __builder.AddAttribute(92, "class", "pos-secondary");
                __builder.AddAttribute(93, "data-hotkey", "Escape");
                __builder.AddAttribute<MouseEventArgs>(94, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, new Func<Task>(Close)));
                // Once a run has started, the button reads close instead of cancel; both labels
                // call the same Close handler.
                __builder.AddContent(95, (object)(_progress != null ? T["Luk"] : T["Annullér"]));
                __builder.CloseElement();
                // The action buttons disappear as soon as the first progress poll returns, so no
                // second run can be started from this dialog. Before that, _busy keeps them
                // disabled.
                if (_progress == null)
                {
                    __builder.OpenElement(96, "button");
                    __builder.AddAttribute(97, "class", "pos-secondary bulk-booking-ean-only");
                    // EAN-only booking is disabled while a request is in flight or when the
                    // estimate has no EAN invoices.
                    __builder.AddAttribute(98, "disabled", _busy || estimate.Ean == 0);
                    __builder.AddAttribute<MouseEventArgs>(99, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, (Func<Task>)(() => BookAsync(SendBookedInvoiceMethod.Ean))));
                    __builder.AddContent(100, (object)T.Format("Kun EAN ({0})", new object[1]
                    {
                        estimate.Ean
                    }));
                    __builder.CloseElement();
                    __builder.AddMarkupContent(101, "\r\n\t\t\t\t\t");
                    __builder.OpenElement(102, "button");
                    __builder.AddAttribute(103, "class", "pos-primary bulk-booking-all");
                    __builder.AddAttribute(104, "disabled", _busy || estimate.Total == 0);
                    // Passing a null method lets each invoice go out the way its customer is set
                    // up, instead of forcing EAN.
                    __builder.AddAttribute<MouseEventArgs>(105, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, (Func<Task>)(() => BookAsync(new SendBookedInvoiceMethod?()))));
                    __builder.AddContent(106, (object)T.Format("Bogfør og send alle {0}", new object[1]
                    {
                        estimate.Total
                    }));
                    __builder.CloseElement();
                }
                __builder.CloseElement();
            }
            __builder.CloseElement();
            __builder.CloseElement();
        }
        [Parameter]
        [EditorRequired]
        public IReadOnlyList<int> InvoiceIds { get; set; } = Array.Empty<int>();

        [Parameter]
        [EditorRequired]
        public EventCallback OnClose { get; set; }

        /// <summary>
        /// Null until OnInitializedAsync loads it; the render tree uses null to show the loading
        /// text.
        /// </summary>
        private BookingEstimate? _estimate;
        private IReadOnlyList<(int Id, string Name)> _reports = Array.Empty<(int, string)>();
        /// <summary>
        /// Selected report id, where 0 means none; it is initialized to the first loaded report.
        /// </summary>
        private int _reportId;
        /// <summary>
        /// Latest polled state of the current run; null until BookAsync gets its first poll back.
        /// </summary>
        private BookingProgress? _progress;
        private IReadOnlyList<BookingError> _errors = Array.Empty<BookingError>();
        /// <summary>
        /// Id of the started run, kept so ShowErrorsAsync can ask for that run's failures.
        /// </summary>
        private Guid? _run;
        /// <summary>
        /// True while BookAsync is running, which disables both action buttons.
        /// </summary>
        private bool _busy;
        private string? _error;

        /// <summary>
        /// Loads the estimate and then the reports one after the other. If the estimate call
        /// throws, the reports are never requested and _reports stays empty.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            try
            {
                _estimate = await Bulk.EstimateAsync(InvoiceIds);
                _reports = await Reports.ReportsForAsync("Financial.Invoice");
                // Preselects the first layout, or 0 (no layout) when none are available.
                _reportId = _reports.Count > 0 ? _reports[0].Id : 0;
            }
            catch (Exception ex) when (ex is not OutOfMemoryException)
            {
                // An OfflineException gets a fixed unreachable message, and any other exception is
                // passed to Errors.Report, whose returned text is shown. OutOfMemoryException is
                // excluded by the filter and propagates.
                _error = ex is OfflinePos.JalbeZa.OfflineException ? T["Sapera kan ikke nås lige nu."] : Errors.Report(ex);
            }
        }

        /// <summary>
        /// Only notifies the parent; removing the dialog is up to the parent.
        /// </summary>
        private Task Close() => OnClose.InvokeAsync();

        /// <summary>Books and sends the selection, then polls the run's progress.</summary>
        private async Task BookAsync(SendBookedInvoiceMethod? only)
        {
            // Clears any earlier error so a retry starts with a clean message area.
            _busy = true;
            _error = null;
            try
            {
                // The call returns either a run id or a problem text. A missing report choice is
                // sent as null, and `only` limits the send method when it is set.
                var (run, problem) = await Bulk.BookAndSendAsync(InvoiceIds, _reportId > 0 ? _reportId : null, only);
                // When no run was created, the problem text is shown and the finally block
                // re-enables the buttons.
                if (run is null) { _error = problem; return; }
                _run = run.Value;

                // Polling is capped at three minutes. The do-while always polls at least once,
                // even if the deadline check would fail.
                var until = DateTimeOffset.UtcNow.AddMinutes(3);
                do
                {
                    _progress = await Bulk.ProgressAsync(run.Value);
                    // Forces a render after each poll, so the bar advances while the handler is
                    // still looping instead of updating only when the handler finishes.
                    StateHasChanged();
                    if (_progress.IsDone) break;
                    await Task.Delay(1000);
                } while (DateTimeOffset.UtcNow < until);
            }
            catch (Exception ex) when (ex is not OutOfMemoryException)
            {
                _error = ex is OfflinePos.JalbeZa.OfflineException ? T["Sapera kan ikke nås lige nu."] : Errors.Report(ex);
            }
            finally
            {
                // Runs on success, on an early return and on an error alike, so the buttons never
                // stay disabled.
                _busy = false;
            }
        }

        private async Task ShowErrorsAsync()
        {
            // Without a started run there is nothing to fetch, so the click does nothing.
            if (_run is not { } run) return;
            // Each click fetches the list again and replaces the shown errors entirely.
            try { _errors = await Bulk.ErrorsAsync(run); }
            catch (Exception ex) when (ex is not OutOfMemoryException)
            {
                _error = ex is OfflinePos.JalbeZa.OfflineException ? T["Sapera kan ikke nås lige nu."] : Errors.Report(ex);
            }
        }
    }
}
