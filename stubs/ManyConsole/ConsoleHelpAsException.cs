// Stand-in for ManyConsole.ConsoleHelpAsException of the ManyConsole package (not served here):
// thrown while a command's arguments are checked; the dispatcher prints its message and the command's usage.
namespace ManyConsole;

public class ConsoleHelpAsException : Exception
{
    public ConsoleHelpAsException(string message) : base(message)
    {
    }
}
