/*
 * Immutable named PDF with optional logical and physical printer targets; Copies is one unless an
 * initializer sets it.
 */
namespace Qualara.PointOfSale.OfflinePos.App.Online;

public sealed record ReportDocument(string Name, byte[] Pdf)
{
	public string? LogicalPrinter { get; init; }

	public string? PhysicalPrinter { get; init; }

	public int Copies { get; init; }
		= 1;
}
