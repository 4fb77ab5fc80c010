namespace Qualara.SyncTool.Common;

/// <summary>
/// Static hub that lets shared code marshal work onto the UI thread without taking a
/// dependency on a specific framework. Every call is delegated to the installed
/// <see cref="Backend"/>.
/// </summary>
public static class UiBridge
{
    private static IUiDispatcher _backend = new DefaultUiDispatcher();

    /// <summary>Currently-installed dispatcher. Defaults to <see cref="DefaultUiDispatcher"/>.</summary>
    public static IUiDispatcher Backend
    {
        get => _backend;
        // Null is rejected, so every forwarding member below can use _backend without a null
        // check.
        set => _backend = value ?? throw new ArgumentNullException(nameof(value));
    }

    /// <summary>True once a dispatcher other than the default has been installed as backend.</summary>
    public static bool IsCaptured => _backend is not DefaultUiDispatcher;

    /// <summary>Convenience: whether the current thread is the UI thread per backend.</summary>
    public static bool IsOnUiThread => _backend.IsOnUiThread;

    /// <summary>
    /// Defaults to fire-and-forget; pass false to ask the backend to run the action before
    /// returning.
    /// </summary>
    public static void OnUI(Action action, bool fireAndForget = true) => _backend.OnUI(action, fireAndForget);

    public static Task OnUIAsync(Action action) => _backend.OnUIAsync(action);
    public static Task<T> OnUIAsync<T>(Func<T> func) => _backend.OnUIAsync(func);

    public static void Post(Action action) => _backend.Post(action);
}
