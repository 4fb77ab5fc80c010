/*
 * Holds one value of type T, which may be null, read with Get and replaced with Set.
 */
namespace Qualara.Core.Contract.Threading;

public interface IAsyncLocalStorage<T>
{
    T? Get();

    void Set(T? value);
}
