namespace Qualara.PointOfSale.Kernel.Totals;

/// <summary>
/// Computes the totals of a sale.
/// </summary>
public interface ISaleTotalsCalculator
{
    /// <summary>
    /// All sale data arrives in one input object, and the computed totals come back together.
    /// </summary>
    SaleTotals Calculate(SaleTotalsInput input);
}
