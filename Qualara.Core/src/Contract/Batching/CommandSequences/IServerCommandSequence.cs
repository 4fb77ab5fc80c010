/*
 * Describes a polymorphic server-side command sequence. Run receives the ICommandSequenceRunner to
 * execute with and returns a ServerSequenceResult.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching.CommandSequences;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Core.Contract.Batching.CommandSequences
{
	public interface IServerCommandSequence : ICommandSequence, IPolymorphicModel
	{
		ServerSequenceResult Run(ICommandSequenceRunner commandSequenceRunner);
	}
}
