using Qualara.PointOfSale.OfflinePos.Store;

namespace Qualara.PointOfSale.OfflinePos.App.SelfService;

public sealed partial class CustomerSelfService
{
    private static readonly TimeSpan PollInterval = TimeSpan.FromSeconds(1);

    /// <summary>
    /// The phone mode's session: opens an offer on the sync server, shows its address as a QR code, and
    /// answers what the guest sends from the phone until the session is ended. A failing server is shown
    /// in <see cref="Error"/> and tried again.
    /// </summary>
    private async Task RunSessionAsync(CancellationToken stop)
    {
        SelfServiceSession? session = null;
        while (!stop.IsCancellationRequested)
        {
            try
            {
                if (session is null)
                {
                    string storeName;
                    lock (_gate) storeName = _storeName;
                    session = await _client.StartAsync(storeName, ClubGroupId is not null, stop);
                    var qr = Qr(session.Url);
                    lock (_gate)
                    {
                        // Ended while the offer was being opened: the offer is ended again at once.
                        if (stop.IsCancellationRequested)
                        {
                            _ = EndQuietlyAsync(session.Token);
                            return;
                        }
                        _session = session;
                        _qrSvg = qr;
                    }
                    Error = null;
                    Changed?.Invoke();
                }

                foreach (var request in await _client.PendingAsync(session.Token, stop))
                {
                    await _client.AnswerAsync(session.Token, request.Id, Answer(request), stop);
                }
                Error = null;
            }
            catch (Exception error) when (!stop.IsCancellationRequested
                                          && error is HttpRequestException or TaskCanceledException or System.Text.Json.JsonException)
            {
                Error = error.Message;
                Changed?.Invoke();
            }

            try
            {
                await Task.Delay(PollInterval, _time, stop);
            }
            catch (OperationCanceledException)
            {
                return;
            }
        }
    }

    /// <summary>What the guest asked for on the phone, done as if typed on the customer display.</summary>
    private SelfServiceAnswer Answer(SelfServiceRequest request)
    {
        switch (request.Kind)
        {
            case "lookup":
                return LookUp(request.Phone ?? "");
            case "signup":
                return SignUp(new SelfServiceSignUp(request.Name ?? "", request.Phone ?? "", request.Email,
                    request.JoinsClub, request.IsConsentReceived));
            case "skip":
                Skip();
                return new SelfServiceAnswer("skipped", null);
            case "back":
                Back();
                return new SelfServiceAnswer("back", null);
            default:
                return new SelfServiceAnswer("unknown", null);
        }
    }
}
