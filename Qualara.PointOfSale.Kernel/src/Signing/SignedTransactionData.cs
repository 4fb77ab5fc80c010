/*
 * Init-only record holding the data of one transaction for signing; every property must be set
 * when it is created.
 */
using System;

namespace Qualara.PointOfSale.Kernel.Signing;

public sealed record SignedTransactionData
{
    /// <summary>
    /// The required modifier only forces an assignment, so null can still be assigned explicitly.
    /// </summary>
    public required string PreviousSignature { get; init; }
    public required long Identifier { get; init; }
    public required string TransactionType { get; init; }
    public required DateTime TransactionDateForSignature { get; init; }
    public required int UserId { get; init; }
    public required decimal Amount { get; init; }
    public required decimal AmountWithoutVat { get; init; }
    public required int CashRegisterId { get; init; }
    public required string CompanyIdentifier { get; init; }
}
