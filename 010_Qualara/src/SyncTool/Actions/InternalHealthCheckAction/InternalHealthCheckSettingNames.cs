/*
 * Setting names for an internal health check action, built with nameof and visible only inside
 * this assembly. They cover two connection strings, a certificate trust flag, a drop-and-recreate
 * flag, which checks to skip and which platforms to cover, and numeric limits for individual
 * checks.
 */
#nullable enable
using System.Collections.Concurrent;
using Microsoft.Data.SqlClient;
using NLog;
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Sync.BaseClasses;

namespace Qualara.SyncTool.Actions.InternalHealthCheckAction
{
    internal static class InternalHealthCheckSettingNames
    {
        public const string SaperaConnectionString = nameof(SaperaConnectionString);
        public const string AzureSqlConnectionString = nameof(AzureSqlConnectionString);
        public const string TrustServerCertificate = nameof(TrustServerCertificate);
        public const string DropAndRecreate = nameof(DropAndRecreate);
        public const string SkipCheckFor = nameof(SkipCheckFor);
        public const string Platforms = nameof(Platforms);
        public const string NegativeStockCountThreshold = nameof(NegativeStockCountThreshold);
        public const string NegativeStockValueThreshold = nameof(NegativeStockValueThreshold);
        /// <summary>
        /// FifoValueDiffPct and FifoValueDiffAbs are two settings, a percentage and an absolute
        /// amount per their suffixes, rather than one.
        /// </summary>
        public const string FifoValueDiffPct = nameof(FifoValueDiffPct);
        public const string FifoValueDiffAbs = nameof(FifoValueDiffAbs);
        public const string ActivityDays = nameof(ActivityDays);
        public const string NumberSeriesFreePct = nameof(NumberSeriesFreePct);
        public const string StockVsAccountingDiffPct = nameof(StockVsAccountingDiffPct);
        /// <summary>
        /// TimeTrackerNotCompletedMonths and TimeTrackerNotCompletedOkCount are two separate
        /// settings, a span in months and a count.
        /// </summary>
        public const string TimeTrackerNotCompletedMonths = nameof(TimeTrackerNotCompletedMonths);
        public const string TimeTrackerNotCompletedOkCount = nameof(TimeTrackerNotCompletedOkCount);
        public const string StockAccountsOverride = nameof(StockAccountsOverride);
    }
}
