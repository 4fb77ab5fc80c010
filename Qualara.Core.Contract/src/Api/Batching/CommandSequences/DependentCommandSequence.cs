using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Core.Contract.Api.Batching.CommandSequences;

/// <summary>
/// Represents a sequence that includes a primary command and dependent commands.
/// </summary>
public class DependentCommandSequence : IDependentCommandSequence
{
    /// <summary>
    /// Gets or sets the primary command.
    /// </summary>
    public required ICommand PrimaryCommand { get; init; }

    /// <summary>
    /// Gets or sets the dependent commands.
    /// </summary>
    public required IReadOnlyList<ICommand> DependentCommands { get; init; }
}
