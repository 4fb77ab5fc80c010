using System.Collections.Generic;

namespace Qualara.SyncTool.Common.Analysis;

/// <summary>
/// Describes one price band: its bounds <paramref name="From"/> and <paramref name="Below"/>,
/// the <paramref name="Modulus"/> and the allowed price <paramref name="Endings"/>.
/// </summary>
public sealed record PriceBand(decimal From, decimal Below, decimal Modulus, IReadOnlyList<decimal> Endings);
