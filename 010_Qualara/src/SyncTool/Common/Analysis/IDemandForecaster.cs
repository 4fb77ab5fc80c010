using System;
using System.Collections.Generic;

namespace Qualara.SyncTool.Common.Analysis
{
  /// <summary>A model that forecasts the demand of stock items.</summary>
  public interface IDemandForecaster
  {
    string Name { get; }

    /// <summary>
    /// Fit must come before Forecast so the model has learnt from the items.
    /// </summary>
    void Fit(IReadOnlyList<MinMaxItem> items, DateTime origin);

    /// <summary>
    /// Returns one forecast value per period, so the array length is the horizon.
    /// </summary>
    decimal[] Forecast(MinMaxItem item, DateTime origin, int horizon);
  }
}
