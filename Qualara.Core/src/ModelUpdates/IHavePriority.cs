/*
 * Exposes an integer priority; what order it implies is left to consumers.
 */
namespace Qualara.Core.ModelUpdates
{
    public interface IHavePriority
    {
        int Priority { get; }
    }
}
