using Newtonsoft.Json;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Batching.CommandSequences;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Core.Contract.Api.Batching;

/// <summary>
/// Represents a batch command that holds multiple command sequences.
/// </summary>
public class BatchCommand : ICommand, IRequest
{
    /// <summary>
    /// The private list is serialized under this name, while the read-only view is ignored, so JSON
    /// round-trips the sequences.
    /// </summary>
    [JsonProperty("commandSequences")]
    private readonly List<ICommandSequence> _commandSequences = new();

    /// <summary>
    /// Gets the command sequences.
    /// </summary>
    [JsonIgnore]
    public IReadOnlyList<ICommandSequence> CommandSequences => _commandSequences;

    /// <summary>
    /// Adds a command sequence to the batch.
    /// </summary>
    public void AddSequence(ICommandSequence commandSequence)
    {
        // Null and duplicate sequences are not checked and are stored as given.
        _commandSequences.Add(commandSequence);
    }

    /// <summary>
    /// Adds a single command sequence to the batch.
    /// </summary>
    /// <param name="command">The command to add.</param>
    public void AddSingle(ICommand command)
    {
        // Each call adds its own sequence, so commands added one at a time do not depend on each
        // other.
        _commandSequences.Add(new SingleCommandSequence { Command = command });
    }

    /// <summary>
    /// Adds multiple commands as single command sequences to the batch.
    /// </summary>
    /// <param name="commands">The list of commands to add.</param>
    public void AddMultiple(IList<ICommand> commands)
    {
        // Fails early so no partial add happens on null; an empty list adds nothing.
        if (commands == null) throw new ArgumentNullException(nameof(commands));
        foreach (var command in commands)
            AddSingle(command);
    }

    /// <summary>
    /// The generic T makes the compiler check that the dependent commands take the type the primary
    /// command returns.
    /// </summary>
    public void AddCommandAndDependent<T>(ICommandWithResult<T> primaryCommand, IReadOnlyList<IMayDependOnInputCommand<T>> dependentCommands)
    {
        _commandSequences.Add(new DependentCommandSequence { PrimaryCommand = primaryCommand, DependentCommands = dependentCommands });
    }

    /// <summary>
    /// Checks if the batch contains any commands.
    /// </summary>
    /// <returns>True if the batch is not empty; otherwise, false.</returns>
    [JsonIgnore]
    public bool IsEmpty => !_commandSequences.Any();

    /// <summary>
    /// Creates a batch command from a list of commands.
    /// </summary>
    /// <param name="commands">The list of commands to include in the batch.</param>
    /// <returns>A new BatchCommand instance.</returns>
    public static BatchCommand Create(IList<ICommand> commands)
    {
        var batchCommand = new BatchCommand();
        batchCommand.AddMultiple(commands);
        return batchCommand;
    }
}
