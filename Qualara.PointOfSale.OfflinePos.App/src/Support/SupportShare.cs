/*
 * Keeps the till's state for one support screen share at a time. StartAsync opens a session and
 * starts a background poll every two seconds. AnswerAsync, SendFrameAsync and the poll all pass
 * server replies to Apply, which maps them to State and raises Changed. Each reply is checked
 * against the session id it was requested for, so replies for a stopped or replaced session are
 * dropped. Styles are sent once per approval, and diagnostics ride along with frames at most every
 * ten seconds.
 */
using System.Runtime.InteropServices;
using System.Threading;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;

namespace Qualara.PointOfSale.OfflinePos.App.Support;

/// <summary>
/// Runs the till's side of a screen share: starts a session on the server, waits for
/// it to be approved, captures the display continuously and keeps diagnostics fresh.
/// Capturing is the browser's part; this type is the session's state.
/// </summary>
public sealed class SupportShare(SupportClient client, SupportDiagnostics diagnostics, TimeProvider time, UiErrors errors) : IDisposable
{
    private static readonly TimeSpan PollInterval = TimeSpan.FromSeconds(2);
    private static readonly TimeSpan DiagnosticsInterval = TimeSpan.FromSeconds(10);

    private CancellationTokenSource? _stop;
    /// <summary>
    /// Set across the awaited start request, so a second StartAsync during it returns at once.
    /// </summary>
    private bool _starting;
    private string? _id;
    private DateTimeOffset _diagnosticsSent;
    private bool _stylesSent;

    public SupportShareState State { get; private set; } = SupportShareState.Off;
    public string? Code { get; private set; }
    public string? Viewer { get; private set; }
    public string? Message { get; private set; }

    /// <summary>Raised whenever the share's state changes.</summary>
    public event Action? Changed;

    public async Task StartAsync(string register)
    {
        if (State != SupportShareState.Off || _starting)
        {
            return;
        }

        _starting = true;
        SupportSession session;
        try
        {
            Message = null;
            session = await client.StartAsync(register, CancellationToken.None);
        }
        finally
        {
            // Reset even when the request throws; the exception reaches the caller and State stays
            // Off.
            _starting = false;
        }
        _id = session.Id;
        Code = session.Code;
        Viewer = null;
        State = SupportShareState.Waiting;
        _stylesSent = false;
        // Stops any poll loop left from an earlier session before starting one for the new id.
        _stop?.Cancel();
        _stop?.Dispose();
        _stop = new CancellationTokenSource();
        _ = PollAsync(session.Id, _stop.Token);
        Changed?.Invoke();
    }

    public async Task AnswerAsync(bool approve)
    {
        if (_id is not { } id || State != SupportShareState.Asking)
        {
            return;
        }

        Apply(id, await client.AnswerAsync(id, approve, CancellationToken.None));
    }

    public async Task StopAsync()
    {
        if (_id is not { } id)
        {
            return;
        }

        // Ends locally first, so a reply still on its way for this id is dropped by Apply.
        End(null);
        await client.EndAsync(id);
    }

    /// <summary>The till copies its own stylesheets once per session, then sends frames.</summary>
    public bool NeedsStyles => State == SupportShareState.Sharing && !_stylesSent;

    public async Task SendStylesAsync(string styles)
    {
        if (_id is not { } id || State != SupportShareState.Sharing)
        {
            return;
        }

        await client.SendStylesAsync(id, styles, CancellationToken.None);
        // Marked sent only after the upload succeeds, so a failed upload leaves NeedsStyles true.
        _stylesSent = true;
    }

    public async Task SendFrameAsync(SupportFrameData frame)
    {
        if (_id is not { } id || State != SupportShareState.Sharing)
        {
            return;
        }

        var now = time.GetUtcNow();
        string? report = null;
        // The first frame after construction always carries a report, since _diagnosticsSent
        // starts at its default value. Example: frames at 0, 4 and 11 seconds send reports at 0
        // and 11.
        if (now - _diagnosticsSent >= DiagnosticsInterval)
        {
            report = diagnostics.Json();
            _diagnosticsSent = now;
        }
        Apply(id, await client.SendFrameAsync(id, frame, report, CancellationToken.None));
    }

    public void Dispose()
    {
        _stop?.Cancel();
        _stop?.Dispose();
    }

    private async Task PollAsync(string id, CancellationToken stop)
    {
        while (!stop.IsCancellationRequested)
        {
            try
            {
                await Task.Delay(PollInterval, time, stop);
                Apply(id, await client.StatusAsync(id, stop));
            }
            catch (OperationCanceledException) when (stop.IsCancellationRequested)
            {
                // Only a requested cancellation ends the loop; other errors are logged and polling
                // goes on.
                break;
            }
            catch (Exception error) when (error is not OutOfMemoryException)
            {
                // A passing network hiccup is not a reason to give up the whole share.
                errors.Log(error);
            }
        }
    }

    private void Apply(string id, SupportSessionStatus? status)
    {
        // Replies for an ended or replaced session are ignored.
        if (_id != id)
        {
            return;
        }
        if (status is null)
        {
            // A null status means the session is gone on the server, so the share ends with a
            // notice.
            End(Texts.L("Skærmdelingen med support er afsluttet."));
            return;
        }
        // Any state other than Asking or Approved, unknown ones included, counts as Waiting.
        var state = status.State switch
        {
            "Asking" => SupportShareState.Asking,
            "Approved" => SupportShareState.Sharing,
            _ => SupportShareState.Waiting,
        };
        if (state == State && status.Viewer == Viewer)
        {
            return;
        }
        // Leaving Sharing clears the styles flag, so a later approval sends the stylesheets again.
        if (state != SupportShareState.Sharing)
        {
            _stylesSent = false;
        }
        State = state;
        Viewer = status.Viewer;
        Changed?.Invoke();
    }

    private void End(string? message)
    {
        // The token source is cancelled here but not disposed; StartAsync or Dispose disposes it.
        _stop?.Cancel();
        _id = null;
        Code = null;
        Viewer = null;
        State = SupportShareState.Off;
        Message = message;
        Changed?.Invoke();
    }
}
