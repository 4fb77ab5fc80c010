using System;
using System.Collections.Generic;
using System.Threading;
using Qualara.Core.Contract.Logging;

namespace Qualara.SyncTool.Actions.PowerBiSyncAction;

/// <summary>
/// Per-run context passed to every entity sync. Carries the connection
/// strings for the source (Sapera) and target (Azure SQL) databases.
/// </summary>
internal class PowerBiSyncContext
{
	/// <summary>
	/// Both connection strings are assigned by the caller; the null-forgiving default means an
	/// unset value surfaces only when a connection is opened.
	/// </summary>
	public string AzureSqlConnectionString { get; set; } = null!;
	public string SaperaConnectionString { get; set; } = null!;

	// ── Entity context ──────────────────────────────────────────────────────
	public string? SaperaPlatform { get; set; }
	public string? SaperaBranch { get; set; }
	public string? SaperaTenantId { get; set; }

	/// <summary>
	/// Defaults to an empty list, never null, so callers can enumerate it without a check.
	/// </summary>
	public IReadOnlyList<int> AccessibleOuIds { get; set; } = [];
	/// <summary>
	/// Rows per batch; defaults to 1000 when the caller sets nothing.
	/// </summary>
	public int BatchSize { get; set; } = 1000;

	/// <summary>
	/// Whether <see cref="FiscalYearStartMonth"/> has been resolved yet.
	/// </summary>
	public bool FiscalYearStartMonthResolved { get; set; }

	/// <summary>
	/// First month of the fiscal year, 1–12. Defaults to 1 (calendar year).
	/// </summary>
	public int FiscalYearStartMonth { get; set; } = 1;

	/// <summary>
	/// Forward cutoff override for date-bounded entities. Null by default.
	/// </summary>
	public DateTimeOffset? CutoffDate { get; set; }

	/// <summary>
	/// Days to extend each incremental sync's read window backward from the
	/// last-sync cursor. Null by default.
	/// </summary>
	public int? ReconciliationWindowDays { get; set; }

	public decimal? CreditLimit { get; set; }

	public string MarketPriceConnectionString { get; set; } = "";
	public int MarketPriceMinContributors { get; set; } = 5;
	public int MarketPriceHighReliabilityContributors { get; set; } = 15;
	/// <summary>
	/// A Windows time zone id; lookups with it fail on a system that knows only IANA ids.
	/// </summary>
	public string ServerTimeZoneId { get; set; } = "Romance Standard Time";

	/// <summary>
	/// Cooperative cancellation for the run.
	/// </summary>
	public CancellationToken CancellationToken { get; set; } = CancellationToken.None;
	/// <summary>
	/// Assigned by the caller; the null-forgiving default means logging before assignment throws.
	/// </summary>
	public ILog Logger { get; set; } = null!;

	/// <summary>
	/// Optional callback that receives progress messages.
	/// </summary>
	public Action<string>? ReportProgress { get; set; }
}
