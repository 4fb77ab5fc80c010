using System;
using System.Collections.Generic;
using System.Threading;
using Microsoft.Data.SqlClient;

namespace Qualara.SyncTool.Actions.PowerBiSyncAction;

/// <summary>
/// Retrying open for PowerBiSyncAction's SQL Server connections — Sapera and AzureSql.
/// A wake-on-connect tier (Azure SQL serverless, or a source system that pauses itself)
/// throws a transient <see cref="SqlException"/> while it resumes; treating that as fatal
/// fails the affected sub-sync when waiting a few seconds would have succeeded.
///
/// Everything outside that transient window — wrong password, firewall denial, … —
/// surfaces immediately, unchanged.
/// </summary>
internal static class SqlResilience
{
	// Connection/transport-level errors only.
	private static readonly HashSet<int> TransientErrorNumbers =
	[
		-2,     // connection/command timeout
		20,
		64,
		233,    // connection forcibly closed
		10053,  // software caused connection abort
		10054,  // connection reset by peer
		10060,  // connection attempt timed out
		10928,  // Azure SQL resource limits reached
		10929,  // Azure SQL resource limits reached
		4060,   // cannot open database
		4221,
		40197,  // Azure SQL transient
		40501,  // Azure SQL service busy
		40613,  // Azure SQL transient
		49918, 49919, 49920 // Azure SQL resource governance
	];

	private static bool IsTransient(SqlException ex)
	{
		// One exception can carry several errors; a match on any of them counts as transient.
		foreach (SqlError error in ex.Errors)
		{
			if (TransientErrorNumbers.Contains(error.Number)) return true;
		}
		return false;
	}

	/// <summary>
	/// Opens <paramref name="conn"/>, retrying transient failures for up to five
	/// minutes total, then rethrows the last <see cref="SqlException"/> if the
	/// deadline passes. <paramref name="report"/> gets one line per retry and one
	/// once the database is online, so the outer log shows we waited rather than hung.
	/// </summary>
	public static void Open(SqlConnection conn, Action<string>? report = null, CancellationToken cancellationToken = default)
	{
		// The deadline is checked only when a failure is caught, so an Open already in progress at
		// the five-minute mark still runs to its own timeout.
		var deadline = DateTime.UtcNow.AddMinutes(5);
		var attempt = 0;

		while (true)
		{
			// Checked before every attempt, so a cancellation during the wait stops the loop
			// before it tries to connect again.
			cancellationToken.ThrowIfCancellationRequested();

			attempt++;
			try
			{
				conn.Open();
				// Reports only after a retry, so a first-try success adds no noise to the log.
				if (attempt > 1) report?.Invoke("Database is online.");
				return;
			}
			catch (SqlException ex) when (IsTransient(ex) && DateTime.UtcNow < deadline)
			{
				// Back-off grows by 5 seconds per attempt and caps at 15: 5s, 10s, then 15s from
				// the third attempt onward.
				var wait = TimeSpan.FromSeconds(Math.Min(5 * attempt, 15));
				report?.Invoke($"Database not ready yet (attempt {attempt}) — waiting {wait.TotalSeconds:N0}s for it to resume...");
				// Waits on the token's handle so the pause ends early on cancellation.
				cancellationToken.WaitHandle.WaitOne(wait);
			}
		}
	}
}
