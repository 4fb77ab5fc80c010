/*
 * Shows a confirmation dialog for rebooking the invoices in InvoiceIds, then starts one bulk run
 * through BulkInvoicing and polls its progress until it reports done or three minutes pass. The
 * fields carry state between rendering and StartAsync. _run switches the view from the yes/no
 * question to the progress view with a close button. _progress feeds the bar, _errors lists
 * per-invoice failures, and _busy blocks a second start and any closing while the run is requested
 * or polled. OnClose is raised from Close only, and never while _busy is set.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

public class BulkRebookDialog : ComponentBase
{
    [Inject] private BulkInvoicing Bulk { get; set; } = default!;
    [Inject] private UiErrors Errors { get; set; } = default!;
    [Inject] private Texts T { get; set; } = default!;

    [Parameter, EditorRequired] public IReadOnlyList<int> InvoiceIds { get; set; } = Array.Empty<int>();
    [Parameter] public EventCallback OnClose { get; set; }

    /// <summary>
    /// Null until RebookAsync returns a run id and set from then on, so the Yes/No section is not
    /// rendered again in this dialog instance.
    /// </summary>
    private Guid? _run;
    private BookingProgress? _progress;
    private IReadOnlyList<BookingError> _errors = Array.Empty<BookingError>();
    private bool _busy;
    private string? _error;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "pos-overlay");
        // Clicking the backdrop closes the dialog through Close, so that click is ignored while a
        // run is being started or polled.
        builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Close));

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "pos-dialog bulk-booking-dialog bulk-rebook-dialog");
        // Stops clicks inside the dialog from bubbling to the overlay's handler, which would
        // otherwise close the dialog on any click inside it.
        builder.AddEventStopPropagationAttribute(5, "onclick", true);

        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", "pos-page-head");
        builder.OpenElement(8, "h2");
        builder.AddContent(9, T.Format("Genbogfør ({0} valgte)", new object[] { InvoiceIds.Count }));
        builder.CloseElement();
        builder.CloseElement();

        if (_error != null)
        {
            builder.OpenElement(10, "p");
            builder.AddAttribute(11, "class", "pos-error");
            builder.AddContent(12, _error);
            builder.CloseElement();
        }

        if (_run is null)
        {
            builder.OpenElement(13, "p");
            builder.AddContent(14, T.Format("Der vil blive ombogført {0} poster. Vil du fortsætte?", new object[] { InvoiceIds.Count }));
            builder.CloseElement();
            builder.AddMarkupContent(15, "\r\n\t\t\t");
            builder.OpenElement(16, "div");
            builder.AddAttribute(17, "class", "pos-actions");

            builder.OpenElement(18, "button");
            builder.AddAttribute(19, "class", "pos-secondary");
            builder.AddAttribute(20, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Close));
            builder.AddContent(21, T["Nej"]);
            builder.CloseElement();
            builder.AddMarkupContent(22, "\r\n\t\t\t\t");

            builder.OpenElement(23, "button");
            builder.AddAttribute(24, "class", "pos-primary bulk-rebook-yes");
            builder.AddAttribute(25, "disabled", _busy);
            builder.AddAttribute(26, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, StartAsync));
            builder.AddContent(27, T["Ja"]);
            builder.CloseElement();

            builder.CloseElement();
        }

        if (_progress is { } progress)
        {
            // The three counters together form the denominator. Math.Max keeps it at least 1, so
            // the percentage divisions below cannot divide by zero before any items are counted.
            var total = Math.Max(1, progress.Processed + progress.Failed + progress.Pending);
            builder.OpenElement(28, "div");
            builder.AddAttribute(29, "class", "pos-card-section bulk-booking-progress");

            builder.OpenElement(30, "span");
            builder.AddAttribute(31, "class", "pos-muted");
            builder.AddContent(32, T.Format("Genbogført {0} af {1}", new object[] { progress.Processed + progress.Failed, total }));
            builder.CloseElement();
            builder.AddMarkupContent(33, "\r\n\t\t\t\t");

            builder.OpenElement(34, "div");
            builder.AddAttribute(35, "class", "bulk-booking-bar");
            builder.OpenElement(36, "div");
            builder.AddAttribute(37, "class", "bulk-booking-bar-ok");
            // Integer percentage, rounded down. With 7 processed, 2 failed and 1 pending, total is
            // 10, this bar is 70% wide and the failed bar 20%. One of 3 gives 33%. Invariant
            // culture keeps locale formatting out of the CSS value.
            builder.AddAttribute(38, "style", "width: " + (progress.Processed * 100 / total).ToString(CultureInfo.InvariantCulture) + "%");
            builder.CloseElement();
            builder.AddMarkupContent(39, "\r\n\t\t\t\t\t");
            builder.OpenElement(40, "div");
            builder.AddAttribute(41, "class", "bulk-booking-bar-failed");
            builder.AddAttribute(42, "style", "width: " + (progress.Failed * 100 / total).ToString(CultureInfo.InvariantCulture) + "%");
            builder.CloseElement();
            builder.CloseElement();

            if (progress.IsDone)
            {
                builder.OpenElement(43, "span");
                builder.AddAttribute(44, "class", "pos-hint bulk-rebook-done");
                builder.AddContent(45, T.Format("Færdig: {0} genbogført, {1} fejlede.", new object[] { progress.Processed, progress.Failed }));
                builder.CloseElement();
            }

            builder.CloseElement();
        }

        // Filled only after a run ends with failures. Each row pairs the invoice text with its
        // error message.
        foreach (var error in _errors)
        {
            builder.OpenElement(46, "div");
            builder.AddAttribute(47, "class", "pos-sum-row bulk-rebook-error");
            builder.OpenElement(48, "span");
            builder.AddContent(49, error.Invoice);
            builder.CloseElement();
            builder.OpenElement(50, "span");
            builder.AddAttribute(51, "class", "pos-error-text");
            builder.AddContent(52, error.Error);
            builder.CloseElement();
            builder.CloseElement();
        }

        if (_run is not null)
        {
            builder.OpenElement(53, "div");
            builder.AddAttribute(54, "class", "pos-actions");
            builder.OpenElement(55, "button");
            builder.AddAttribute(56, "class", "pos-primary bulk-rebook-close");
            builder.AddAttribute(57, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Close));
            builder.AddContent(58, T["Luk"]);
            builder.CloseElement();
            builder.CloseElement();
        }

        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Returns a completed task while _busy, so the backdrop, No and Close cannot dismiss the
    /// dialog during the start request or the polling loop.
    /// </summary>
    private Task Close() => _busy ? Task.CompletedTask : OnClose.InvokeAsync();

    private async Task StartAsync()
    {
        // Disables the Yes button and Close for the whole call. The finally block clears the flag
        // even when an exception ends the run.
        _busy = true;
        _error = null;
        try
        {
            var (started, reason) = await Bulk.RebookAsync(InvoiceIds);
            // No run id means the start was refused. The returned reason becomes the message at
            // the top, and _run stays null so the question and a re-enabled Yes button are shown
            // again.
            if (started is not { } run) { _error = reason; return; }
            _run = run;
            // Polling deadline: one-second waits for about three minutes at most. After that,
            // polling stops and the last progress stays on screen even if IsDone is still false.
            var until = DateTimeOffset.UtcNow.AddMinutes(3);
            do
            {
                _progress = await Bulk.RebookProgressAsync(run);
                // Blazor re-renders after an event handler's first await and when the handler
                // completes, so this call is what puts each intermediate poll on screen.
                StateHasChanged();
                if (_progress.IsDone) break;
                await Task.Delay(1000);
            } while (DateTimeOffset.UtcNow < until);
            // Errors are requested once, after polling ends, and only when the last progress
            // reports failures. A run that timed out with failures so far still lists them.
            if (_progress is { Failed: > 0 }) _errors = await Bulk.RebookErrorsAsync(run);
        }
        catch (Exception e) when (e is not OutOfMemoryException)
        {
            // OfflineException gets a fixed text. Any other exception goes through Errors.Report,
            // whose returned string is shown. The filter lets OutOfMemoryException propagate.
            _error = e is OfflineException ? T["Sapera kan ikke nås lige nu."] : Errors.Report(e);
        }
        finally { _busy = false; }
    }
}
