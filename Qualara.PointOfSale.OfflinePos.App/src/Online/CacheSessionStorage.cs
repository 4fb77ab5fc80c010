using System;
using System.Security.Cryptography;
using System.Text;
using Qualara.PointOfSale.OfflinePos.App.Sync;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.Store;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>
/// SaperaClient's <see cref="ISessionStorage"/> on top of the local settings cache: the
/// tablet logs in once online and survives restarts with the session intact — including
/// going back offline after a power cut, which is the whole point. When an
/// <see cref="IKeyProtection"/> is supplied the token is encrypted at rest; the settings
/// table is plain SQLite, so without that wrap the session credential sits in the clear.
/// </summary>
public sealed class CacheSessionStorage(LocalCache cache, IKeyProtection? protection = null) : ISessionStorage
{
    /// <summary>Marker prefix for protected values. Values without it (written before
    /// protection existed, or with no protection supplied) are returned as stored.</summary>
    private const string ProtectedPrefix = "protected:";

    public string? Get(string key)
    {
        // A missing key comes back as null.
        var value = cache.GetSetting(key);
        if (value is null)
            return null;

        // Only prefixed values go through decryption. Unprefixed values are returned as stored,
        // and so are prefixed ones when no protection is supplied.
        if (protection is not null && value.StartsWith(ProtectedPrefix, StringComparison.Ordinal))
            return Unprotect(value[ProtectedPrefix.Length..]);

        return value;
    }

    /// <summary>
    /// Null bypasses encryption and is stored as null. Get then reads it back as null, so clearing
    /// a session always works.
    /// </summary>
    public void Set(string key, string? value)
        => cache.SetSetting(key,
            value is null || protection is null
                ? value
                : ProtectedPrefix + Convert.ToBase64String(protection.Protect(Encoding.UTF8.GetBytes(value))));

    private string? Unprotect(string base64)
    {
        try
        {
            // The value must be Base64 of the ciphertext. A bad Base64 string or a failed decrypt
            // is caught below. Any other exception type still propagates to the caller.
            return Encoding.UTF8.GetString(protection!.Unprotect(Convert.FromBase64String(base64)));
        }
        catch (Exception ex) when (ex is CryptographicException or FormatException)
        {
            // The stored value can't be read back (key rotated, store damaged) — treat it
            // as no session.
            return null;
        }
    }
}
