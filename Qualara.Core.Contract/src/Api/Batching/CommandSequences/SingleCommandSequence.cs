using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Commands;
using Newtonsoft.Json;
 
namespace Qualara.Core.Contract.Api.Batching.CommandSequences;

/// <summary>
/// Represents a sequence that includes only a single command
/// </summary>
public class SingleCommandSequence : ISingleCommandSequence
{
    /// <summary>
    /// Gets or sets the command.
    /// </summary>
    public required ICommand Command { get; init; }
}
