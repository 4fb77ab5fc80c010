/*
 * Checks that an RSA-signed transaction verifies only while its data and key are unchanged. Also
 * checks the exact text that gets signed, and how a sale's transaction type follows from its sold
 * and returned items.
 */
using System.Security.Cryptography;
using Qualara.PointOfSale.Kernel.Signing;

namespace Qualara.PointOfSale.Kernel.Tests;

public class SigningTests
{
    private static readonly SignedTransactionData Sale = new()
    {
        PreviousSignature = "0", Identifier = 9, TransactionType = SignedTransactionTypes.CashSale,
        TransactionDateForSignature = new DateTime(2026, 1, 2, 3, 4, 5), UserId = 4, Amount = 125m, AmountWithoutVat = 100m,
        CashRegisterId = 2, CompanyIdentifier = "12345678",
    };

    [Fact]
    public void Signed_transaction_verifies_and_any_change_breaks_it()
    {
        using var key = RSA.Create(2048);
        var signer = new RsaTransactionSigner(key, "PEM");

        var signature = signer.Sign(Sale);

        Assert.True(signer.Verify(Sale, signature));
        // Changing the amount or the previous signature makes the same signature fail, and so does
        // verifying it with a fresh RSA key.
        Assert.False(signer.Verify(Sale with { Amount = 126m }, signature));
        Assert.False(signer.Verify(Sale with { PreviousSignature = "other" }, signature));
        using var otherKey = RSA.Create(2048);
        Assert.False(new RsaTransactionSigner(otherKey, "PEM").Verify(Sale, signature));
    }

    [Fact]
    public void Signed_text_has_fixed_field_order_and_invariant_formats()
    {
        // Fields are joined by semicolons in a fixed order: the identifier 9 appears twice, an
        // empty field follows the date and another follows the time, and amounts are written with
        // two decimals and a point, as 125.00.
        Assert.Equal("0;9;9;CASH_SALE;2026-01-02;;03:04:05;;4;125.00;100.00;2;12345678", RsaTransactionSigner.DataToSign(Sale));
    }

    [Theory]
    [InlineData(true, false, SignedTransactionTypes.CashSale)]
    [InlineData(false, true, SignedTransactionTypes.ReturnProducts)]
    [InlineData(true, true, SignedTransactionTypes.CashSaleAndReturn)]
    public void Transaction_type_follows_items_and_returns(bool hasItems, bool hasReturnItems, string expected) =>
        Assert.Equal(expected, SignedTransactionTypes.ForSale(hasItems, hasReturnItems));
}
