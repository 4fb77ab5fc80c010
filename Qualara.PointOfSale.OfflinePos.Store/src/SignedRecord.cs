using Qualara.PointOfSale.Kernel.Signing;

namespace Qualara.PointOfSale.OfflinePos.Store;

/// <summary>A signed transaction and its signature.</summary>
public sealed record SignedRecord(SignedTransactionData Data, string Signature);
