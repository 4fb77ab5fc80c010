using Qualara.SyncTool.Ai.StockValue;

using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;

using NLog;


using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Runtime.Loader;

namespace Qualara.SyncTool.Ai.StockValue;

/// <summary>Booked stock value and the affected stock accounts.</summary>
public sealed record BookedStockValueResult(
    decimal BookedStockValue,
    IReadOnlyList<string> StockAccountNumbers,
    string Error);
