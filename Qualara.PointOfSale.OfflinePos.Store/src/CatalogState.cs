/*
 * Keeps a version counter that is raised atomically and raises Changed on each MarkChanged.
 */
namespace Qualara.PointOfSale.OfflinePos.Store;

public sealed class CatalogState
{
    private int _version;

    public event Action? Changed;
    public int Version => _version;

    public void MarkChanged()
    {
        Interlocked.Increment(ref _version);
        Changed?.Invoke();
    }
}
