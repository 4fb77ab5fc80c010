namespace Qualara.PointOfSale.Kernel.Signing;

/// <summary>
/// The contract a fiscal/legal signing component must offer.
/// </summary>
public interface ITransactionSigner
{
    /// <summary>The client/device certificate for the configured environment (PEM).</summary>
    string CertificatePem { get; }

    /// <summary>Sign the given transaction data.</summary>
    string Sign(SignedTransactionData transaction);

    /// <summary>Verify a signature over <paramref name="transaction"/>.</summary>
    bool Verify(SignedTransactionData transaction, string signature);
}
