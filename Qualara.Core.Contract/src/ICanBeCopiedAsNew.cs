/*
 * Produces a copy as a new object; T is covariant, so the interface can be used with a base type
 * of T.
 */
namespace Qualara.Core.Contract;

public interface ICanBeCopiedAsNew<out T>
{
    T CopyAsNew();
}
