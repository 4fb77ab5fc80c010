namespace Qualara.Core.Contract.Api.Batching.CommandSequences;

/// <summary>
/// One sequence of a batch command.
/// </summary>
public interface ICommandSequence : IPolymorphicModel
{
}
