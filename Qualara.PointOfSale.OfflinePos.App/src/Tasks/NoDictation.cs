namespace Qualara.PointOfSale.OfflinePos.App.Tasks;

/// <summary>The dictation of a platform that has none: it is never available and hears nothing.</summary>
public sealed class NoDictation : IDictation
{
	public bool IsAvailable => false;
	/// <summary>
	/// Completes at once with null and never calls partial.
	/// </summary>
	public Task<string?> ListenAsync(Action<string> partial, CancellationToken stop) => Task.FromResult<string?>(null);
}
