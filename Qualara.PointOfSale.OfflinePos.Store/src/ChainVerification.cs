/*
 * Immutable pair of a Checked count and an optional FirstBroken value.
 */
namespace Qualara.PointOfSale.OfflinePos.Store;

public sealed record ChainVerification(int Checked, long? FirstBroken);
