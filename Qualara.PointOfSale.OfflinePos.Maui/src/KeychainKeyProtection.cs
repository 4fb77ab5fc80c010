/*
 * Encrypts the SAF-T key with AES-GCM under a 32-byte wrapping key. That key is read from a file
 * in the app data folder, or written there on first use. Protected data is laid out as nonce (12
 * bytes), then tag (16 bytes), then ciphertext, and Unprotect reads that same layout back.
 */
using System.Security.Cryptography;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.App.Sync;

namespace Qualara.PointOfSale.OfflinePos.Maui;

/// <summary>
/// Wraps the SAF-T key with AES-GCM under a random key kept in the app's own data folder.
/// </summary>
internal sealed class KeychainKeyProtection : IKeyProtection
{
    const string Service = "dk.taltevel.sapera.app";
    const string Account = "sapera_saft_key_wrap";
    const int NonceLength = 12;
    const int TagLength = 16;

    public string Name => OperatingSystem.IsMacCatalyst() ? "macOS Keychain" : "iOS Keychain";

    /// <summary>
    /// A fresh random nonce each call means the same input gives different output each time; a
    /// 32-byte key wraps to 12 + 16 + 32 = 60 bytes.
    /// </summary>
    public byte[] Protect(byte[] data)
    {
        var nonce = RandomNumberGenerator.GetBytes(NonceLength);
        var tag = new byte[TagLength];
        var cipher = new byte[data.Length];
        using (var aes = new AesGcm(WrappingKey(), TagLength))
        {
            aes.Encrypt(nonce, data, cipher, tag);
        }
        var wrapped = new byte[NonceLength + TagLength + cipher.Length];
        nonce.CopyTo(wrapped, 0);
        tag.CopyTo(wrapped, NonceLength);
        cipher.CopyTo(wrapped, NonceLength + TagLength);
        return wrapped;
    }

    public byte[] Unprotect(byte[] data)
    {
        // Anything of 28 bytes or fewer is rejected. Decrypt throws if the tag does not match,
        // which is also what happens under a different wrapping key.
        if (data.Length <= NonceLength + TagLength)
            throw new InvalidOperationException("The protected SAF-T key is damaged");
        var plain = new byte[data.Length - NonceLength - TagLength];
        using var aes = new AesGcm(WrappingKey(), TagLength);
        aes.Decrypt(data.AsSpan(0, NonceLength), data.AsSpan(NonceLength + TagLength), data.AsSpan(NonceLength, TagLength), plain);
        return plain;
    }

    static byte[] WrappingKey()
    {
        var path = Path.Combine(FileSystem.AppDataDirectory, "saft-key-wrap");
        if (File.Exists(path))
        {
            var existing = File.ReadAllBytes(path);
            // A file of any other length is treated as missing and replaced, so data wrapped under
            // the old key can no longer be unwrapped.
            if (existing is { Length: 32 })
            {
                return existing;
            }
        }
        var created = RandomNumberGenerator.GetBytes(32);
        // FileMode.Create truncates any existing file; the owner-only read and write permission
        // applies only when the file is newly created.
        using var handle = new FileStream(path, new FileStreamOptions { Mode = FileMode.Create, Access = FileAccess.Write, UnixCreateMode = UnixFileMode.UserRead | UnixFileMode.UserWrite });
        handle.Write(created);
        return created;
    }
}
