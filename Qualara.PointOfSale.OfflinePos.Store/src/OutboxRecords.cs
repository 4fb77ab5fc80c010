using Qualara.PointOfSale.Kernel.Signing;

namespace Qualara.PointOfSale.OfflinePos.Store;

/// <summary>
/// What the outbox needs to sign a document into the chain: the number series, the signer, and how to describe the
/// transaction once its number and the previous signature are known.
/// </summary>
public sealed record TransactionToSign(
	ITransactionSigner Signer, string IdentifierSeries, Func<long, string?, SignedTransactionData> Describe);

/// <summary>A completed sale of this device, and whether the backend has accepted it.</summary>
public sealed record LocalSale(string Id, DateTimeOffset CompletedAt, string Payload, bool IsSent);

/// <summary>A document of the outbox the backend has not accepted yet.</summary>
public sealed record UnsentDocument(string Id, string Payload);

/// <summary>A customer created on this device, with the id the backend gave it once linked.</summary>
public sealed record LocalCustomer(CustomerInfo Customer, int? SaperaId);
