using System.Collections.Generic;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Core.Contract.Api.Batching.CommandSequences;

/// <summary>
/// Represents a sequence of commands that are dependent on each other.
/// </summary>
public interface IDependentCommandSequence : ICommandSequence
{
    /// <summary>
    /// Gets the command that should be executed before the dependent commands. The dependent commands should only run if the primary command was processed successfully.
    /// </summary>
    ICommand PrimaryCommand { get; }

    /// <summary>
    /// Gets the commands that depend on the primary command.
    /// </summary>
    IReadOnlyList<ICommand> DependentCommands { get; }
}
