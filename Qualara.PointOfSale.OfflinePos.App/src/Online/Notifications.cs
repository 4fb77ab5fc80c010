using System.Globalization;
using Qualara.ApplicationBuilder.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.PointOfSale.OfflinePos.JalbeZa;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

public sealed record NewCalendarTask(int TypeId, string Title, string Headline, DateTimeOffset? From, int Minutes, bool IsFloating, int UserId);

/// <summary>
/// Una gruppo de notificaciones del servidor (tipo + cantidad + ultimo), listo para
/// revisar o completar desde los desplegables de la campana.
/// </summary>
public sealed record NotificationGroup(string SystemName, string Name, int Count, DateTimeOffset LastAt)
{
    /// <summary>De momento solo el de pedidos webshop se revisa abriendo el pedido.</summary>
    public bool CanReview => SystemName == Notifications.WebshopOrder;
}

/// <summary>
/// Notificaciones pendientes del servidor para la sucursal: <see cref="Groups"/> se consulta
/// cada pocos minutos mientras hay sesion.
/// El punto azul depende de si hay novedad: <see cref="Seen"/> recuerda cuantas habia vistas.
/// </summary>
public sealed class Notifications(RegisterAccess access) : IDisposable
{
    public const string WebshopOrder = "Financial.WebshopSaleOrderCreated";
    private const string SettingsKey = "notifications-seen";
    private static readonly TimeSpan Interval = TimeSpan.FromMinutes(3);

    private readonly RegisterAccess _access = access;
    private System.Threading.Timer? _timer;
    /// <summary>
    /// -1 means the stored value has not been read yet; the first read of Seen loads it from the
    /// cache, falling back to 0 when it is missing or not a number.
    /// </summary>
    private int _seen = -1;
    private IReadOnlyList<NotificationGroup> _groups = [];
    private bool _wasLoggedIn;

    public event Action? Changed;

    /// <summary>Los grupos pendientes, con el tipo ya resuelto al nombre del backoffice.</summary>
    public IReadOnlyList<NotificationGroup> Groups => _groups;

    public int Count => _groups.Sum(it => it.Count);

    /// <summary>Hay notificaciones desde la ultima vez que se abrio el aviso.</summary>
    public bool HasNew => Count > 0 && Count > Seen;

    /// <summary>Las ya vistas, para no encender el punto cuando no hay nada nuevo.</summary>
    private int Seen
    {
        get
        {
            if (_seen < 0)
            {
                _seen = int.TryParse(_access.Cache.GetSetting(SettingsKey), NumberStyles.Integer, CultureInfo.InvariantCulture, out var it) ? it : 0;
            }

            return _seen;
        }
        set
        {
            _seen = value;
            _access.Cache.SetSetting(SettingsKey, value.ToString(CultureInfo.InvariantCulture));
        }
    }

    public void Start()
    {
        // A second Start would subscribe the access handler twice, so it returns here once the
        // timer exists.
        if (_timer is not null)
        {
            return;
        }

        // Sin sesion el poll no hace nada; al llegar la sesion se recarga enseguida.
        _access.Changed += OnAccessChanged;
        // The first poll fires after five seconds and then every three minutes; callbacks run on
        // the thread pool and are not awaited, so two refreshes can overlap.
        _timer ??= new System.Threading.Timer(_ => _ = RefreshAsync(), null, TimeSpan.FromSeconds(5), Interval);
    }

    private void OnAccessChanged()
    {
        var loggedIn = _access.IsLoggedIn;
        // Access can raise Changed for things other than sign-in, so only a real login state flip
        // is acted on.
        if (loggedIn == _wasLoggedIn)
        {
            return;
        }

        _wasLoggedIn = loggedIn;
        if (loggedIn)
        {
            _ = RefreshAsync();
        }
        else
        {
            // On logout the groups are cleared at once, while Seen stays stored and still applies
            // after the next login.
            _groups = [];
            Changed?.Invoke();
        }
    }

    /// <summary>Recarga los grupos del servidor; silencioso si el web server no responde.</summary>
    public async Task RefreshAsync()
    {
        if (!_access.IsLoggedIn)
        {
            return;
        }

        try
        {
            var summary = await _access.Session.CallAsync(async clients => await clients.Resolve<INotificationActionApiServiceAsyncClient>()
                .GetIncompleteNotificationsSummaryAsync(new()
                {
                    OrganizationalUnitIds = new List<int> { _access.OrganizationalUnitId }.ToOptional()
                })
                .UnwrapValueAsync());

            // Groups with zero open items are dropped; the display name falls back to the system
            // name when it is null.
            _groups = (summary.NotificationActionGroups ?? [])
                .Where(it => it.TotalIncompleteNotificationsCount > 0)
                .Select(it => new NotificationGroup(it.NotificationActionType.SystemName, it.NotificationActionType.DisplayName ?? it.NotificationActionType.SystemName, it.TotalIncompleteNotificationsCount, it.LastNotifiedAt))
                .OrderByDescending(it => it.LastAt)
                .ToList();

            // When the server total drops below what was seen, Seen follows it down, so any later
            // increase lights the marker again instead of hiding behind an old, higher count.
            if (Count < Seen)
            {
                Seen = Count; // el contador bajo (se completaron desde el backoffice): no esperamos novedad.
            }

            Changed?.Invoke();
        }
        catch (MisaviaCallException)
        {
            // sin red o el web server caido: se reintenta en el proximo poll.
        }
    }

    /// <summary>El operador miro el aviso: el punto azul se apaga hasta la proxima notificacion.</summary>
    public void MarkSeen()
    {
        Seen = Count;
        Changed?.Invoke();
    }

    /// <summary>Marca como completado el grupo en el server (mini per-group).</summary>
    public async Task CompleteAsync(NotificationGroup group)
    {
        // A MisaviaCallException from this call reaches the caller, unlike in RefreshAsync.
        await _access.Session.CallAsync(async clients => await clients.Resolve<INotificationActionApiServiceAsyncClient>()
            .MarkNotificationActionsCompletedAsync(new()
            {
                OrganizationalUnitIds = new List<int> { _access.OrganizationalUnitId }.ToOptional(),
                NotificationActionTypeSystemNames = new List<string> { group.SystemName }.ToOptional()
            })
            .UnwrapValueAsync());

        // Refreshing afterwards lets Count fall, so Seen is lowered with it.
        await RefreshAsync();
    }

    /// <summary>Los pedidos webshop sin completar, del mas reciente al mas antiguo.</summary>
    public async Task<IReadOnlyList<int>> WebshopOrderIdsAsync() => await _access.Session.CallAsync(async clients =>
    {
        var page = await clients.Resolve<INotificationActionApiServiceAsyncClient>()
            .GetNotificationActionsPageAsync(new()
            {
                Offset = 0,
                Count = 50,
                NotificationActionTypeSystemName = WebshopOrder.ToOptional(),
                OrganizationalUnitIds = new List<int> { _access.OrganizationalUnitId }.ToOptional(),
                CompletedState = BoolFilterOptions.No.ToOptional()
            })
            .UnwrapValueAsync();

        // Only the first 50 open entries are fetched; several entries for the same order collapse
        // into one id, keeping the newest position.
        return page.Entries
            .Where(it => it.EntityReference is not null)
            .OrderByDescending(it => it.NotificationActiveSinceDate)
            .Select(it => it.EntityReference!.EntityId)
            .Distinct()
            .ToList();
    });

    public void Dispose()
    {
        _access.Changed -= OnAccessChanged;
        _timer?.Dispose();
    }
}
