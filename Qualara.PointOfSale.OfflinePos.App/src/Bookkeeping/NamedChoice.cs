/*
 * Minimal pair of an integer id and a name.
 */
namespace Qualara.PointOfSale.OfflinePos.App.Bookkeeping;

public sealed record NamedChoice(int Id, string Name);
