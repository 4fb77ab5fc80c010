/*
 * Wraps AsyncLocal so that each async flow holds its own value, which awaits and tasks started
 * from that flow inherit.
 */
namespace Qualara.Core.Contract.Threading;

public class AsyncLocalStorage<T> : IAsyncLocalStorage<T>
{
    private readonly AsyncLocal<T?> _data = new();

    public T? Get()
    {
        return _data.Value;
    }

    public void Set(T? value)
    {
        _data.Value = value;
    }
}
