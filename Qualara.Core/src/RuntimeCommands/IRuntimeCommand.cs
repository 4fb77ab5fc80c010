/*
 * Runtime command with usage text; TryProcess returns whether it handled the input.
 */
namespace Qualara.Core.RuntimeCommands
{
    public interface IRuntimeCommand
    {
        string Usage { get; }

        bool TryProcess(string command);
    }
}
