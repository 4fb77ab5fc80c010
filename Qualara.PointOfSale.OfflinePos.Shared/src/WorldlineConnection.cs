/*
 * Immutable settings holding an address, two keys and an API-version flag.
 */
namespace Qualara.PointOfSale.OfflinePos.Shared.Payments;
public sealed record WorldlineConnection(
    string Address,
    string IntegrationKey,
    string SecretKey,
    bool IsApiVersion2);
