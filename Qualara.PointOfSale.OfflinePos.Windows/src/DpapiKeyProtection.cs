using System.Security.Cryptography;
using System.Text;
using Qualara.PointOfSale.OfflinePos.App.Sync;

namespace Qualara.PointOfSale.OfflinePos.Windows;

/// <summary>
/// Protects keys with Windows DPAPI for the current user, under a fixed entropy.
/// </summary>
internal sealed class DpapiKeyProtection : IKeyProtection
{
    public string Name => "Windows DPAPI";

    /// <summary>
    /// Protect and Unprotect must use the same entropy; changing this string makes every stored key
    /// unreadable.
    /// </summary>
    private static readonly byte[] Entropy = Encoding.UTF8.GetBytes("Sapera App SAF-T signing key");

    /// <summary>
    /// CurrentUser scope: data protected here can only be unprotected under the same Windows
    /// account.
    /// </summary>
    public byte[] Protect(byte[] data) => ProtectedData.Protect(data, Entropy, DataProtectionScope.CurrentUser);

    public byte[] Unprotect(byte[] data) => ProtectedData.Unprotect(data, Entropy, DataProtectionScope.CurrentUser);
}
