// Stand-in for ManyConsole.ConsoleCommandDispatcher of the ManyConsole package (not served here): picks the command
// named by the first argument, parses the rest with its options, checks them and runs it. A wrong command or option
// prints the message and the usage and gives -1; "help [command]" prints the usage.
using System.Reflection;
using Mono.Options;

namespace ManyConsole;

public static class ConsoleCommandDispatcher
{
    /// <summary>One instance of every non-abstract <see cref="ConsoleCommand"/> with a public parameterless constructor
    /// in the assembly of <paramref name="type"/>.</summary>
    public static IEnumerable<ConsoleCommand> FindCommandsInSameAssemblyAs(Type type)
    {
        return type.Assembly.GetTypes()
            .Where(t => typeof(ConsoleCommand).IsAssignableFrom(t) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null)
            .OrderBy(t => t.FullName)
            .Select(t => (ConsoleCommand)Activator.CreateInstance(t)!)
            .ToList();
    }

    public static int DispatchCommand(IEnumerable<ConsoleCommand> commands, string[] arguments, TextWriter consoleOut)
    {
        var list = commands.ToList();
        ConsoleCommand? selected = null;
        try
        {
            if (arguments.Length < 1)
            {
                throw new ConsoleHelpAsException("No arguments specified.");
            }

            if (arguments[0].Equals("help", StringComparison.OrdinalIgnoreCase))
            {
                selected = Find(list, arguments.Skip(1).FirstOrDefault());
                if (selected == null) ShowSummary(list, consoleOut);
                else ShowHelp(selected, consoleOut);
                return -1;
            }

            selected = Find(list, arguments[0]) ?? throw new ConsoleHelpAsException("Command name not recognized.");
            var remaining = selected.Options.Parse(arguments.Skip(1));
            selected.CheckRequiredArguments();
            // Whatever the options leave unparsed goes to Run unchecked in this stub, whereas
            // ManyConsole rejects a count of leftover arguments other than the one the command
            // declares, printing the message and the usage.
            return selected.Run(remaining.ToArray());
        }
        catch (Exception e) when (e is ConsoleHelpAsException or OptionException)
        {
            consoleOut.WriteLine();
            consoleOut.WriteLine(e.Message);
            if (selected == null) ShowSummary(list, consoleOut);
            else ShowHelp(selected, consoleOut);
            return -1;
        }
    }

    private static ConsoleCommand? Find(List<ConsoleCommand> commands, string? name) =>
        commands.FirstOrDefault(c => c.Command.Equals(name?.Trim(), StringComparison.OrdinalIgnoreCase));

    private static void ShowSummary(List<ConsoleCommand> commands, TextWriter consoleOut)
    {
        consoleOut.WriteLine();
        consoleOut.WriteLine("Available commands are:");
        consoleOut.WriteLine();
        var width = commands.Select(c => c.Command.Length).DefaultIfEmpty(0).Max();
        foreach (var command in commands)
        {
            consoleOut.WriteLine($"    {command.Command.PadRight(width)} - {command.OneLineDescription}");
        }
        consoleOut.WriteLine();
        consoleOut.WriteLine($"    {"help <name>".PadRight(width)} - For help with one of the above commands");
        consoleOut.WriteLine();
    }

    private static void ShowHelp(ConsoleCommand command, TextWriter consoleOut)
    {
        consoleOut.WriteLine();
        consoleOut.WriteLine($"'{command.Command}' - {command.OneLineDescription}");
        consoleOut.WriteLine();
        consoleOut.WriteLine($"Expected usage: {Assembly.GetEntryAssembly()?.GetName().Name} {command.Command} <options>");
        consoleOut.WriteLine("<options> available:");
        command.Options.WriteOptionDescriptions(consoleOut);
        consoleOut.WriteLine();
    }
}
