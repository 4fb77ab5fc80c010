namespace Qualara.PointOfSale.OfflinePos.App.Sync;

/// <summary>
/// The host's way of keeping a secret on this machine (DPAPI on Windows, a key file on Apple):
/// the signing key and the login are stored protected when the host gives one.
/// </summary>
public interface IKeyProtection
{
    string Name { get; }

    byte[] Protect(byte[] data);

    byte[] Unprotect(byte[] data);
}
