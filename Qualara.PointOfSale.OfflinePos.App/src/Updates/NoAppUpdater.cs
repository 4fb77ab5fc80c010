namespace Qualara.PointOfSale.OfflinePos.App.Updates;

/// <summary>The updater of a platform where the application does not update itself: there is no version and nothing to download.</summary>
public sealed class NoAppUpdater : IAppUpdater
{
	/// <summary>
	/// A null version makes AppUpdates.RunAsync return at once, so the loop never calls the other
	/// members.
	/// </summary>
	public string? CurrentVersion => null;
	public Task<string?> DownloadNewerAsync(CancellationToken cancellationToken) => Task.FromResult<string?>(null);
	public Task ApplyAsync() => Task.CompletedTask;
}
