using Qualara.PointOfSale.OfflinePos.Shared.Components;

namespace Qualara.PointOfSale.OfflinePos.App.Updates;

/// <summary>What updating takes from the platform: the version it is running, and downloading and applying another one. On a
/// device that does not update itself <see cref="NoAppUpdater"/> takes its place.</summary>
public interface IAppUpdater
{
	/// <summary>The version the application is running now, null when the device does not update itself.</summary>
	string? CurrentVersion { get; }
	/// <summary>Downloads the newest version, and says which one when it is newer than what the application is running.</summary>
	Task<string?> DownloadNewerAsync(CancellationToken cancellationToken);
	/// <summary>Applies the downloaded version.</summary>
	Task ApplyAsync();
	/// <summary>
	/// Defaults to null. A non-null value stops TickAsync from ever applying an update
	/// automatically.
	/// </summary>
	string? Store => null;
}

/// <summary>Checks for a newer version of the application at intervals and applies it once the device is idle.</summary>
public sealed class AppUpdates(IAppUpdater updater, TimeProvider time, UiErrors errors)
{
	/// <summary>
	/// The first check is two minutes after start, then every thirty minutes. The loop wakes every
	/// thirty seconds to see whether either is due.
	/// </summary>
	public static readonly TimeSpan FirstCheck = TimeSpan.FromMinutes(2), CheckInterval = TimeSpan.FromMinutes(30), IdleInterval = TimeSpan.FromSeconds(30);

	/// <summary>null when the device does not update itself.</summary>
	public string? CurrentVersion => updater.CurrentVersion;
	public string? Store => updater.Store;
	/// <summary>The version the device has downloaded, null when there is nothing to apply.</summary>
	public string? Ready { get; private set; }
	/// <summary>Raised when a downloaded version is ready to apply.</summary>
	public event Action? Changed;
	/// <summary>An update is applied automatically only while nothing is in progress. null when the host has no way of knowing,
	/// and then it is never applied automatically.</summary>
	public Func<bool>? IsIdle { get; set; }

	public async Task RunAsync(CancellationToken cancellationToken)
	{
		// A device that does not update itself returns here, so the loop never runs.
		if (updater.CurrentVersion == null) return;
		_nextCheck = time.GetUtcNow() + FirstCheck;
		while (!cancellationToken.IsCancellationRequested)
		{
			try
			{
				await TickAsync(cancellationToken);
			}
			catch (OperationCanceledException) when (cancellationToken.IsCancellationRequested) { break; }
			catch (Exception ex) when (ex is not OutOfMemoryException)
			{
				errors.Log(ex);
			}
			// ContinueWith swallows the cancellation of the delay, so the loop leaves through its
			// while condition and does not throw.
			await Task.Delay(IdleInterval, time, cancellationToken).ContinueWith(_ => { }, TaskScheduler.Default);
		}
	}

	/// <summary>One iteration of the loop: checking once the check is due and applying once that is due with nothing in
	/// progress. public so a test does not have to wait out the interval.</summary>
	public async Task TickAsync(CancellationToken cancellationToken)
	{
		// Nothing is checked while a downloaded version waits to be applied.
		if (Ready == null && time.GetUtcNow() >= _nextCheck) await CheckNowAsync(cancellationToken);
		// A null IsIdle counts as busy. _nextAutomatic starts at its default, so the first apply
		// can happen on the first idle tick.
		if (Ready != null && Store == null && time.GetUtcNow() >= _nextAutomatic && (IsIdle?.Invoke() ?? false)) await ApplyAsync();
	}

	/// <summary>Checks for and downloads a newer version now, and returns the version that is ready to apply, if any.</summary>
	public async Task<string?> CheckNowAsync(CancellationToken cancellationToken)
	{
		// Only one check runs at a time. A caller that overlaps one gets the current Ready, which
		// may still be null.
		if (Ready != null || Interlocked.Exchange(ref _checking, 1) == 1) return Ready;
		try
		{
			// This is set before downloading, so a failed or cancelled download still waits a full
			// interval before the next try.
			_nextCheck = time.GetUtcNow() + CheckInterval;
			var version = await updater.DownloadNewerAsync(cancellationToken);
			if (version != null)
			{
				Ready = version;
				Changed?.Invoke();
			}
			return Ready;
		}
		finally { _checking = 0; }
	}

	/// <summary>Applies the downloaded version; the next automatic attempt waits another check interval.</summary>
	public async Task ApplyAsync()
	{
		if (Ready == null || Interlocked.Exchange(ref _applying, 1) == 1) return;
		try
		{
			await updater.ApplyAsync();
		}
		finally
		{
			// This is in finally, so a failed apply also waits a full check interval before the
			// next automatic attempt.
			_nextAutomatic = time.GetUtcNow() + CheckInterval;
			_applying = 0;
		}
	}

	int _applying, _checking;
	DateTimeOffset _nextAutomatic, _nextCheck;
}
