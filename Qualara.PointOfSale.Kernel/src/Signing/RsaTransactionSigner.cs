/*
 * Signs and verifies sale transactions with an RSA key, SHA-512 and PSS padding, and carries
 * signatures as Base64. Sign and Verify both work from the same text built by DataToSign. The
 * SHA-512 digest of that text is passed to SignData and VerifyData, which hash it again. Any
 * change to the fields, their order or their formats stops existing signatures from verifying.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;

namespace Qualara.PointOfSale.Kernel.Signing;

public sealed class RsaTransactionSigner : ITransactionSigner
{
    private readonly RSA key;

    public RsaTransactionSigner(RSA key, string certificatePem)
    {
        this.key = key;
        CertificatePem = certificatePem;
    }

    public string CertificatePem { get; }

    public string Sign(SignedTransactionData transaction) =>
        Convert.ToBase64String(key.SignData(Hash(transaction), HashAlgorithmName.SHA512, RSASignaturePadding.Pss));

    public bool Verify(SignedTransactionData transaction, string signature) =>
        key.VerifyData(Hash(transaction), Convert.FromBase64String(signature), HashAlgorithmName.SHA512, RSASignaturePadding.Pss);

    public static string DataToSign(SignedTransactionData transaction)
    {
        var identifier = transaction.Identifier.ToString(CultureInfo.InvariantCulture);
        // The fields go in this fixed order: the previous signature, or "0" for the first in the
        // chain, then the identifier twice and the type. Next come the date and the time, whose
        // formats end in their own semicolon, so each is followed by a doubled separator. The
        // user, the two amounts with two decimals in invariant culture, the register and the
        // company follow.
        var parts = new List<string>
        {
            transaction.PreviousSignature ?? "0",
            identifier,
            identifier,
            transaction.TransactionType,
            transaction.TransactionDateForSignature.ToString("yyyy-MM-dd;", CultureInfo.InvariantCulture),
            transaction.TransactionDateForSignature.ToString("HH:mm:ss;", CultureInfo.InvariantCulture),
            transaction.UserId.ToString(CultureInfo.InvariantCulture),
            transaction.Amount.ToString("0.00", CultureInfo.InvariantCulture),
            transaction.AmountWithoutVat.ToString("0.00", CultureInfo.InvariantCulture),
            transaction.CashRegisterId.ToString(CultureInfo.InvariantCulture),
            transaction.CompanyIdentifier
        };
        return string.Join(';', parts);
    }

    private static byte[] Hash(SignedTransactionData transaction) =>
        SHA512.HashData(Encoding.UTF8.GetBytes(DataToSign(transaction)));
}
