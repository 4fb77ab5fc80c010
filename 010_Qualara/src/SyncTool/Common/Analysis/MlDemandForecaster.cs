using System.Globalization;
using Microsoft.ML;
using Microsoft.ML.Data;
using Microsoft.ML.Trainers.LightGbm;

namespace Qualara.SyncTool.Common.Analysis;

/// <summary>
/// Forecast of sold units per month with ML.NET and LightGBM. Instead of a
/// separate model per month, all horizon steps are stacked into one training
/// table with the horizon itself as a feature. That way every training origin
/// and horizon contributes rows to one shared model.
///
/// The objective is log(1 + sold) so the regression is in geometric-mean space.
/// Predictions are converted back with expm1.
/// </summary>
public sealed class MlDemandForecaster : IDemandForecaster
{
    private readonly MLContext _ml;
    private readonly int _trainingOrigins;
    private readonly int _horizon;
    private readonly bool _calibrate;

    private ITransformer? _model;
    private PredictionEngine<DemandRow, DemandPrediction>? _engine;
    private Dictionary<int, double[]> _categoryIndex;
    private readonly Dictionary<int, double> _calibration;

    /// <param name="trainingOrigins">How many walk-forward cutoffs to train on.</param>
    /// <param name="horizon">Maximum forecast horizon in months.</param>
    /// <param name="seed">Seed for the ML context, so runs are repeatable.</param>
    public MlDemandForecaster(int trainingOrigins = 24, int horizon = 6, int seed = 1,
        bool calibrate = true)
    {
        _ml = new MLContext(seed);
        _trainingOrigins = trainingOrigins;
        _horizon = horizon;
        _calibrate = calibrate;
        _categoryIndex = new Dictionary<int, double[]>();
        _calibration = new Dictionary<int, double>();
    }

    public string Name => _calibrate ? "ML (LightGBM, kalibreret)" : "ML (LightGBM)";

    public void Fit(IReadOnlyList<MinMaxItem> items, DateTime origin)
    {
        // Clearing here means factors from an earlier Fit never carry over into a later one.
        _calibration.Clear();

        if (_calibrate)
        {
            // Calibrate as walk-forward: train on data strictly before the
            // calibration origin (so no feature or label crosses into the period
            // it is scored on), forecast that period, and compare per group. For a
            // forecast starting at `origin`, the last calibration origin must be
            // `origin` - horizon: that origin's forecast already covers origin,
            // origin+1, ....
            var calibrationOrigin = origin.AddMonths(-_horizon);
            // This model and its category index serve only to measure the calibration factors. The
            // final model is trained separately below.
            var (calModel, calCategoryIndex) = Train(items, calibrationOrigin);
            var calEngine = _ml.Model.CreatePredictionEngine<DemandRow, DemandPrediction>(calModel);

            var grouped = new Dictionary<int, (double Actual, double Predicted)>();
            foreach (var item in items.Where(it => IsActive(it, calibrationOrigin)))
            {
                int group = Group(DemandHistory.Before(item, calibrationOrigin).Count(it => it.Sold > 0));
                for (int h = 1; h <= _horizon; h++)
                {
                    // Here h − 1 is used so that h = 1 is the calibration origin's own month.
                    var month = calibrationOrigin.AddMonths(h - 1);
                    var actual = DemandHistory.At(item, month);
                    if (actual is null || DemandHistory.Corrected(actual, 7, 2m) is not { } value) continue;

                    // Clamping the score to [0, 12] before exp caps a single month at e^12 − 1,
                    // about 162,754 units, and turns a negative log score into 0 rather than a
                    // negative quantity.
                    var predicted = Math.Max(0, Math.Exp(Math.Clamp(
                        calEngine.Predict(Features(item, calibrationOrigin, h, calCategoryIndex)).Score, 0, 12)) - 1);
                    var sum = grouped.GetValueOrDefault(group);
                    grouped[group] = (sum.Actual + (double)value, sum.Predicted + predicted);
                }
            }

            foreach (var (group, sum) in grouped)
                _calibration[group] = sum.Predicted <= 0 ? 1.0 : Math.Clamp(sum.Actual / sum.Predicted, 0.5, 2.0);
        }

        // The final model trains right up to the forecast origin.
        (_model, _categoryIndex) = Train(items, origin);
        _engine = _ml.Model.CreatePredictionEngine<DemandRow, DemandPrediction>(_model);
    }

    private (ITransformer Model, Dictionary<int, double[]> CategoryIndex) Train(
        IReadOnlyList<MinMaxItem> items, DateTime cutoff)
    {
        var rows = new List<DemandRow>();
        // With the defaults this walks 24 + 6 − 1 = 29 origins, oldest first. The extra horizon −
        // 1 origins near the cutoff only contribute the horizons that still end before it; for i =
        // 1 only h = 1, the month just before the cutoff, survives.
        for (int i = _trainingOrigins + _horizon - 1; i >= 1; i--)
        {
            var origin = cutoff.AddMonths(-i);
            // Each origin gets its own seasonal index built only from months before it, so
            // training features see no more than a forecast made at that origin would.
            var categoryIndex = CategoryIndex(items, origin);
            foreach (var item in items)
            {
                // Items with no sale before this origin add no rows, and the same rule selects the
                // items that are calibrated.
                if (!IsActive(item, origin)) continue;

                for (int h = 1; h <= _horizon; h++)
                {
                    // Horizon 1 targets the origin month itself, so horizon h targets origin + h −
                    // 1.
                    var month = origin.AddMonths(h - 1);
                    // Stop before the cutoff so no row reaches into the period the
                    // model is calibrated or tested on. For the final model that
                    // cutoff is the forecast origin.
                    if (month >= cutoff) continue;

                    var sales = DemandHistory.At(item, month);
                    if (sales is null || DemandHistory.Corrected(sales, 7, 2m) is not { } value) continue;

                    var row = Features(item, origin, h, categoryIndex);
                    // The label is log(1 + sold), so 0 sold gives 0, and Forecast reverses it with
                    // exp − 1.
                    row.Label = (float)Math.Log(1 + (double)value);
                    rows.Add(row);
                }
            }
        }

        var pipeline = _ml.Transforms.Categorical.OneHotEncoding("OuEnc", "Ou")
            .Append(_ml.Transforms.Categorical.OneHotEncoding("CategoryEnc", "Category"))
            .Append(_ml.Transforms.Concatenate("Features",
                "OuEnc", "CategoryEnc", "Horizon", "MonthOfYear",
                "Lag1", "Lag2", "Lag3", "Mean3", "Mean6", "Mean12",
                "SameMonthLastYear", "AroundSameMonthLastYear", "SoldMonths12",
                "DaysOutLast", "MonthsSinceFirst", "LogCost",
                // The category's seasonal index for the target month and for the
                // month just before the origin.
                "CategoryIndexTarget", "CategoryIndexNow"))
            .Append(_ml.Regression.Trainers.LightGbm(
                labelColumnName: "Label", featureColumnName: "Features",
                numberOfLeaves: 31, minimumExampleCountPerLeaf: 50, learningRate: 0.05,
                numberOfIterations: 400));

        var model = pipeline.Fit(_ml.Data.LoadFromEnumerable(rows));
        // Predictions use the index as of the cutoff, matching how the per-origin indexes were
        // built during training.
        return (model, CategoryIndex(items, cutoff));
    }

    public decimal[] Forecast(MinMaxItem item, DateTime origin, int months)
    {
        if (_engine is null)
            throw new InvalidOperationException("Fit first.");

        // Groups that had no calibration data, or every group when calibration is off, fall back
        // to the factor 1.0.
        var factor = _calibration.GetValueOrDefault(Group(DemandHistory.Before(item, origin).Count(it => it.Sold > 0)), 1.0);
        return Enumerable.Range(1, months)
            .Select(h =>
            {
                var raw = _engine.Predict(Features(item, origin, h, _categoryIndex)).Score;
                return (decimal)(factor * Math.Max(0, Math.Exp(Math.Clamp(raw, 0, 12)) - 1));
            })
            .ToArray();
    }

    // Buckets items by how many of the trailing months had sales.
    static int Group(float soldMonths) => soldMonths >= 6 ? 0 : soldMonths >= 3 ? 1 : 2;

    static bool IsActive(MinMaxItem item, DateTime origin)
        => DemandHistory.Before(item, origin).Any(it => it.Sold > 0);

    /// <summary>
    /// How strongly each calendar month is issued for this category, per trailing
    /// twelve months, normalised to average 1 across the year. The last movement of
    /// a sold-out item predates the season it is entering, so the share described by
    /// its own months is wrong; the assortment is not.
    /// </summary>
    static Dictionary<int, double[]> CategoryIndex(IReadOnlyList<MinMaxItem> items, DateTime origin)
    {
        var index = new Dictionary<int, double[]>();
        foreach (var category in items.GroupBy(it => it.CategoryId ?? 0))
        {
            var total = new double[12];
            foreach (var item in category)
                foreach (var month in DemandHistory.Before(item, origin))
                    total[month.Month - 1] += (double)month.Sold;

            var sum = total.Sum();
            // A category with no sales before the origin gets a flat index of 1 for every month.
            index[category.Key] = sum <= 0
                ? Enumerable.Repeat(1.0, 12).ToArray()
                : total.Select(it => it * 12 / sum).ToArray();
        }

        return index;
    }

    static DemandRow Features(
        MinMaxItem item, DateTime origin, int h,
        IReadOnlyDictionary<int, double[]> categoryIndex)
    {
        float LogHistory(DateTime month)
        {
            // Any month at or after the origin reads as 0, so no feature looks past the origin
            // even when sameMonth ± 1 or a lag would.
            if (month >= origin) return 0;
            if (DemandHistory.At(item, month) is not { } sales) return 0;
            return DemandHistory.Corrected(sales, 7, 2m) is not { } value
                ? 0
                : (float)value;
        }

        float Mean(int months)
            => Enumerable.Range(1, months).Average(it => LogHistory(origin.AddMonths(-it)));

        var target = origin.AddMonths(h - 1);
        var history = DemandHistory.Before(item, origin);
        var last = history.LastOrDefault();
        var sameMonth = target.AddMonths(-12);
        // A category missing from the index gets a flat seasonal profile rather than an exception.
        var seasonal = categoryIndex.TryGetValue(item.CategoryId ?? 0, out var index)
            ? index
            : Enumerable.Repeat(1.0, 12).ToArray();

        return new DemandRow
        {
            Ou = item.OuId.ToString(CultureInfo.InvariantCulture),
            Category = item.CategoryId?.ToString(CultureInfo.InvariantCulture) ?? "",
            Horizon = h,
            MonthOfYear = target.Month,
            Lag1 = LogHistory(origin.AddMonths(-1)),
            Lag2 = LogHistory(origin.AddMonths(-2)),
            Lag3 = LogHistory(origin.AddMonths(-3)),
            Mean3 = Mean(3),
            Mean6 = Mean(6),
            Mean12 = Mean(12),
            SameMonthLastYear = LogHistory(sameMonth),
            AroundSameMonthLastYear =
                (LogHistory(sameMonth.AddMonths(-1)) + LogHistory(sameMonth) + LogHistory(sameMonth.AddMonths(+1))) / 3,
            SoldMonths12 = history.Count(it => it.Sold > 0),
            DaysOutLast = last?.DaysOut ?? 0,
            MonthsSinceFirst = item.FirstMovement is { } first
                ? (float)Math.Min(120, (origin - first).TotalDays / 30.4)
                : 120,
            LogCost = (float)Math.Log(1 + (double)Math.Max(0, item.CostPrice)),
            CategoryIndexTarget = (float)seasonal[target.Month - 1],
            CategoryIndexNow = (float)seasonal[origin.AddMonths(-1).Month - 1],
        };
    }

    /// <summary>
    /// Property names must match the column names in the pipeline's Concatenate and OneHotEncoding
    /// calls. Label is left at 0 when predicting.
    /// </summary>
    private sealed class DemandRow
    {
        public float Horizon { get; set; }
        public float MonthOfYear { get; set; }
        public float Lag1 { get; set; }
        public float Lag2 { get; set; }
        public float Lag3 { get; set; }
        public float Mean3 { get; set; }
        public float Mean6 { get; set; }
        public float Mean12 { get; set; }
        public float SameMonthLastYear { get; set; }
        public float AroundSameMonthLastYear { get; set; }
        public float SoldMonths12 { get; set; }
        public float DaysOutLast { get; set; }
        public float MonthsSinceFirst { get; set; }
        public float LogCost { get; set; }
        public float CategoryIndexTarget { get; set; }
        public float CategoryIndexNow { get; set; }
        public float Label { get; set; }
        public string Ou { get; set; } = "";
        public string Category { get; set; } = "";
    }

    private sealed class DemandPrediction
    {
        public float Score { get; set; }
    }
}
