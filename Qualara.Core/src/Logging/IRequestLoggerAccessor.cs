/*
 * Gives access to the current request logger through a single property.
 */
namespace Qualara.Core.Logging
{
    public interface IRequestLoggerAccessor
    {
        IRequestLogger Logger { get; }
    }
}
