// Stand-in for ManyConsole.ConsoleCommand of the ManyConsole package (not served here): a command names itself and
// its options (Mono.Options prototypes, "name=" takes a value) in its constructor; the dispatcher parses, checks, runs.
using Mono.Options;

namespace ManyConsole;

public abstract class ConsoleCommand
{
    private readonly List<(string Name, Func<bool> WasIncluded)> _requiredOptions = new();

    public string Command { get; private set; } = "";
    public string OneLineDescription { get; private set; } = "";
    public OptionSet Options { get; } = new();

    public ConsoleCommand IsCommand(string command, string oneLineDescription = "")
    {
        Command = command;
        OneLineDescription = oneLineDescription;
        return this;
    }

    public ConsoleCommand HasOption(string prototype, string description, Action<string> action)
    {
        Options.Add(prototype, description, action);
        return this;
    }

    public ConsoleCommand HasRequiredOption(string prototype, string description, Action<string> action)
    {
        var included = false;
        Options.Add(prototype, "Required. " + description, s =>
        {
            included = true;
            action(s);
        });
        _requiredOptions.Add((prototype.TrimEnd('=', ':'), () => included));
        return this;
    }

    /// <summary>Called by the dispatcher after parsing: throws when a required option was not given.</summary>
    public virtual void CheckRequiredArguments()
    {
        var missing = _requiredOptions.Where(o => !o.WasIncluded()).Select(o => o.Name).OrderBy(n => n).ToArray();
        if (missing.Length > 0)
        {
            throw new ConsoleHelpAsException("Missing option: " + string.Join(", ", missing));
        }
    }

    public abstract int Run(string[] remainingArguments);
}
