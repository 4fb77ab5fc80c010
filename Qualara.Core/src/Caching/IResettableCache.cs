/*
 * A cache that can be reset on demand through a single method.
 */
namespace Qualara.Core.Caching
{
    public interface IResettableCache
    {
        void ResetCache();
    }
}
