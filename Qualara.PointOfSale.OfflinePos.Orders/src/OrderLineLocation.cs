/*
 * Immutable value record pairing a location's id and name with its available amount and
 * organizational unit.
 */
namespace Qualara.PointOfSale.OfflinePos.Orders;

public sealed record OrderLineLocation(int Id, string Name, decimal Available, int OrganizationalUnitId);
