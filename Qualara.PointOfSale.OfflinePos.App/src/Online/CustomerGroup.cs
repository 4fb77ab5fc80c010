/*
 * A plain record that pairs a customer group's id with its display name.
 */
namespace Qualara.PointOfSale.OfflinePos.App.Online;

public sealed record CustomerGroup(int Id, string Name);
