/*
 * Immutable record that gives a name to a read-only list of MenuReport entries.
 */
namespace Qualara.PointOfSale.OfflinePos.App.Online;

public sealed record ReportGroup(
	string Name,
	IReadOnlyList<MenuReport> Reports
);
