namespace Qualara.PointOfSale.OfflinePos.App.Sync;

using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Qualara.PointOfSale.Kernel.Signing;

/// <summary>
/// Signaturnøglen på denne enhed med sit selvudstedte certifikat.
///
/// Privatnøglen gemmes beskyttet, når der er en <see cref="IKeyProtection"/>; ellers som PEM-fil i
/// appens mappe. En ældre ubeskyttet nøgle flyttes over i den beskyttede fil, når beskyttelse er til rådighed.
/// </summary>
public sealed class DeviceSigningKey : System.IDisposable
{
    /// <summary>
    /// Held here only so Dispose can release it; the signer built from it uses the same instance,
    /// so the signer stops working once this object is disposed.
    /// </summary>
    private readonly RSA _key;

    private DeviceSigningKey(RSA key, string certificatePem, string protection)
    {
        this._key = key;
        this.Signer = new RsaTransactionSigner(key, certificatePem);
        this.Protection = protection;
        // The certificate is parsed only to compute the thumbprint and is disposed at once; the
        // signer keeps the PEM text.
        using var certificate = X509Certificate2.CreateFromPem(certificatePem);
        this.CertificateThumbprint = certificate.GetCertHashString(HashAlgorithmName.SHA256);
    }

    public ITransactionSigner Signer { get; }

    /// <summary>Certifikatets SHA-256-fingeraftryk – unikt pr. enhed.</summary>
    public string CertificateThumbprint { get; }

    /// <summary>
    /// Hvordan privatnøglen er beskyttet: navnet på beskyttelsen, eller "fil" når den ligger ubeskyttet.
    /// </summary>
    public string Protection { get; }

    /// <summary>
    /// Finder den eksisterende nøgle eller opretter en ny.
    ///
    /// Med beskyttelse læses nøglen fra den beskyttede fil; en gammel signing_key.pem i klar tekst
    /// flyttes over i den beskyttede fil og fjernes. Uden beskyttelse bliver den liggende.
    /// </summary>
    /// <param name="folder">Appens mappe.</param>
    /// <param name="deviceName">Kassens navn – kun til certifikatets emne.</param>
    /// <param name="time">Tidskilde til certifikatets gyldighedsperiode.</param>
    public static DeviceSigningKey LoadOrCreate(string folder, string deviceName, System.TimeProvider time, IKeyProtection? protection = null)
    {
        var legacyKeyFile = Path.Combine(folder, "signing_key.pem");
        var protectedFile = Path.Combine(folder, "signing_key.protected");
        var certificateFile = Path.Combine(folder, "signing_certificate.pem");
        var mode = protection?.Name ?? "fil";
        // A fresh 2048-bit key is created up front; when a stored key exists its contents are
        // overwritten by the import, otherwise this key becomes the new device key.
        var key = RSA.Create(2048);
        try
        {
            // Without a certificate file any key found on disk is ignored and a new key and
            // certificate replace both.
            if (File.Exists(certificateFile))
            {
                // The protected file wins over signing_key.pem when both exist and protection is
                // available.
                if (protection != null && File.Exists(protectedFile))
                {
                    key.ImportPkcs8PrivateKey(protection.Unprotect(File.ReadAllBytes(protectedFile)), out _);
                    return new DeviceSigningKey(key, File.ReadAllText(certificateFile), mode);
                }

                if (File.Exists(legacyKeyFile))
                {
                    key.ImportFromPem(File.ReadAllText(legacyKeyFile));
                    if (protection != null)
                    {
                        // The migration writes the protected file and reads it back through a
                        // separate RSA instance before deleting the plain PEM, so a
                        // protect/unprotect round trip that throws leaves the legacy file in
                        // place.
                        File.WriteAllBytes(protectedFile, protection.Protect(key.ExportPkcs8PrivateKey()));
                        using var stored = RSA.Create();
                        stored.ImportPkcs8PrivateKey(protection.Unprotect(File.ReadAllBytes(protectedFile)), out _);
                        File.Delete(legacyKeyFile);
                    }

                    return new DeviceSigningKey(key, File.ReadAllText(certificateFile), mode);
                }
            }

            // The subject includes the device name only; the key itself makes the certificate
            // unique per device.
            var certificate = new CertificateRequest(
                "CN=Misavia Go " + deviceName,
                key,
                HashAlgorithmName.SHA512,
                RSASignaturePadding.Pss);
            // Backdating validity by one day keeps the certificate valid if the register clock is
            // slightly behind; it expires ten years after creation.
            using var issued = certificate.CreateSelfSigned(time.GetLocalNow().AddDays(-1), time.GetLocalNow().AddYears(10));
            var certificatePem = issued.ExportCertificatePem();

            if (protection != null)
            {
                File.WriteAllBytes(protectedFile, protection.Protect(key.ExportPkcs8PrivateKey()));
            }
            else
            {
                File.WriteAllText(legacyKeyFile, key.ExportPkcs8PrivateKeyPem());
            }

            // The certificate is written last, so a failure while storing the key leaves no
            // certificate file and the next start creates a new pair.
            File.WriteAllText(certificateFile, certificatePem);
            return new DeviceSigningKey(key, certificatePem, mode);
        }
        catch
        {
            // The key is disposed only on failure; on success ownership passes to the returned
            // DeviceSigningKey.
            key.Dispose();
            throw;
        }
    }

    public void Dispose() => this._key.Dispose();
}
