using Qualara.SyncTool.Ai.StockValue;

using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;

using NLog;

using System;

using System.Collections.Concurrent;
using System.Runtime.Loader;

namespace Qualara.SyncTool.Ai.StockValue;

/// <summary>Result of setting the stock financial date.</summary>
public sealed record SetStockFinancialDateResult(bool Ok, DateTime FinancialDate, string Error);
