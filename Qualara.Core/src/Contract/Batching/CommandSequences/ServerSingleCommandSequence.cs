/*
 * Serializable wrapper around one command. Running it hands the command to the runner's RunSingle,
 * which executes it without a transaction and throws ArgumentNullException if Command is null.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Batching.CommandSequences;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Core.Contract.Batching.CommandSequences 
{
	[PublicModel(GenerateAsType = "SingleCommandSequence")]
	public class ServerSingleCommandSequence : ISingleCommandSequence, IServerCommandSequence
	{
		public ICommand Command { get; private set; }
		public ServerSequenceResult Run(ICommandSequenceRunner commandSequenceRunner)
		{
			return commandSequenceRunner.RunSingle(this.Command);
		}
	}
}
