using System.Collections.Concurrent;
using System.Security.Cryptography;
using System.Text;

namespace Qualara.SyncTool.ApiFacades
{
    // Serializes the whole token-acquisition flow for ONE tenant + login, so two Sync Tool
    // runs cannot run competing Login / LoginWithRefreshToken calls that invalidate
    // each other's tokens mid-flight.
    //
    // The mutex is a no-op for a single run (the common case): acquire and release are
    // immediate. Under contention the second run waits, then re-reads the refresh token
    // the first run just stored in the shared registry and renews from that instead of
    // issuing another login.
    //
    // A named OS mutex (Global\ namespace, else Local\) is released automatically if
    // the process dies while holding it, so a crashed run never wedges the next one. Where
    // a named mutex cannot be created, the same tenant+user keyed lock is emulated in-process.
    internal static class SharedTokenStore
    {
        public static IDisposable AcquireLoginLock(string? tenant, string? user) => new LoginLock(tenant, user);

        private static readonly TimeSpan LockTimeout = TimeSpan.FromMinutes(2);
        private static readonly ConcurrentDictionary<string, object> InProcessFallbacks = new();

        private sealed class LoginLock : IDisposable
        {
            private readonly Mutex? _mutex;
            private readonly object? _fallback;
            private readonly bool _held;

            public LoginLock(string? tenant, string? user)
            {
                var name = MutexName(tenant, user);

                _mutex = TryCreateMutex(name);
                if (_mutex is null)
                {
                    // Named mutex unavailable: keep the same tenant+user keyed lock,
                    // emulated in-process.
                    _fallback = InProcessFallbacks.GetOrAdd(name, _ => new object());
                    _held = Monitor.TryEnter(_fallback, LockTimeout);
                    return;
                }

                try
                {
                    _held = _mutex.WaitOne(LockTimeout);
                }
                catch (AbandonedMutexException)
                {
                    // A previous holder died mid-flow; the mutex is ours now.
                    _held = true;
                }
            }

            public void Dispose()
            {
                if (_fallback is not null)
                {
                    if (_held)
                    {
                        Monitor.Exit(_fallback);
                    }
                    return;
                }

                if (_mutex is null)
                {
                    return;
                }

                if (_held)
                {
                    try { _mutex.ReleaseMutex(); } catch (ApplicationException) { /* not owner; ignore */ }
                }
                _mutex.Dispose();
            }

            private static Mutex? TryCreateMutex(string name)
            {
                foreach (var prefix in new[] { @"Global\", @"Local\" })
                {
                    try
                    {
                        return new Mutex(false, prefix + name);
                    }
                    catch (Exception ex) when (ex is UnauthorizedAccessException or NotSupportedException or IOException)
                    {
                        // Namespace/permission not available: try the next scope, then
                        // fall back to the in-process lock.
                    }
                }
                return null;
            }

            private static string MutexName(string? tenant, string? user)
            {
                var hash = SHA256.HashData(Encoding.UTF8.GetBytes((tenant ?? "") + "|" + (user ?? "")));
                return "QualaraSyncTool_Token_" + Convert.ToHexString(hash, 0, 12);
            }
        }
    }
}
