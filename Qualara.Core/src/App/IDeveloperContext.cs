/*
 * Reports whether the application is running in debug mode.
 */
namespace Qualara.Core.App
{
    public interface IDeveloperContext
    {
        bool IsDebug { get; }
    }
}
