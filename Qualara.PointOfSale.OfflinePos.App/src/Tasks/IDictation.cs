namespace Qualara.PointOfSale.OfflinePos.App.Tasks;

/// <summary>The platform's speech recognition for the quick task field.</summary>
public interface IDictation
{
    bool IsAvailable { get; }

    /// <summary>Listens until stopped; <paramref name="partial"/> gets what is heard so far, the result is the final text or null.</summary>
    Task<string?> ListenAsync(Action<string> partial, CancellationToken stop);
}
