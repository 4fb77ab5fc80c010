/*
 * Console command that reports whether it supports service init.
 */
namespace Qualara.Core.Util
{
    public interface IConsoleCommand
    {
        bool SupportsServiceInit { get; }
    }
}
