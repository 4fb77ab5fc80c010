namespace Qualara.PointOfSale.OfflinePos.App.Sync;

using Qualara.PointOfSale.OfflinePos.Store;

/// <summary>
/// Sync-arbejderen: baggrundsloopet (hver <see cref="Interval"/>), «hent og send nu» og runden efter
/// login: ping serveren, send backloggen og crash-loggen, og hent ændringer fra serveren.
/// </summary>
public sealed class SyncService
{
    private readonly Qualara.PointOfSale.OfflinePos.Store.SyncClient client;
    private readonly Qualara.PointOfSale.OfflinePos.Store.Outbox outbox;
    private readonly Qualara.PointOfSale.OfflinePos.Store.CatalogState catalogState;
    private readonly TimeProvider time;
    private readonly Func<CancellationToken, Task>? afterSync;

    // Kun én synkronisering ad gangen, og følgende sync-anmodninger mens en kører venter på den næste.
    private readonly SemaphoreSlim _gate = new(1, 1);
    /// <summary>
    /// Set when a request arrives while a round holds the gate; the finishing round then starts
    /// exactly one more, so several requests collapse into one follow-up.
    /// </summary>
    private volatile bool _again;

    public SyncService(
        Qualara.PointOfSale.OfflinePos.Store.SyncClient client,
        Qualara.PointOfSale.OfflinePos.Store.Outbox outbox,
        Qualara.PointOfSale.OfflinePos.Store.CatalogState catalogState,
        TimeProvider time,
        Func<CancellationToken, Task>? afterSync = null)
    {
        this.client = client;
        this.outbox = outbox;
        this.catalogState = catalogState;
        this.time = time;
        this.afterSync = afterSync;
    }

    /// <summary>Sker når tilstanden ændres – siderne viser status på sig selv.</summary>
    public event Action? Changed;

    /// <summary>Hvor tit kassen synkroniserer med serveren.</summary>
    public TimeSpan Interval { get; init; } = TimeSpan.FromSeconds(30);

    /// <summary>Kassen holder et lokalt snapshot og henter ændringer til det.</summary>
    public bool KeepsSnapshot { get; init; } = true;

    public bool IsOnline { get; private set; }

    /// <summary>En synkronisering kører lige nu (hente + sende).</summary>
    public bool IsSyncing { get; private set; }

    /// <summary>Der er hentet mindst én gang – før dét vides forbindelsen ikke.</summary>
    public bool HasChecked { get; private set; }

    public DateTimeOffset? LastSync { get; private set; }

    /// <summary>Hvornår forbindelsen røg.</summary>
    public DateTimeOffset? OfflineSince { get; private set; }

    public string? LastError { get; private set; }

    /// <summary>Kort om hvad sidste runde hentede/sendte.</summary>
    public string? LastResult { get; private set; }

    /// <summary>
    /// Serverens besked, når den ikke kender butikken. Nulstilles efter en vellykket runde.
    /// </summary>
    public string? StoreNotOnServer { get; private set; }

    /// <summary>
    /// Sync-serveren kræver, at kassen logges på igen. Nulstilles ved nyt login.
    /// </summary>
    public bool NeedsLogin { get; private set; }

    /// <summary>
    /// Dev-tilstand: kassen opfører sig som om serveren er væk — ingen ping og ingen upload, alt bliver i
    /// den lokale backlog. Ikke persisteret: appen starter altid online.
    /// </summary>
    public bool SimulateOffline { get; private set; }

    /// <summary>Baggrundsloopet: synkroniserer straks og derefter hver <see cref="Interval"/>.</summary>
    public async Task RunAsync(CancellationToken cancellation)
    {
        // The timer starts before the first round, so a long first sync does not delay the first
        // tick by its own duration.
        using var timer = new PeriodicTimer(this.Interval);
        do
        {
            await this.SyncNowAsync(cancellation);
        }
        while (await timer.WaitForNextTickAsync(cancellation));
    }

    /// <summary>
    /// Login lykkedes: nulstiller login-fejlen og starter en synkronisering med det samme.
    /// </summary>
    public void LoggedIn()
    {
        this.NeedsLogin = false;
        this.LastError = null;

        // Synken starter runden med det samme (baggrundsloopet ville vente til næste tick).
        this.IsSyncing = true;
        this.Changed?.Invoke();
        // Fire-and-forget: errors are recorded in LastError by the round itself, so the task is
        // not awaited.
        _ = this.SyncNowAsync();
    }

    public void SetSimulateOffline(bool value)
    {
        this.SimulateOffline = value;
        if (value)
        {
            this.GoOffline();
        }

        this.Changed?.Invoke();
    }

    /// <summary>Hent og send nu.</summary>
    public Task SyncNowAsync(CancellationToken cancellation = default) =>
        Task.Run(() => this.SyncRoundAsync(cancellation), cancellation);

    private async Task SyncRoundAsync(CancellationToken cancellation)
    {
        // Zero timeout: a round that is already running is never waited for; the request is
        // recorded in _again instead.
        if (!await this._gate.WaitAsync(0, cancellation))
        {
            this._again = true;
            return;
        }

        try
        {
            // Dev: forbindelsen «væk» — ingen ping og ingen outbox-upload; alt ophobes til der koples på igen.
            if (this.SimulateOffline || !await this.client.PingAsync(cancellation))
            {
                this.GoOffline();
                return;
            }

            this.IsOnline = true;
            this.HasChecked = true;
            this.OfflineSince = null;
            this.IsSyncing = true;
            this.Changed?.Invoke();

            // Intet brugbart snapshot endnu: hent det hele først.
            if (this.KeepsSnapshot && !this.client.HasUsableSnapshot())
            {
                // Downloading the snapshot before uploading and applying changes gives the later
                // steps a base to work from.
                await this.client.DownloadSnapshotAsync(cancellation);
                this.catalogState.MarkChanged();
            }

            // Send backloggen først, så det netop skrevne kommer med i denne runde.
            var sent = await this.client.UploadOutboxAsync(cancellation);
            await this.SendCrashLogAsync(cancellation);

            if (this.afterSync != null)
            {
                await this.afterSync(cancellation);
            }

            await this.client.LinkCustomersAsync(cancellation);

            // Without a snapshot there are no changes to apply; the round ends after uploading,
            // clearing the same error flags as a full round.
            if (!this.KeepsSnapshot)
            {
                this.LastSync = this.time.GetLocalNow();
                this.LastError = null;
                this.StoreNotOnServer = null;
                this.NeedsLogin = false;
                this.LastResult = $"Sendt {sent}";
                return;
            }

            var changes = await this.client.ApplyChangesAsync(cancellation);
            // The catalogue is only marked changed when something actually arrived, so a round
            // with no changes does not trigger a reload of the pages.
            if (changes.Replaced || changes.ConfigurationChanged
                || changes.Products + changes.DeletedProducts + changes.StockProducts + changes.Customers > 0)
            {
                this.catalogState.MarkChanged();
            }

            this.LastSync = this.time.GetLocalNow();
            this.LastError = null;
            this.StoreNotOnServer = null;
            this.NeedsLogin = false;
            this.LastResult = $"Sendt {sent} · {changes.Products} produkter, {changes.StockProducts} lagertal, {changes.Customers} kunder opdateret";
        }
        catch (Qualara.PointOfSale.OfflinePos.Store.SyncLoginRequiredException)
        {
            // Kassen skal logges på igen, før der kan synkroniseres.
            this.NeedsLogin = true;
            this.LastError = Qualara.PointOfSale.OfflinePos.Store.Localization.Texts.L("Sync-serveren kræver, at kassen logges på Misavia igen.");
            this.GoOffline();
        }
        catch (Qualara.PointOfSale.OfflinePos.Store.StoreNotOnServerException e)
        {
            // Serveren kender ikke butikken længere. Besked på forsiden forklarer hvad man gør.
            this.StoreNotOnServer = e.Message;
            this.LastError = e.Message;
            this.GoOffline();
        }
        catch (Exception e) when (e is not OperationCanceledException || !cancellation.IsCancellationRequested)
        {
            this.LastError = Describe(e);
            this.GoOffline();
        }
        finally
        {
            this.IsSyncing = false;
            this._gate.Release();
            // The follow-up is started after the gate is released so it can acquire it;
            // cancellation suppresses it.
            if (this._again && !cancellation.IsCancellationRequested)
            {
                this._again = false;
                _ = this.SyncNowAsync(cancellation);
            }

            this.Changed?.Invoke();
        }
    }

    /// <summary>Crash-loggen, der sendes med næste synkronisering.</summary>
    public Qualara.PointOfSale.OfflinePos.Store.CrashLog? Crashes { get; init; }

    private async Task SendCrashLogAsync(CancellationToken cancellation)
    {
        // Take removes the log before upload; every failure path must call PutBack or the crashes
        // are lost.
        var content = this.Crashes?.Take();
        if (content == null)
        {
            return;
        }

        // Fejler afsendelsen, lægges loggen tilbage til næste runde.
        try
        {
            if (!await this.client.UploadCrashLogAsync(content, cancellation))
            {
                this.Crashes!.PutBack(content);
            }
        }
        catch (Exception e) when (e is System.Net.Http.HttpRequestException or TaskCanceledException)
        {
            this.Crashes!.PutBack(content);
        }
    }

    /// <summary>Hvad der ikke er sendt endnu.</summary>
    public long Unsent => this.outbox.CountUnsent();

    /// <summary>
    /// Kassens importstatus på serveren, med de lokale, endnu ikke sendte poster lagt til de ventende.
    /// Synkroniserer først, hvis der ligger noget i backloggen. Null, når serveren ikke kunne nås.
    /// </summary>
    public async Task<Qualara.PointOfSale.OfflinePos.Store.RegisterImportState?> NotInMisaviaAsync(
        int cashRegisterId,
        CancellationToken cancellation = default)
    {
        if (this.outbox.CountUnsent() > 0)
        {
            await this.SyncNowAsync(cancellation);
        }

        try
        {
            // Læg de lokale, endnu ikke sendte poster oven i serverens ventende.
            var state = await this.client.RegisterImportsAsync(cashRegisterId, cancellation);
            // Counted after the sync above, so only what is still unsent is added to the server's
            // pending count.
            var pending = (int)this.outbox.CountUnsent();
            return state with {Pending = state.Pending + pending};
        }
        catch (Exception e) when (e is System.Net.Http.HttpRequestException or TaskCanceledException)
        {
            // Serveren kunne ikke nås.
            return null;
        }

    }

    /// <summary>Markerer kassen offline og husker, hvornår forbindelsen røg.</summary>
    private void GoOffline()
    {
        // OfflineSince keeps the time of the first failure: repeated offline rounds do not move
        // it, only the switch from online (or the first check) sets it.
        if (this.IsOnline || this.OfflineSince == null)
        {
            this.OfflineSince = this.time.GetLocalNow();
        }

        this.IsOnline = false;
        this.HasChecked = true;
    }

    private static string Describe(Exception e)
    {
        // The whole InnerException chain is searched, so a network error wrapped in another
        // exception still gets the short retry message.
        for (var c = e; c != null; c = c.InnerException)
        {
            if (c is System.Net.Http.HttpRequestException or System.IO.IOException or TimeoutException)
            {
                // Netværksfejl: en kort besked til kassereren, systemet prøver selv igen.
                return Qualara.PointOfSale.OfflinePos.Store.Localization.Texts.L("Forbindelsen til serveren blev afbrudt. Prøver igen om lidt.");
            }
        }

        return e.Message;
    }
}
