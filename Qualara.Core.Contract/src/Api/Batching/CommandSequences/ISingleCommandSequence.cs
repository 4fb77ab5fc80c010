using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Core.Contract.Api.Batching.CommandSequences;

/// <summary>
/// Represents a sequence of commands that consists of a single command.
/// </summary>
public interface ISingleCommandSequence : ICommandSequence
{
    /// <summary>
    /// Gets the command that is to be executed.
    /// </summary>
    ICommand Command { get; }
}
